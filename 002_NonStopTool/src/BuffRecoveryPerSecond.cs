/*
 * Heals the owner by a fraction of its maximum HP right away on start and again after each further
 * period of m_buffValue2 seconds, while its HP is neither full nor zero.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class BuffRecoveryPerSecond : Buff
{
    /// <summary>
    /// Time gathered toward the next heal; protected so the passive version can use its own period.
    /// </summary>
    protected float m_fPeriodicTime = 0.0f;

    public BuffRecoveryPerSecond( Unit ownerUnit ) : base( ownerUnit )
    {
    }
    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_RECOVERY_PER_SECOND;
    }
    protected override void Start()
    {
        base.Start();
        StartRecoverry();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        m_fPeriodicTime += Time.deltaTime;

        // With a period of 2, a heal fires once more than 2 seconds have gathered, and the surplus
        // is carried over.
        if ( m_fPeriodicTime > m_BuffData.m_buffValue2 )
        {
            StartRecoverry();
            m_fPeriodicTime -= m_BuffData.m_buffValue2;
        }
    }

    protected virtual void StartRecoverry()
    {
        // No heal at full HP, when dead, or at zero HP.
        if ( m_OwnerUnit.GetUnitHpRate() >= 1.0f || m_OwnerUnit.IsDead() || m_OwnerUnit.GetUnitHpRate() <= 0.0f )
            return;

        // 1000 max HP with a value of 0.05 heals 50.
        m_OwnerUnit.OnHeal( m_OwnerUnit.GetUnitInfo().GetMaxHp() * m_BuffData.m_buffValue, "FX_Heal");
    }
}
