/*
 * Runtime state for one skill built from its table row: three countdown timers ticked each frame,
 * a remaining use count and an optional next combo skill. SetInfo must run first, since nearly
 * every getter reads the row. UsedSkill restarts the cooldown and consumes a use, and OnUpdate
 * counts the timers down toward 0. The Is checks read those timers to decide whether player or
 * monster logic may fire the skill. Linked combo skills are built recursively from the row's link,
 * each as its own SkillInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using static nonstopCommon.CommDefine;

public class SkillInfo
{
    protected nonstopCommon.Data.rtDataSkill m_rtSkillData = null;

    protected SkillInfo m_NextComboSkillInfo = null;

    // cooltime
    protected float m_fSkillMaxCoolTime = 0;
    protected float m_fSkillCoolTime = 0f;

    /// <summary>
    /// Random extra wait before automatic use, counted down only after the main cooldown has ended.
    /// </summary>
    protected float m_fAutoSkillCoolTime = 0f;

    /// <summary>
    /// Set once the monster HP rate first drops to the row's threshold; nothing in this class
    /// clears it.
    /// </summary>
    protected bool  m_bSkillUsableStartByHpRate = false;

    protected int m_nSkillUseCount = 0;

    /// <summary>
    /// Delay before a monster may first use the skill, counted down from SetInfo on regardless of
    /// the cooldown.
    /// </summary>
    protected float m_fSkillUseStartCoolTime = 0;

    protected bool  m_bFirstSkillUse = false;

    //-----------------------------------------------------------------
    #region          Function
    public SkillInfo()
    {

    }

    public void OnUpdate()
    {
        // Main cooldown is clamped at 0, so a large frame step or an earlier SetCurCoolTimeDown
        // cannot leave it negative.
        m_fSkillCoolTime -= Time.deltaTime;
        if (m_fSkillCoolTime < 0f)
        {
            m_fSkillCoolTime = 0f;
        }

        // The auto timer is held while the main cooldown runs, so automatic use waits for the
        // cooldown plus 0.5 to 1.5 seconds.
        if (m_fSkillCoolTime <= 0f)
        {
            m_fAutoSkillCoolTime -= Time.deltaTime;
            if (m_fAutoSkillCoolTime < 0.0f)
            {
                m_fAutoSkillCoolTime = 0f;
            }
        }

        m_fSkillUseStartCoolTime -= Time.deltaTime;
        if(m_fSkillUseStartCoolTime < 0f)
        {
            m_fSkillUseStartCoolTime = 0f;
        }
    }

    public void SetInfo(nonstopCommon.Data.rtDataSkill skillData)
    {
        m_rtSkillData = skillData;
        m_fSkillMaxCoolTime = m_rtSkillData.m_coolTime;
        // Both bounds are floats, so Random.Range returns any value from 0.5 to 1.5, staggering
        // automatic use.
        m_fAutoSkillCoolTime = Random.Range(0.5f, 1.5f);

        // special
        m_nSkillUseCount  = m_rtSkillData.m_SkillUseMaxCount;
        m_fSkillUseStartCoolTime = m_rtSkillData.m_SkillUseStartCoolTime;
        m_bFirstSkillUse = false;

        SetComboSkillInfo(m_rtSkillData);
    }

    private void SetComboSkillInfo(nonstopCommon.Data.rtDataSkill skillData)
    {
        if (null == skillData.linkSkillNext || null == skillData.linkSkillNext.GetData())
            return;

        // Each link gets its own new SkillInfo filled by SetInfo, so the whole linked chain is
        // built at once.
        m_NextComboSkillInfo = new SkillInfo();
        m_NextComboSkillInfo.SetInfo(skillData.linkSkillNext.GetData());
    }

    public void InitSkillCoolTime()
    {
        m_fSkillCoolTime = 0f;
    }

    public virtual void UsedSkill(float fDownTime)
    {
        // The reduction is subtracted from the row's cooldown: 10 seconds with 2 of reduction
        // gives 8, stored as both the maximum and the current value.
        m_fSkillMaxCoolTime = m_rtSkillData.m_coolTime - fDownTime;
        m_fSkillCoolTime = m_fSkillMaxCoolTime;
        m_fAutoSkillCoolTime = Random.Range(0.5f, 1.5f);

        // 반복 횟수 조정
        m_nSkillUseCount--;
        if (m_nSkillUseCount < 0)
            m_nSkillUseCount = 0;

        // 최초 스킬 사용 유무 정보
        m_bFirstSkillUse = true;
    }

    public void SetCurCoolTimeDown(float fDownTime)
    {
        // Shortens both the current and the maximum cooldown; the current value may go negative
        // until OnUpdate clamps it.
        m_fSkillCoolTime -= fDownTime;
        m_fSkillMaxCoolTime -= fDownTime;
    }

    public void SetNextComboSkillInfo(SkillInfo skill)
    {
        m_NextComboSkillInfo = skill;
    }

    public void SetMonsterHpRate(float fRate)
    {
        // Latches once the rate reaches the threshold; later, higher rates do not reset it.
        if (fRate <= m_rtSkillData.m_SkillStartHpPercent)
            m_bSkillUsableStartByHpRate = true;
    }
    // Get
    public int GetSkillIndex()
    {
        return m_rtSkillData.Index;
    }

    public string GetSkillName()
    {
        return m_rtSkillData.m_strName;
    }

    public string GetSkillAniName()
    {
        return m_rtSkillData.m_strAniName;
    }

    public string GetSkillIconName()
    {
        return m_rtSkillData.m_strIconName;
    }

    public SKILL_TYPE GetSkillType()
    {
        return m_rtSkillData.m_skillType;
    }

    public SKILL_DETAIL_TYPE GetSkillDetailType()
    {
        return m_rtSkillData.m_skillDetailType;
    }

    public float GetAttackRange()
    {
        return m_rtSkillData.m_attackRange;
    }

    public float GetWideAttackRange()
    {
        return m_rtSkillData.m_WideAttackRange;
    }

    public SKILL_ATTACK_TARGET_TYPE GetAttackTargetType()
    {
        return m_rtSkillData.m_skillAttackTargetType;
    }

    public SKILL_ATTACK_TARGET_RANGE_TYPE GetAttackTargetRangeType()
    {
        return m_rtSkillData.m_skillAttackTargetRangeType;
    }

    public float GetAttackAngle()
    {
        return m_rtSkillData.m_attackAngle;
    }

    public virtual float GetSkillDamageRate(int nIndex)
    {
        // A row without rates deals unscaled damage.
        if(null == m_rtSkillData.m_DamageRate)
        {
            return 1f;
        }
        
        // Indices past the end reuse the last rate: with rates [1.0, 1.5], index 3 gives 1.5.
        if(nIndex >= m_rtSkillData.m_DamageRate.Length)
        {
            return m_rtSkillData.m_DamageRate[m_rtSkillData.m_DamageRate.Length - 1];
        }

        return m_rtSkillData.m_DamageRate[nIndex];
    }

    public SKILL_ATTACK_DAMAGE_TYPE GetSkillDamageType()
    {
        return m_rtSkillData.m_skillAttackDamageType;
    }

    public float GetKnockBackDistance()
    {
        return m_rtSkillData.m_skillAttackKnockBackDistance;
    }

    public float GetProjectileSpeed()
    {
        return m_rtSkillData.m_projectileSpeed;
    }

    public string GetProjectileHitEffect()
    {
        return m_rtSkillData.m_projectileHitEffect;
    }

    public SkillInfo GetNextComboSkillInfo()
    {
        return m_NextComboSkillInfo;
    }

    public List<nonstopCommon.Data.Engine.rtData> GetBuffInfo()
    {
        return m_rtSkillData.m_linkBuff.GetLinkList();
    }

    public int GetRuneSkillValue()
    {
        return m_rtSkillData.m_RuneSkillValue;
    }

    public string GetRuneEffect()
    {
        return m_rtSkillData.m_RuneEffect;
    }

    public virtual int GetParentSkillIndex()
    {
        return GetSkillIndex();
    }

    public bool IsUsable()
    {
        return m_fSkillCoolTime <= 0f;
    }

    public bool IsAutoUsable()
    {
        return m_fAutoSkillCoolTime <= 0f;
    }

    // special
    public bool IsMonsterActiveSkillUsable()
    {
        // All of these must hold. The HP gate must be open: either a positive threshold has
        // already been reached, or the threshold is 0, meaning no gate. The start delay must have
        // ended and the cooldown must be 0. Uses must remain, or the maximum must be 0 for
        // unlimited.
        if( ((0f < m_rtSkillData.m_SkillStartHpPercent) && m_bSkillUsableStartByHpRate) ||
            ((0f == m_rtSkillData.m_SkillStartHpPercent)))
            if (0f >= m_fSkillUseStartCoolTime)
                if (IsUsable())
                    if ((0 == m_rtSkillData.m_SkillUseMaxCount) ||
                        (0 < m_nSkillUseCount) )
                        return true;

        return false;
    }

    public bool CheckUsableImmediatelyMonsterActiveSkill()
    {
        // True for an HP-gated skill that has not been used yet.
        return ((0f < m_rtSkillData.m_SkillStartHpPercent) && !m_bFirstSkillUse);
    }

    public float GetSkillAbilityValue(AbilityType abilityType)
    {
        // A skill carries one ability type, so any other type asked for gets 0.
        if(m_rtSkillData.m_skillAbilityType == abilityType)
        {
            return m_rtSkillData.m_skillAbilityValue;
        }

        return 0f;
    }

    public float GetCurCoolTime()
    {
        return m_fSkillCoolTime;
    }

    public float GetMaxCoolTime()
    {
        return m_fSkillMaxCoolTime;
    }

    public virtual int GetSkillContinueCount()
    {
        return 0;
    }

    public ATTCK_DISTANCE_TYPE GetSkillAttackDistanceType()
    {
        return m_rtSkillData.m_attackDistanceType;
    }

    #endregion
}
