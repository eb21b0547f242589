using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffMoveSpeed : BuffAbilityInterface
{
    public BuffMoveSpeed( Unit ownerUnit ) : base( ownerUnit )
    {
    }
    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_MOVE_SPEED;
    }
    protected override void Start()
    {
        base.Start();
        
        stAbilityInfo info;
        info.m_eAbilityType = AbilityType.AT_MOVE_SPEED_UP;
        info.m_fValue       = m_BuffData.m_buffValue;

        // Capped at -100 percent so a slow can stop movement but never reverse it.
        if ( info.m_fValue <= -1.0f )
            info.m_fValue = -1.0f;

        m_AbilityInfo.AddAbilityInfo( info );
    }
}
