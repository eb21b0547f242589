/*
 * Holds a combat unit's runtime state: its data record, its skills, the game items in use, its
 * ability values and its current HP. SetInfo must come first; it stores the record, builds the
 * skills, computes ability totals and fills HP to the total maximum. OnUpdate then runs once per
 * tick with the owning Unit. Each tick it rebuilds the totals from the base values, the owner's
 * buffs and the unit's own ability bonuses, then ticks the skills and drops spent items. Most
 * getters read either the record or those totals, and subclasses change the result through the
 * virtual Cal and Set steps.
 */
using UnityEngine;
using System.Collections.Generic;

using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class ActorUnitInfo : UnitInfo
{
	/// <summary>
	/// Set only by SetInfo; the getters that read it throw NullReferenceException if called before
	/// SetInfo.
	/// </summary>
	protected rtDataUnit		m_rtUnitData = null;

	/// <summary>
	/// The normal skill object exists from construction and SetNormalSkillInfo fills it in place;
	/// the spawn and despawn skills stay null unless the record links them.
	/// </summary>
	protected SkillInfo			m_NormalSkill = new SkillInfo();
	protected SkillInfo			m_SpawnSkill = null;
	protected SkillInfo			m_DespawnSkill = null;
	
	protected List<SkillInfo>	m_listActiveSkill = new List<SkillInfo>();
	protected List<SkillInfo>	m_listPassiveSkill = new List<SkillInfo>();

	protected List<GameItemInfo>m_listUseGameItem = new List<GameItemInfo>();

	/// <summary>
	/// The base unit values and this unit's own ability bonuses; the two Total fields below are
	/// rebuilt from these and are what the stat getters report.
	/// </summary>
	protected UnitAbilityInfo	m_UnitAbilityInfo = new UnitAbilityInfo();
	protected AbilityInfo		m_AbilityInfo = new AbilityInfo();

	protected UnitAbilityInfo	m_TotalUnitAbilityInfo = new UnitAbilityInfo();
	protected AbilityInfo		m_TotalAbilityInfo = new AbilityInfo();

	/// <summary>
	/// Changed only by InitInfo, SetInfo and AddHp; AddHp keeps it between 0 and GetMaxHp.
	/// </summary>
	protected double			m_dCurHp = 0.0;

	public ActorUnitInfo()
	{

	}

    public override void InitInfo()
    {
        // Resets to the base maximum in m_UnitAbilityInfo, not to the buffed total that GetMaxHp
        // returns.
        m_dCurHp = m_UnitAbilityInfo.m_dMaxHp;
    }

	public void SetInfo(rtDataUnit rtUnitData)
	{
		m_rtUnitData = rtUnitData;

		// Skills are built before the abilities, and HP is filled last so it matches the maximum
		// that CalAbilityInfo has just totalled.
		SetSkillInfo();

		CalAbilityInfo();

		m_dCurHp = m_TotalUnitAbilityInfo.m_dMaxHp;
	}

	public override void OnUpdate(Unit ownerUnit)
	{
		// Totals are rebuilt first, so the cooldown reduction and the other stats read later in
		// the tick include this tick's buffs.
		UpdateTotalAbilityInfo(ownerUnit);

		UpdateSkill();

		UpdateGameItem(ownerUnit);
	}

	void UpdateTotalAbilityInfo(Unit ownerUnit)
	{
		// Both totals are cleared each tick, so a buff that has ended stops counting on the next
		// rebuild with nothing to undo.
		m_TotalAbilityInfo.Init();
		m_TotalUnitAbilityInfo.Init();

		m_TotalUnitAbilityInfo.AddUnitAbilityInfo(m_UnitAbilityInfo);

		if (ownerUnit.GetBuffManager() != null)
		{
			// The buff manager writes its bonuses straight into the total ability struct through
			// ref. This step is skipped when the owner has no buff manager.
			ownerUnit.GetBuffManager().UpdateBuffAbilityInfo(ref m_TotalAbilityInfo);
		}

		m_TotalAbilityInfo.AddAbilityInfo(m_AbilityInfo);

		// Must run last: the ability total now holds buffs plus own bonuses, and folding it in
		// earlier would leave those out of the unit totals.
		m_TotalUnitAbilityInfo.AddAbilityInfo(m_TotalAbilityInfo);
	}

	void UpdateGameItem(Unit ownerUnit)
	{
		int nGameItemCount = m_listUseGameItem.Count;
		// Walks backwards so that removing an entry does not shift any entry not yet visited.
		for (int i = nGameItemCount - 1; i >= 0; --i)
		{
			GameItemInfo info = m_listUseGameItem[i];
			if (info.GetItemCount() <= 0.0)
			{
				m_listUseGameItem.Remove(info);
				if (info.GetGameItemType() == GAMEITEM_TYPE.GAT_HOLYBULLET)
				{
					// When a spent item is of the holy bullet type, the owner's holy bullet effect
					// for the game item source is turned off.
					ownerUnit.ShowHolyBulletEffect(HollyBulletEffectUse.HBEU_GameItem, false);
				}
			}
		}
	}

	protected virtual void UpdateSkill()
	{
		if (m_NormalSkill != null)
		{
			m_NormalSkill.OnUpdate();
		}

		// Only the normal and active skills are ticked; the passive, spawn and despawn skills get
		// no update here.
		int nSkillCount = m_listActiveSkill.Count;
		for (int i = 0; i < nSkillCount; ++i)
		{
			SkillInfo skillInfo = m_listActiveSkill[i];
			skillInfo.OnUpdate();
		}
	}

	protected virtual void CalAbilityInfo()
	{
		// m_UnitAbilityInfo is reset inside SetBaseAbilityInfo, so every bonus hook below starts
		// from cleared values.
		m_AbilityInfo.Init();

		SetBaseAbilityInfo();

		CalUnitEnchantAbilityInfo();

		CalEquipItemAbilityInfo();

		CalArtifactItemAbilityInfo();

		CalTitleItemAbilityInfo();

		CalGuardianAbilityInfo();

		// Runs after every hook so the totals include whatever the hooks added; unlike
		// UpdateTotalAbilityInfo it adds no buffs, because no owner unit is passed in.
		CalBaseAbilityInfo();
	}

	protected virtual void SetBaseAbilityInfo()
	{
		m_UnitAbilityInfo.Init();

		// Of the record's stats, only move speed is copied into the base values here.
		m_UnitAbilityInfo.m_fMoveSpeed = m_rtUnitData.m_moveSpeed;
	}

	protected virtual void CalBaseAbilityInfo()
	{
		m_TotalAbilityInfo.Init();
		m_TotalUnitAbilityInfo.Init();

		m_TotalUnitAbilityInfo.AddUnitAbilityInfo(m_UnitAbilityInfo);

		m_TotalAbilityInfo.AddAbilityInfo(m_AbilityInfo);

		m_TotalUnitAbilityInfo.AddAbilityInfo(m_TotalAbilityInfo);
	}

	/// <summary>
	/// Empty hooks that subclasses override to add bonuses before CalBaseAbilityInfo totals them.
	/// </summary>
	protected virtual void CalUnitEnchantAbilityInfo()
	{
		// 고유 강화 시스템을 입히고 싶다면 이쪽에서 처리한다.
	}

	protected virtual void CalEquipItemAbilityInfo()
	{
		// 강화 시스템을 입히고 싶다면 이쪽에서 처리한다.
	}

	protected virtual void CalArtifactItemAbilityInfo()
	{
		// 유물 시스템을 입히고 싶다면 이쪽에서 처리한다.
	}

	protected virtual void CalTitleItemAbilityInfo()
	{
		//타이틀 계산
	}

	protected virtual void CalGuardianAbilityInfo()
	{
		//가디언 계산
	}

	public override int GetUnitIndex()
	{
		return m_rtUnitData.Index;
	}

	public override string GetUnitViewName()
	{
		return m_rtUnitData.m_strName;
	}

	public override string GetUnitModelName()
	{
		return m_rtUnitData.m_strPrefab;
	}

	public override string GetUnitSkinName()
	{
		return m_rtUnitData.m_VariationsTextuerName;
	}

	public override float GetUnitScale()
	{
		return m_rtUnitData.m_Scale;
	}

    public override rtDataUnit GetUnitData()
    {
        return m_rtUnitData;
    }

	public override string GetMaterialName()
	{
		return m_rtUnitData.m_strMaterialName;
	}

    public UnitAbilityInfo GetUnitAbilityInfo()
    {
        return m_UnitAbilityInfo;
    }

	public override double GetMaxHp()
	{
		return m_TotalUnitAbilityInfo.m_dMaxHp;
	}

	public override double GetCurHp()
	{
		return m_dCurHp;
	}

	public override double GetAttackValue()
	{
		return m_TotalUnitAbilityInfo.m_dAttackValue;
	}

	public override double GetDefenceValue()
	{
		return m_TotalUnitAbilityInfo.m_dDefenceValue;
	}

	public override double GetSkillAttackValue()
	{
		return m_TotalUnitAbilityInfo.m_dSkillAttackValue;
	}

	/// <summary>
	/// Return the current totals unless a subclass overrides them.
	/// </summary>
	public virtual double GetNextUpgradeMaxHp()
	{
		return m_TotalUnitAbilityInfo.m_dMaxHp;
	}

	public virtual double GetNextUpgradeAttackValue()
	{
		return m_TotalUnitAbilityInfo.m_dAttackValue;
	}

	public virtual double GetNextUpgradeDefenceValue()
	{
		return m_TotalUnitAbilityInfo.m_dDefenceValue;
	}

	public virtual double GetNextUpgradeSkillAttackValue()
	{
		return m_TotalUnitAbilityInfo.m_dSkillAttackValue;
	}

	public override float GetCiriticlaDamageRateValue()
	{
		return m_TotalUnitAbilityInfo.m_fCriticalDamageRateValue;
	}

	public override float GetCriticalUsableRateValue()
	{
		return m_TotalUnitAbilityInfo.m_fCriticalUsableRateValue;
	}

	public override float GetAbilityBleedingResistValue()
	{
		return m_TotalAbilityInfo.m_fBleedingResist;
	}

	public override float GetAbilityFreezingResistValue()
	{
		return m_TotalAbilityInfo.m_fFreezingResist;
	}

	public override float GetAbilityStunResistValue()
	{
		return m_TotalAbilityInfo.m_fStunResist;
	}

	public override float GetAbilityKnockBackResistValue()
	{
		return m_TotalAbilityInfo.m_fKnockBackResist;
	}

	public override float GetAbilityMoveSpeedUpValue()
	{
		return m_TotalAbilityInfo.m_fMoveSpeedUp;
	}

	public override float GetAbilityAttackSpeedUpValue()
	{
		return m_TotalAbilityInfo.m_fAttackSpeedUp;
	}

	public override float GetAbilityHitGetHpValue()
	{
		return m_TotalAbilityInfo.m_fHitGetHp;
	}

	public override float GetAbilityDeadGetHpValue()
	{
		return m_TotalAbilityInfo.m_fDeadGetHp;
	}

	public override float GetAbilityRecoveryPerSecondValue()
	{
		return m_TotalAbilityInfo.m_fRecoveryPerSecond;
	}

	public override float GetAbilityBossDamageUpValue()
	{
		return m_TotalAbilityInfo.m_fBossDamageUp;
	}

	public override float GetAbilityHolyBulletDamageUpValue()
	{
		return m_TotalAbilityInfo.m_fHolyBulletDamageUp;
	}

	public override float GetAbilityStunProbabilityUpValue()
	{
		return m_TotalAbilityInfo.m_fStunProbabilityUp;
	}

	public override float GetAbilityBleedingProbabilityUpValue()
	{
		return m_TotalAbilityInfo.m_fBleedingProbabilityUp;
	}

	public override float GetAbilityKnockBackProbabilityUpValue()
	{
		return m_TotalAbilityInfo.m_fKnockBackProbabilityUp;
	}

	public override float GetAbilityFreezingProbabilityUpValue()
	{
		return m_TotalAbilityInfo.m_fFreezingProbabilityUp;
	}

	public override float GetAbilityAttackAbilityUpValue()
	{
		return m_TotalAbilityInfo.m_fAttackUp;
	}

	public override float GetAbilitySkillAttackUpValue()
	{
		return m_TotalAbilityInfo.m_fSkillAttackUp;
	}

	public override float GetAbilityDefenceUpValue()
	{
		return m_TotalAbilityInfo.m_fDefenceUp;
	}

	public override float GetAbilityHpUpValue()
	{
		return m_TotalAbilityInfo.m_fHpUp;
	}

	public override float GetAbilitySkillCoolTimeDownValue()
	{
		return m_TotalAbilityInfo.m_fSkillCoolTimeDown;
	}

	public override float GetAbilityGoldGainUpValue()
	{
		return m_TotalAbilityInfo.m_fGoldGainUp;
	}

	public override float GetAbilityTokenGainUpValue()
	{
		return m_TotalAbilityInfo.m_fTokenGainUp;
	}

	public override float GetMoveSpeed()
	{
		return m_TotalUnitAbilityInfo.m_fMoveSpeed;
	}

	public override float GetMoveAniSpeed()
	{
		return m_TotalUnitAbilityInfo.m_fMoveAniSpeed;
	}

	public override float GetAttackAniSpeed()
	{
		return m_TotalUnitAbilityInfo.m_fAttackAniSpeed;
	}

	public override float GetAttackDelayTime()
	{
		return m_rtUnitData.m_attackDelay;
	}

	public override float GetFindEnemyDistance()
	{
		return m_rtUnitData.m_findEnemyDistance;
	}

	public override float GetFindAllyAttackDistance()
	{
		return m_rtUnitData.m_findAllyAttackDistance;
	}

	public override float GetShortDistanceDamageDownValue()
	{
		return m_TotalAbilityInfo.m_fShortDistanceDamageDown;
	}

	public override float GetLongDistanceDamageDownValue()
	{
		return m_TotalAbilityInfo.m_fLongDistanceDamageDown;
	}



	protected virtual void SetSkillInfo()
	{
		SetNormalSkillInfo();
		SetActiveSkillInfo();

        // The spawn and despawn skills are rebuilt on each call and set back to null when the
        // record does not link one.
        if (m_rtUnitData.linkSkillSpawn.GetData() != null)
        {
            m_SpawnSkill = new SkillInfo();
            m_SpawnSkill.SetInfo(m_rtUnitData.linkSkillSpawn.GetData());
        }
        else
            m_SpawnSkill = null;

        if (m_rtUnitData.linkSkillDeSpawn.GetData() != null)
        {
            m_DespawnSkill = new SkillInfo();
            m_DespawnSkill.SetInfo(m_rtUnitData.linkSkillDeSpawn.GetData());
        }
        else
            m_DespawnSkill = null;
	}

	protected virtual void SetNormalSkillInfo()
	{
		m_NormalSkill.SetInfo(m_rtUnitData.linkSkillNormal.GetData());
	}

    /// <summary>
    /// Follows GetNextComboSkillInfo one step per recursion until it reaches null. A chain that
    /// loops back on itself never ends.
    /// </summary>
    protected SkillInfo GetLastNormalSkillInfo(SkillInfo skill)
    {
        if (skill.GetNextComboSkillInfo() == null)
            return skill;

        return GetLastNormalSkillInfo(skill.GetNextComboSkillInfo());
    }

	protected virtual void SetActiveSkillInfo()
	{
        // Skills are appended to whatever the list already holds; a missing link list leaves it
        // unchanged.
        if (m_rtUnitData.linkSkillActive.GetLinkList() == null)
			return;

		int nSkillCount = m_rtUnitData.linkSkillActive.GetLinkList().Count;
		for (int i = 0; i < nSkillCount; ++i)
		{
			rtDataSkill skillData = (rtDataSkill)m_rtUnitData.linkSkillActive.GetLinkList()[i];

			SkillInfo newSkillInfo = new SkillInfo();
			newSkillInfo.SetInfo(skillData);

			m_listActiveSkill.Add(newSkillInfo);
		}
	}

	public override void UseSkill(int nIndex)
	{
		int nSkillCount = m_listActiveSkill.Count;
		for(int i=0; i<nSkillCount; ++i)
		{
			SkillInfo skillInfo = m_listActiveSkill[i];

			// Every active skill with a matching index is put on cooldown, not only the first,
			// using the current total cooldown reduction.
			if (skillInfo.GetSkillIndex() == nIndex)
			{
				skillInfo.UsedSkill(GetAbilitySkillCoolTimeDownValue());
			}
		}
	}

	public override SkillInfo GetNormalSkill()
	{
		return m_NormalSkill;
	}

	public override List<SkillInfo> GetActiveSkills()
	{
		return m_listActiveSkill;
	}

	public override List<SkillInfo> GetPassiveSkills()
	{
		return m_listPassiveSkill;
	}

	public override SkillInfo GetSpawnSkill()
	{
		return m_SpawnSkill;
	}

	public override SkillInfo GetDespawnSkill()
	{
		return m_DespawnSkill;
	}

	public override List<SkillInfo> GetUsableActiveSkills()
	{
		// A new list is built on each call, so callers may change it without touching
		// m_listActiveSkill.
		List<SkillInfo> listSkill = new List<SkillInfo>();
		int nSkillCount = m_listActiveSkill.Count;
		for(int i=0; i<nSkillCount; ++i)
		{
			SkillInfo skillInfo = m_listActiveSkill[i];
			if (skillInfo.IsUsable() == true)
			{
				listSkill.Add(skillInfo);
			}
		}

		return listSkill;
	}

	public virtual SkillInfo GetActiveSkill(int nIndex)
	{
		int nSkillCount = m_listActiveSkill.Count;
		for(int i=0; i<nSkillCount; ++i)
		{
			SkillInfo skillInfo = m_listActiveSkill[i];
			// Returns the first skill with that index, or null when there is none.
			if (skillInfo.GetSkillIndex() == nIndex)
			{
				return skillInfo;
			}
		}

		return null;
	}

	public override GameItemInfo GetGameItem(GAMEITEM_TYPE type)
	{
		int nGameItemCount = m_listUseGameItem.Count;
		for (int i = 0; i < nGameItemCount; ++i)
		{
			GameItemInfo item = m_listUseGameItem[i];
			if (item.GetGameItemType() == type)
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Items are matched by item index. buse false removes the first match and returns true, or
	/// returns false if none matches. buse true refuses a duplicate with false; otherwise it adds
	/// the item and returns true.
	/// </summary>
	public override bool SetGameItem(GameItemInfo item, bool buse)
	{
		if (buse == false)
		{
			int nGameItemCount = m_listUseGameItem.Count;
			for (int i = 0; i < nGameItemCount; ++i)
			{
				GameItemInfo tInfo = m_listUseGameItem[i];
				if (tInfo.GetItemIndex() == item.GetItemIndex())
				{
					m_listUseGameItem.Remove(tInfo);
					return true;
				}
			}
		}
		else
		{
			int nGameItemCount = m_listUseGameItem.Count;
			for (int i = 0; i < nGameItemCount; ++i)
			{
				GameItemInfo tInfo = m_listUseGameItem[i];
				if (tInfo.GetItemIndex() == item.GetItemIndex())
				{
					return false;
				}
			}	

			m_listUseGameItem.Add(item);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the amount actually added when the maximum caps it. For example, with current 90,
	/// maximum 100 and fHp 20: current becomes 110, the overflow is 10, so the method stores 100
	/// and returns 10.
	/// </summary>
	public override double AddHp(double fHp)
	{
		m_dCurHp += fHp;
		if (m_dCurHp > GetMaxHp())
		{
			double fOverHpValue = m_dCurHp - GetMaxHp();
			fHp -= fOverHpValue;
			m_dCurHp = GetMaxHp();
		}
		else if (m_dCurHp < 0.0)
		{
			m_dCurHp = 0.0;
		}

		return fHp;
	}

	public override void AddExp(float fExp)
	{

	}
}
