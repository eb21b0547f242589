/*
 * Describes a player skill with two table rows: the player skill row for the parent index and
 * icon, and the selected rune's skill row, which is passed to the base SkillInfo. Rune index 11112
 * gets a use counter loaded from the rune's m_RuneSkillValue, so its cooldown starts only on every
 * Nth use. IsLearnRune checks the learn info given to SetInfo(CSkillLearnInfo).
 */
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class PlayerSkillInfo : SkillInfo
{
	private CSkillLearnInfo 			m_SkillInfo;

	private rtDataPlayerSkill			m_rtPlayerSkillData;

	/// <summary>
	/// Stays 1 for every rune except 11112, so GetSkillContinueCount reports 1 for those.
	/// </summary>
	private int							m_nSkillContinueCount = 1;

	//------------------------------------------------------------------------------------------------
	public PlayerSkillInfo()
	{

	}

	//------------------------------------------------------------------------------------------------
	public void SetInfo( CSkillLearnInfo skillInfo )
    {
		m_SkillInfo = skillInfo;
		// The player skill row is loaded first, then the rune row.
		SetInfo( skillInfo.m_nSkillIndex );
		SetRuneInfo( skillInfo.m_nSelectRuneIndex );
    }
	//------------------------------------------------------------------------------------------------
	public void SetInfo( int nSkillIndex )
	{
		m_rtPlayerSkillData = (rtDataPlayerSkill)NonStopDataManager.GetMethod().GetData( rtDataEnum.TABLE.PlayerSkill, nSkillIndex );
	}
	//------------------------------------------------------------------------------------------------
	public void SetRuneInfo( int nRuneIndex )
	{
		m_rtSkillData = (rtDataSkill)NonStopDataManager.GetMethod().GetData( rtDataEnum.TABLE.Skill, nRuneIndex );
		// Only this rune index reloads the counter from the rune row; for other runes the counter
		// keeps its current value.
		if( m_rtSkillData.Index == 11112 )
		{
			m_nSkillContinueCount = m_rtSkillData.m_RuneSkillValue;
		}

        SetInfo(m_rtSkillData);
    }
	//------------------------------------------------------------------------------------------------
	public override void UsedSkill( float fDownTime )
	{		
		// With m_RuneSkillValue 3, the counter goes 3→2 and 2→1 and returns early both times. The
		// third use drops it to 0, calls base.UsedSkill, and then resets it to 3.
		if( m_rtSkillData.Index == 11112 )
		{
			m_nSkillContinueCount--;
			if( m_nSkillContinueCount > 0 )
			{
				return;
			}
		}
		
		base.UsedSkill( fDownTime );

		if( m_rtSkillData.Index == 11112 )
		{
			m_nSkillContinueCount = m_rtSkillData.m_RuneSkillValue;
		}
	}
	//------------------------------------------------------------------------------------------------
	public override int GetParentSkillIndex()
	{
		return m_rtPlayerSkillData.Index;
	}

	//------------------------------------------------------------------------------------------------
	public int GetSelectRuneSkillIndex()
	{	
		return GetSkillIndex();
	}
	//------------------------------------------------------------------------------------------------
	public string GetPlayerSkillIconName()
	{
		return m_rtPlayerSkillData.m_strIconName;
	}
	//------------------------------------------------------------------------------------------------
	public string GetSelectRuneSkillIconName()
	{
		return GetSkillIconName();
	}

	//------------------------------------------------------------------------------------------------
	public bool IsLearnRune( int nRuneIndex )
	{
		// A skill built only from indexes, as PKUnitInfo does, has no learn info, so no rune
		// counts as learned.
		if( m_SkillInfo == null )
		{
			return false;
		}
		for( int i = 0, icnt = m_SkillInfo.m_listLearnRuneIndex.Count; i < icnt; ++i )
		{
			if( m_SkillInfo.m_listLearnRuneIndex[i] == nRuneIndex )
			{
				return true;
			}
		}

		return false;
	}

	public override int GetSkillContinueCount()
	{
		return m_nSkillContinueCount;
	}
}
