/*
 * Base description of a unit: every stat, reward, skill and item query is virtual with a neutral
 * default that derived classes override. The defaults mean no effect: zero for stats and bonuses,
 * level 1, scale and animation speeds of 1, and empty lists or null for skills and items. Only the
 * character model info is stored here, set through SetModelInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using static nonstopCommon.CommDefine;

public class UnitInfo
{
    protected CharacterModelInfo m_CharacterModelInfo = null;

    //-----------------------------------------------------------------
    //--- 함수
    //-----------------------------------------------------------------
    public UnitInfo()
    {

    }
    
    /// <summary>
    /// Empty hooks where derived types add initialization and per-frame updates; the owning Unit is
    /// passed so they can act on it.
    /// </summary>
    public virtual void InitInfo()
    {

    }

    public virtual void OnUpdate(Unit ownerUnit)
    {

    }

    public void SetModelInfo(CharacterModelInfo info)
    {
        m_CharacterModelInfo = info;
    }
    
    //-----------------------------------------------------------------
    //---------------------------------------------------------------------- Get
    //-----------------------------------------------------------------
    public virtual CharacterModelInfo GetCharacterModelInfo()
    {
        return m_CharacterModelInfo;
    }
    //---------------------------------------------------------------------- General
    public virtual int GetUnitIndex()
    {
        return 0;
    }

    public virtual string GetUnitViewName()
    {
        return string.Empty;
    }

    public virtual string GetUnitModelName()
    {
        // Needs SetModelInfo called with a non-null info first; the other name getters return
        // empty text by default.
        return m_CharacterModelInfo.m_strModelName;
    }
    
    public virtual string GetUnitSkinName()
    {
        return string.Empty;
    }

    public virtual float GetUnitScale()
    {
        return 1f;
    }

    public virtual float GetUnitRewardExpRate()
    {
        return 0f;
    }

    public virtual float GetUnitRewardGoldApplyRate()
    {
        return 0f;
    }

    public virtual double GetUnitRewardGold()
    {
        return 0;
    }

    public virtual int GetUnitGamePoint()
    {
        return 0;
    }

    public virtual Color GetUnitNameColor()
    {
        return Color.white;
    }

    public virtual nonstopCommon.Data.rtDataUnit GetUnitData()
    {
        return null;
    }

    public virtual string GetMaterialName()
    {
        return string.Empty;
    }

    //---------------------------------------------------------------------- UnitStatus
    public virtual int GetLevel()
    {
        return 1;
    }

    public virtual double GetMaxHp()
    {
        return 0;
    }

    public virtual double GetCurHp()
    {
        return 0;
    }

    public virtual double GetAttackValue()
    {
        return 0;
    }

    public virtual double GetDefenceValue()
    {
        return 0;
    }

    public virtual double GetSkillAttackValue()
    {
        return 0;
    }

    public virtual float GetCiriticlaDamageRateValue()
    {
        return 0;
    }

    public virtual float GetCriticalUsableRateValue()
    {
        return 0;
    }

    public virtual float GetAbilityBleedingResistValue()
    {
        return 0;
    }

    public virtual float GetAbilityFreezingResistValue()
    {
        return 0;
    }

    public virtual float GetAbilityStunResistValue()
    {
        return 0;
    }

    public virtual float GetAbilityKnockBackResistValue()
    {
        return 0;
    }

    public virtual float GetAbilityMoveSpeedUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityAttackSpeedUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityHitGetHpValue()
    {
        return 0;
    }

    public virtual float GetAbilityDeadGetHpValue()
    {
        return 0;
    }

    public virtual float GetAbilityRecoveryPerSecondValue()
    {
        return 0;
    }

    public virtual float GetAbilityBossDamageUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityHolyBulletDamageUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityStunProbabilityUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityBleedingProbabilityUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityKnockBackProbabilityUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityFreezingProbabilityUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityAttackAbilityUpValue()
    {
        return 0;
    }

    public virtual float GetAbilitySkillAttackUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityDefenceUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityHpUpValue()
    {
        return 0;
    }

    public virtual float GetAbilitySkillCoolTimeDownValue()
    {
        return 0;
    }

    public virtual float GetAbilityGoldGainUpValue()
    {
        return 0;
    }

    public virtual float GetAbilityTokenGainUpValue()
    {
        return 0;
    }

    public virtual float GetMoveSpeed()
    {
        // Movement defaults are not zero: a speed of 10 and search distances of 10000, so a unit
        // without overrides still moves and looks for targets.
        return 10f;
    }

    public virtual float GetMoveAniSpeed()
    {
        return 1.0f;
    }

    public virtual float GetAttackAniSpeed()
    {
        return 1.0f;
    }

    public virtual float GetAttackDelayTime()
    {
        return 0f;
    }

    public virtual float GetFindEnemyDistance()
    {
        return 10000f;
    }


    public virtual float GetFindAllyAttackDistance()
    {
        return 10000f;
    }

    public virtual float GetShortDistanceDamageDownValue()
    {
        return 0f;
    }

    public virtual float GetLongDistanceDamageDownValue()
    {
        return 0f;
    }

    //---------------------------------------------------------------------- Skill
    public virtual void UseSkill(int nIndex)
    {

    }

    public virtual SkillInfo GetNormalSkill()
    {
        return null;
    }
    
    public virtual List<SkillInfo> GetActiveSkills()
    {
        // A fresh empty list on every call, so a caller that adds to it changes nothing kept by
        // the unit.
        return new List<SkillInfo>();
    }

    public virtual List<SkillInfo> GetPassiveSkills()
    {
        return new List<SkillInfo>();
    }

    public virtual SkillInfo GetSpawnSkill()
    {
        return null;
    }

    public virtual SkillInfo GetDespawnSkill()
    {
        return null;
    }

    public virtual List<SkillInfo> GetUsableActiveSkills()
    {
        return new List<SkillInfo>();
    }

    //---------------------------------------------------------------------- Item
    public virtual GameItemInfo GetGameItem(nonstopCommon.CommDefine.GAMEITEM_TYPE type)
    {
        // Units without items report none and refuse any item, since SetGameItem returns false.
        return null;
    }

    public virtual bool SetGameItem(GameItemInfo item, bool buse)
    {
        return false;
    }
    //-----------------------------------------------------------------
    public virtual double AddHp(double fHp)
    {
        // Returns 0 and changes nothing; only overrides apply HP.
        return 0;
    }

    public virtual void AddExp(float fExp)
    {

    }

    public virtual void ChangeLevel(int nNextLevel)
    {

    }

}
