/*
 * Turns an artifact's stored count into a level and derives its single ability bonus from that
 * level. The record must be stored before AddCount runs, because every level change recomputes the
 * ability from it.
 */
using UnityEngine;

using nonstopCommon.Data;
using nonstopCommon.Util;

public class ArtifactItemInfo : ItemInfo
{
	protected rtDataArtifact	m_ArtifactItemData = null;
	protected AbilityInfo		m_AbilityInfo = new AbilityInfo();

	public ArtifactItemInfo()
	{

	}

	public void SetArtifactData(rtDataArtifact itemData, CItemBaseInfo baseInfo)
	{
		SetData(itemData, baseInfo);

		// Set before AddCount, because AddCount calls SetAbility, which reads this field.
		m_ArtifactItemData = itemData;

		if (baseInfo.m_dCount > 0)
		{
			AddCount((int)baseInfo.m_dCount);
		}

		// The caller's count is cleared after it has been turned into levels, so the same count is
		// not added twice.
		baseInfo.m_dCount = 0;

		SetAbility();
	}

	void SetAbility()
	{
		m_AbilityInfo.Init();

		m_AbilityInfo.AddAbilityInfo(CalAbility(m_ArtifactItemData, GetItemLevel()));
	}

	public override void AddCount(double dAddCount)
	{
		SetLevelUp(m_ItemBaseInfo.m_nLevel + (int)dAddCount);
	}

	public void SetLevelUp(int nLevel)
	{
		m_ItemBaseInfo.m_nLevel = nLevel;

		SetAbility();
	}

	public rtDataArtifact GetArtifactData()
	{
		return m_ArtifactItemData;
	}

	public AbilityInfo GetAbilityInfo()
	{
		return m_AbilityInfo;
	}

	public static stAbilityInfo CalAbility(rtDataArtifact artifactData, int nLevel)
	{
		stAbilityInfo result;

		result.m_eAbilityType = artifactData.m_AbilityType;
		result.m_fValue = 0;

		// The ability is the sum of the first min(level, array length) values. With values
		// {1,2,3}: level 2 gives 3, level 5 gives 6, and level 0 gives 0.
		int nMinCount = nLevel;
		if (artifactData.m_AbilityValue.Length <= nMinCount)
		{
			nMinCount = artifactData.m_AbilityValue.Length;
		}

		for (int i = 0; i < nMinCount; ++i)
		{
			result.m_fValue += artifactData.m_AbilityValue[i];
		}

		return result;
	}
}
