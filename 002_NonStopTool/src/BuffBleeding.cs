/*
 * Damage over time: once per accumulated second the owner takes a share of its maximum HP as
 * damage credited to the attacker. Whether the buff lands depends on a roll against the owner's
 * bleeding resistance.
 */
using UnityEngine;
using nonstopCommon.Data;
using System;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffBleeding : Buff
{
    /// <summary>
    /// Time gathered toward the next one-second tick.
    /// </summary>
    private float m_fPeriodicTime = 0.0f;

    public BuffBleeding( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_BLEEDING;
    }
    
    public override void OnUpdate()
    {
        base.OnUpdate();
        
        m_fPeriodicTime += Time.deltaTime;

        // The surplus is carried over: 0.98 plus a 0.05 frame gives 1.03, one tick, and 0.03 kept.
        // At most one tick is dealt per frame.
        if ( m_fPeriodicTime > 1.0f )
        {
            DotDamage();
            m_fPeriodicTime -= 1.0f;
        }
    }

    private void DotDamage()
    {
        // The total damage is max HP times the buff value, spread over the buff time: 1000 HP,
        // value 0.2 and time 5 give 200 total, so 40 per tick.
        double damage = m_OwnerUnit.GetUnitInfo().GetMaxHp() * m_BuffData.m_buffValue;
        double onceDamage = damage / m_BuffData.m_buffTime;

        m_OwnerUnit.OnDotHit( m_UnitAttacker, onceDamage );
    }

    public override bool CheckCatchBuff( UnitInfo attackerUnitInfo, SkillInfo skillInfo )
    {
        // A resistance of 0.3 gives a rate of 0.7, so the buff lands when the random draw is below
        // 0.7. A resistance of 1 or more means it never lands.
        float fRate = 1.0f - m_OwnerUnit.GetUnitInfo().GetAbilityBleedingResistValue();

        if ( fRate > 0 )
        {
            float rand = UnityEngine.Random.Range( 0, 1.0f );

            if ( fRate > rand )
            {
                return true;
            }
        }

        return false;
    }
}
