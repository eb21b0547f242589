using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffAttackSpeed : BuffAbilityInterface
{
    public BuffAttackSpeed( Unit ownerUnit ) : base( ownerUnit )
    {
    }
    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_ATTACK_SPEED;
    }
    protected override void Start()
    {
        // The effect and animation start before the modifier is added, so a reused buff first
        // needs OnEnd to clear it.
        base.Start();
        
        stAbilityInfo info;
        info.m_eAbilityType = AbilityType.AT_ATTACK_SPEED_UP;
        info.m_fValue       = m_BuffData.m_buffValue;

        // A percentage of -1 or less would mean full stop or negative speed, so the cap is -1.0, a
        // 100 percent slowdown.
        if ( info.m_fValue <= -1.0f )
            info.m_fValue = -1.0f;
        
        // Only one entry is added per Start; stacking comes only from further Start calls without
        // OnEnd.
        m_AbilityInfo.AddAbilityInfo( info );
    }
}

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffAttackUp : BuffAbilityInterface
{
    public BuffAttackUp(Unit ownerUnit)
        : base(ownerUnit)
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_ATTACK;
    }

    protected override void Start()
    {
        // The attack modifier is added without a clamp, unlike the speed buffs.
        base.Start();
 
        stAbilityInfo info;
        info.m_eAbilityType = AbilityType.AT_ATTACK_ABILITY_UP;
        // The table value is used as a percentage bonus of type AT_ATTACK_ABILITY_UP.
        info.m_fValue = m_BuffData.m_buffValue;

        m_AbilityInfo.AddAbilityInfo(info);
    }
}
