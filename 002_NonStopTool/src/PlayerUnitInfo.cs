/*
 * Player-side unit data built on ActorUnitInfo: it keeps the learned and slotted active skills
 * plus the enchant, equipment, artifact and title collections that feed the unit's stats. Each
 * setter for those collections replaces the stored reference and then calls the inherited
 * CalAbilityInfo. The Cal* overrides here add each source into the inherited m_AbilityInfo total
 * and also refill a per-source snapshot. Enchant levels additionally fill a next-upgrade preview,
 * which CalBaseAbilityInfo combines with the full total. SetLearnSkillInfo must come before
 * SetActiveSkillInfo, because slotted skills are looked up among the learned ones.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;

public class PlayerUnitInfo : ActorUnitInfo
{
    /// <summary>
    /// Player table row, stored here as well as passed to the base SetInfo.
    /// </summary>
    protected nonstopCommon.Data.rtDataPlayer m_rtPlayerData = null;

    /// <summary>
    /// Enchant-only stats one level above the current enchant level, written by CalUnitAbility next
    /// to the current values in m_UnitAbilityInfo.
    /// </summary>
    protected UnitAbilityInfo m_UnitNextUpgradeAbilityInfo = new UnitAbilityInfo();
    /// <summary>
    /// Next-upgrade preview plus the full m_TotalAbilityInfo, rebuilt in CalBaseAbilityInfo and
    /// read by the GetNextUpgrade getters.
    /// </summary>
    protected UnitAbilityInfo m_TotalUnitNextUpgradeAbilityInfo = new UnitAbilityInfo();
    
    /// <summary>
    /// Per-source snapshots: each is reset and refilled by its own Cal override and holds only that
    /// source's share of m_AbilityInfo.
    /// </summary>
    protected AbilityInfo m_EquipAbilityInfo = new AbilityInfo();
    protected AbilityInfo m_ArtifactAbilityInfo = new AbilityInfo();
    protected AbilityInfo m_TitleNameAbilityInfo = new AbilityInfo();

    protected List<stMainAbilityInfo> m_listUnitEnchant = new List<stMainAbilityInfo>();
    /// <summary>
    /// Keyed by equipment slot, so at most one item per slot; null values are allowed and skipped
    /// when stats are summed.
    /// </summary>
    protected Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> m_dicEquipedItemInfo = new Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo>();
    protected List<ArtifactItemInfo> m_listArtifact = new List<ArtifactItemInfo>();
    protected Dictionary<int, TitleNameItemInfo> m_dicTitle = new Dictionary<int, TitleNameItemInfo>();
    
    /// <summary>
    /// Learned skills carry the cooldown state; m_listEquipedActiveSkill holds references to some
    /// of these same objects, not copies.
    /// </summary>
    protected List<PlayerSkillInfo> m_listLearnSkill = new List<PlayerSkillInfo>();
    protected List<SkillInfo> m_listEquipedActiveSkill = new List<SkillInfo>();

    //----------------------------------------------------------
    #region                 Function
    public PlayerUnitInfo() : base()
    {
    }

    public void SetInfo(rtDataPlayer rtPlayerData)
    {
        m_rtPlayerData = rtPlayerData;

        base.SetInfo(rtPlayerData);
    }

    public virtual void SetLearnSkillInfo(List<PlayerSkillInfo> listLearnSkill)
    {
        // Stores the caller's list itself, so later changes the caller makes show up here.
        // Equipped skills are not rebuilt, so call SetActiveSkillInfo again afterwards.
        m_listLearnSkill = listLearnSkill;
    }

    protected override void SetNormalSkillInfo()
    {
        base.SetNormalSkillInfo();

        // Links the skill returned by GetLastNormalSkillInfo back to m_NormalSkill, so following
        // GetNextComboSkillInfo from there leads back to the first normal attack. The check keeps
        // a single-skill chain from linking to itself.
        SkillInfo lastSkill = GetLastNormalSkillInfo(m_NormalSkill);
        if (lastSkill != m_NormalSkill)
        {
            lastSkill.SetNextComboSkillInfo(m_NormalSkill);
        }
    }

    public virtual void SetActiveSkillInfo(CSkillSlotInfo[] slotActiveSkill)
    {
        // Rebuilt from scratch in slot order on each call. Example: slots holding 5, 0 and 9, with
        // learned skills whose parent indices are 9 and 5, give [skill for 5, skill for 9]. The 0
        // slot counts as empty, and a slot matching no learned skill is dropped.
        m_listEquipedActiveSkill.Clear();
        for (int i = 0; i < slotActiveSkill.Length; ++i)
        {
            if (slotActiveSkill[i].m_nSkillIndex == 0)
                continue;

            int nCount = m_listLearnSkill.Count;
            for (int j = 0; j < nCount; ++j)
            {
                // Matched by parent index, so a learned skill stands in for its base skill. Only
                // the first match is taken, and the slot's rune is applied to it before it is
                // added.
                if (m_listLearnSkill[j].GetParentSkillIndex() == slotActiveSkill[i].m_nSkillIndex)
                {
                    m_listLearnSkill[j].SetRuneInfo(slotActiveSkill[i].m_nSelectRuneIndex);
                    
                    m_listEquipedActiveSkill.Add(m_listLearnSkill[j]);
                    break;
                }
            }
        }
    }

    public void SetEnchant(List<stMainAbilityInfo> listEnchant)
    {
        // Each of these four setters replaces the stored collection by reference and recomputes
        // all stats at once, so setting several in a row recalculates every time.
        m_listUnitEnchant = listEnchant;
        CalAbilityInfo();
    }

    public virtual void SetEquipItem(Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> dicEquiped)
    {
        m_dicEquipedItemInfo = dicEquiped;
        CalAbilityInfo();
    }

    public void SetArtifactItem(List<ArtifactItemInfo> listArtifact)
    {
        m_listArtifact = listArtifact;
        CalAbilityInfo();
    }

    public void SetTitleItem(Dictionary<int, TitleNameItemInfo> dicTitle)
    {
        m_dicTitle = dicTitle;
        CalAbilityInfo();
    }

    protected override void UpdateSkill()
    {
        if(m_NormalSkill != null)
        {
            m_NormalSkill.OnUpdate();
        }

        // Only the normal skill and the learned skills tick here; slotted skills are covered by
        // this loop because they are the same objects.
        int nCount = m_listLearnSkill.Count;
        for(int i = 0; i < nCount; ++i)
        {
            SkillInfo skill = m_listLearnSkill[i];
            skill.OnUpdate();
        }
    }

    protected override void CalUnitEnchantAbilityInfo()
    {
        int nCount = m_listUnitEnchant.Count;
        for(int i = 0; i < nCount; ++i)
        {
            stMainAbilityInfo enchant = m_listUnitEnchant[i];
            // Stored levels start at 1, so the added level is one less: level 1 yields 0 and level
            // 4 yields 3.
            float fLevel = enchant.m_nLevel - 1;
            CalUnitAbility(enchant.m_eMainAbilityType, fLevel);
        }
    }

    private void CalUnitAbility(MainAbilityType mainAbilityType, float fAddedLevel)
    {
        // For each of four types, this assigns (does not add) one unit stat at the current added
        // level and the same stat at added level + 1 into the preview. Each stat uses three table
        // constants looked up by key. Other types are ignored, and if the enchant list holds a
        // type twice, the later entry wins.
        if (mainAbilityType == MainAbilityType.MAT_Attack)
        {
            m_UnitAbilityInfo.m_dAttackValue = GlobalFuntion.CalAbility(fAddedLevel, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpValueRatePerLevel").m_dValue);
            m_UnitNextUpgradeAbilityInfo.m_dAttackValue = GlobalFuntion.CalAbility(fAddedLevel + 1, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyAttackUpValueRatePerLevel").m_dValue);
        }
        else if (mainAbilityType == MainAbilityType.MAT_HP)
        {
            m_UnitAbilityInfo.m_dMaxHp = GlobalFuntion.CalAbility(fAddedLevel, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpValueRatePerLevel").m_dValue);
            m_UnitNextUpgradeAbilityInfo.m_dMaxHp = GlobalFuntion.CalAbility(fAddedLevel + 1, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyHpUpValueRatePerLevel").m_dValue);
        }
        else if (mainAbilityType == MainAbilityType.MAT_SkillAttack)
        {
            m_UnitAbilityInfo.m_dSkillAttackValue = GlobalFuntion.CalAbility(fAddedLevel, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpValueRatePerLevel").m_dValue);
            m_UnitNextUpgradeAbilityInfo.m_dSkillAttackValue = GlobalFuntion.CalAbility(fAddedLevel + 1, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliySkillAttackUpValueRatePerLevel").m_dValue);
        }
        else if (mainAbilityType == MainAbilityType.MAT_Defence)
        {
            m_UnitAbilityInfo.m_dDefenceValue = GlobalFuntion.CalAbility(fAddedLevel, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpValueRatePerLevel").m_dValue);
            m_UnitNextUpgradeAbilityInfo.m_dDefenceValue = GlobalFuntion.CalAbility(fAddedLevel + 1, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceMinValue").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpValuePerLevel").m_dValue, NonStopDataManager.GetMethod().GetKeyValue("BaseAbiliyDefenceUpValueRatePerLevel").m_dValue);
        }
    }

    protected override void CalBaseAbilityInfo()
    {
        base.CalBaseAbilityInfo();

        // Rebuilt after the base pass, so the preview equals the enchant next-level stats plus
        // everything already summed into m_TotalAbilityInfo.
        m_TotalUnitNextUpgradeAbilityInfo.Init();
        m_TotalUnitNextUpgradeAbilityInfo.AddUnitAbilityInfo(m_UnitNextUpgradeAbilityInfo);
        m_TotalUnitNextUpgradeAbilityInfo.AddAbilityInfo(m_TotalAbilityInfo);
    }

    protected override void CalEquipItemAbilityInfo()
    {
        // Only the snapshot is reset here. m_AbilityInfo is added onto and keeps whatever it held
        // when this runs.
        m_EquipAbilityInfo.Init();
        Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo>.Enumerator em = m_dicEquipedItemInfo.GetEnumerator();
        while (em.MoveNext())
        {
            KeyValuePair<EQUIP_DETAIL_TYPE, EquipItemInfo> kv = em.Current;
            EquipItemInfo itemInfo = kv.Value;
            if (null == itemInfo)
                continue;

            // Item stats are added onto m_AbilityInfo, which carries the running total, and onto
            // the equipment snapshot, which holds only the equipment share.
            m_AbilityInfo += itemInfo.GetAbilityInfo();
            m_EquipAbilityInfo += itemInfo.GetAbilityInfo();

            // Rate bonuses are separate from the flat ability set, so they are added field by
            // field to both the total and the snapshot.
            m_AbilityInfo.m_fAttackUp += itemInfo.GetAttackRateValue();
            m_AbilityInfo.m_fDefenceUp += itemInfo.GetDefenceRateValue();
            m_AbilityInfo.m_fSkillAttackUp += itemInfo.GetSkillAttackRateValue();
            m_AbilityInfo.m_fHpUp += itemInfo.GetHPRateValue();

            m_EquipAbilityInfo.m_fAttackUp += itemInfo.GetAttackRateValue();
            m_EquipAbilityInfo.m_fDefenceUp += itemInfo.GetDefenceRateValue();
            m_EquipAbilityInfo.m_fSkillAttackUp += itemInfo.GetSkillAttackRateValue();
            m_EquipAbilityInfo.m_fHpUp += itemInfo.GetHPRateValue();
        }
    }

    protected override void CalArtifactItemAbilityInfo()
    {
        // Same pattern as equipment: reset the artifact snapshot, then add each artifact's
        // abilities to both the total and the snapshot.
        m_ArtifactAbilityInfo.Init();
        int nCount = m_listArtifact.Count;
        for (int i = 0; i < nCount; ++i)
        {
            ArtifactItemInfo itemInfo = m_listArtifact[i];
            m_AbilityInfo += itemInfo.GetAbilityInfo();
            m_ArtifactAbilityInfo += itemInfo.GetAbilityInfo();
        }
    }

    protected override void CalTitleItemAbilityInfo()
    {
        // Every title in the dictionary contributes. Values come from the ability set each title
        // built in its SetAbility.
        m_TitleNameAbilityInfo.Init();
        Dictionary<int, TitleNameItemInfo>.Enumerator em = m_dicTitle.GetEnumerator();
        while(em.MoveNext())
        {
            KeyValuePair<int, TitleNameItemInfo> kv = em.Current;
            TitleNameItemInfo titleInfo = kv.Value;
            m_AbilityInfo += titleInfo.GetAbilityInfo();
            m_TitleNameAbilityInfo += titleInfo.GetAbilityInfo();
        }
    }

    public override void UseSkill(int nIndex)
    {
        // There is no break, so every equipped entry with this index starts its cooldown,
        // shortened by the unit's cooldown reduction ability.
        int nCount = m_listEquipedActiveSkill.Count;
        for (int i = 0; i < nCount; ++i)
        {
            SkillInfo skill = m_listEquipedActiveSkill[i];
            if(skill.GetSkillIndex() == nIndex)
            {
                skill.UsedSkill(GetAbilitySkillCoolTimeDownValue());
            }
        }
    }

    public void InitSkillCoolTime()
    {
        int nLearnSkillCount = m_listLearnSkill.Count;
        for(int i = 0; i < nLearnSkillCount; ++i)
        {
            // Clears only the current cooldown; the maximum set by the last use stays.
            m_listLearnSkill[i].InitSkillCoolTime();
        }
    }

    //------------------------------------------------------------------
    //--- Get
    //------------------------------------------------------------------

    public override List<SkillInfo> GetActiveSkills()
    {
        // Returns the live list, so callers see later rebuilds and can also alter it.
        return m_listEquipedActiveSkill;
    }

    public override List<SkillInfo> GetUsableActiveSkills()
    {
        // A new list on each call, holding the equipped skills whose cooldown has reached 0.
        List<SkillInfo> listSkill = new List<SkillInfo>();
        int nCount = m_listEquipedActiveSkill.Count;
        for(int i = 0; i < nCount; ++i)
        {
            SkillInfo skill = m_listEquipedActiveSkill[i];
            if(skill.IsUsable())
            {
                listSkill.Add(skill);
            }
        }

        return listSkill;
    }

    public override SkillInfo GetActiveSkill(int nIndex)
    {
        // Returns the first equipped skill with this index, or null when none is equipped.
        int nCount = m_listEquipedActiveSkill.Count;
        for (int i = 0; i < nCount; ++i)
        {
            SkillInfo skill = m_listEquipedActiveSkill[i];
            if (skill.GetSkillIndex() == nIndex)
            {
                return skill;
            }
        }

        return null;
    }

    public override double GetNextUpgradeMaxHp()
    {
        // These getters read the preview rebuilt by CalBaseAbilityInfo, so they only change when
        // stats are recalculated.
        return m_TotalUnitNextUpgradeAbilityInfo.m_dMaxHp;
    }

    public override double GetNextUpgradeAttackValue()
    {
        return m_TotalUnitNextUpgradeAbilityInfo.m_dAttackValue;
    }

    public override double GetNextUpgradeDefenceValue()
    {
        return m_TotalUnitNextUpgradeAbilityInfo.m_dDefenceValue;
    }

    public override double GetNextUpgradeSkillAttackValue()
    {
        return m_TotalUnitNextUpgradeAbilityInfo.m_dSkillAttackValue;
    }

    public AbilityInfo GetEquipAbilityInfo()
    {
        return m_EquipAbilityInfo;
    }

    public AbilityInfo GetArtifactAbilityInfo()
    {
        return m_ArtifactAbilityInfo;
    }

    public AbilityInfo GetTitleNameAbilityInfo()
    {
        return m_TitleNameAbilityInfo;
    }

    public EquipItemInfo GetEquipItem(EQUIP_DETAIL_TYPE type)
    {
        EquipItemInfo item = null;

        // Returns null when the slot has no entry, and also when the slot holds a null item.
        if(m_dicEquipedItemInfo.TryGetValue(type, out item))
        {
            return item;
        }

        return null;
    }

    public Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> GetEquipItems()
    {
        return m_dicEquipedItemInfo;
    }
    #endregion
}
