using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_targetType, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffDeadGetHp : Buff
{
    public BuffDeadGetHp( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_DEAD_GET_HP;
    }

    /// <summary>
    /// The base does nothing; only the passive subclass heals on a kill.
    /// </summary>
    public override void OnEnemyDead( double dDamage )
    {
        
    }
}
