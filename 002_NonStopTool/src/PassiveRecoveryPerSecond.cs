/*
 * Passive regeneration: every 5 seconds it heals the owner by its max HP times its
 * recovery-per-second ability value. OnUpdate does not call the base version, so the remaining
 * time is never counted down and expiry does not clear the active flag.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class PassiveRecoveryPerSecond : BuffRecoveryPerSecond
{
    public PassiveRecoveryPerSecond( Unit ownerUnit )
        : base( ownerUnit )
    {
    }

    protected override void StartRecoverry()
    {
        if ( m_OwnerUnit.GetUnitHpRate() >= 1.0f || m_OwnerUnit.IsDead() || m_OwnerUnit.GetUnitHpRate() <= 0.0f )
            return;

        // The heal fraction comes from the owner's ability value, not from the buff table.
        float fValue = m_OwnerUnit.GetUnitInfo().GetAbilityRecoveryPerSecondValue();

        m_OwnerUnit.OnHeal( m_OwnerUnit.GetUnitInfo().GetMaxHp() * fValue, "FX_Heal");
    }

    public override void OnUpdate()
    {
        // A fixed 5-second period replaces m_buffValue2.
        double tempTime = 5; //5초 마다

        m_fPeriodicTime += Time.deltaTime;

        if (m_fPeriodicTime > tempTime)
        {
            StartRecoverry();
            // The surplus over 5 seconds is carried over, as in the base class.
            m_fPeriodicTime -= (float)tempTime;
        }
    }
}
