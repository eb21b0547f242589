/*
 * Stuns the owner, holding it for the buff's duration. It lands on a roll against stun resistance
 * and ends early when the unit is hit.
 */
using UnityEngine;
using nonstopCommon.Data;
using System;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffStun : BuffConditionInterface
{
    public BuffStun( Unit ownerUnit )
        : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_STUN;
    }
    
    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    // 적이 공격했을때 호출
    public override void OnHit()
    {
        // Clearing the flag makes the stun look expired, just as the timer reaching zero does.
        m_bActive = false;
    }
    
    public override bool CheckCatchBuff( UnitInfo attackerUnitInfo, SkillInfo skillInfo )
    {
        // A stun resistance of 0.4 gives a rate of 0.6; the stun lands when the draw is below 0.6,
        // and a resistance of 1 or more blocks it.
        float fRate = 1.0f - m_OwnerUnit.GetUnitInfo().GetAbilityStunResistValue();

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

    public override bool IsHoldCondition()
    {
        // Reports that the unit is held while stunned.
        return true;
    }
}
