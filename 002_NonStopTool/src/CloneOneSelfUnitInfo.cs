/*
 * Builds a clone unit that uses the owner's unit record for its data, but the clone's own record
 * for its skills and its unit index. The owner's attack and gold gain values are copied in through
 * SetAbilityInfo.
 */
using UnityEngine;

using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class CloneOneSelfUnitInfo : GuardianUnitInfo
{
    protected rtDataUnit m_rtCloneUnitData = null;

    public CloneOneSelfUnitInfo()
    {

    }

    public void SetInfo(rtDataUnit rtUnitData, rtDataUnit rtOwnerUnitData)
    {
        m_rtCloneUnitData = rtUnitData;
        // The clone record is stored first, because the one-argument SetInfo calls SetSkillInfo,
        // which reads it. CalAbilityInfo then takes move speed from the owner's record.
        SetInfo(rtOwnerUnitData);
    }

    public override void SetAbilityInfo(UnitInfo ownerUnitInfo)
    {
        m_UnitAbilityInfo.m_dAttackValue = ownerUnitInfo.GetAttackValue();

        m_AbilityInfo.m_fGoldGainUp = ownerUnitInfo.GetAbilityGoldGainUpValue();
    }

    protected override void CalAbilityInfo()
    {
        m_AbilityInfo.Init();

        m_UnitAbilityInfo.Init();

        m_UnitAbilityInfo.m_fMoveSpeed = m_rtUnitData.m_moveSpeed;
    }

    protected override void SetSkillInfo()
    {
        m_NormalSkill = new SkillInfo();
        m_NormalSkill.SetInfo(m_rtCloneUnitData.linkSkillNormal.GetData());
        SkillInfo lastNormalSkill = GetLastNormalSkillInfo(m_NormalSkill);

        // Links the last combo skill back to the first, so normal attacks cycle. A lone skill is
        // not linked to itself.
        if (lastNormalSkill != m_NormalSkill)
            lastNormalSkill.SetNextComboSkillInfo(m_NormalSkill);

        if (m_rtCloneUnitData.linkSkillSpawn.GetData() != null)
        {
            m_SpawnSkill = new SkillInfo();
            m_SpawnSkill.SetInfo(m_rtCloneUnitData.linkSkillSpawn.GetData());
        }

        if (m_rtCloneUnitData.linkSkillDeSpawn.GetData() != null)
        {
            m_DespawnSkill = new SkillInfo();
            m_DespawnSkill.SetInfo(m_rtCloneUnitData.linkSkillDeSpawn.GetData());
        }
    }

    public override int GetUnitIndex()
    {
        return m_rtCloneUnitData.Index;
    }
}
