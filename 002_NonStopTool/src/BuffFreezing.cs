 /*
  * Freezes the owner by setting animation speed to 0 on start and back to 1 on end. It lands on a
  * roll against freezing resistance, holds the unit for its duration and blocks hit motions.
  */
 using UnityEngine;
using nonstopCommon.Data;
using System;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_targetType, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffFreezing : BuffConditionInterface
{
    public BuffFreezing( Unit ownerUnit )
        : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_FREEZING;
    }

    protected override void Start()
    {
        base.Start();

        // Runs after the base start, so the buff animation is frozen along with everything else.
        m_getAnimationManager.PlaySpeed(0.0f);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
    
    public override void OnEnd()
    {
        base.OnEnd();

        // Speed is set back to a fixed 1, not to any speed the unit had before.
        m_getAnimationManager.PlaySpeed(1.0f);
    }
    
    // 적이 공격했을때 호출
    public override void OnHit()
    {
        
    }
    
    public override bool CheckCatchBuff( UnitInfo attackerUnitInfo, SkillInfo skillInfo )
    {
        // A freezing resistance of 0.25 gives a rate of 0.75, so the buff lands when the draw is
        // below 0.75; a resistance of 1 or more blocks it.
        float fRate = 1.0f - m_OwnerUnit.GetUnitInfo().GetAbilityFreezingResistValue();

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
        // Reports that the unit is held while frozen.
        return true;
    }

    // 모션을 플레이 할 수 없으면 false
    public override bool IsUsableHitMotion()
    {
        // A frozen unit does not play its hit motion.
        return false;
    }
}
