using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffSkillAttackUp : BuffAbilityInterface
{
    public BuffSkillAttackUp( Unit ownerUnit )
        : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_SKILLATTACK;
    }

    /// <summary>
    /// Adds a percentage skill damage bonus from buffValue.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        
        stAbilityInfo info;
        info.m_eAbilityType = AbilityType.AT_SKILL_ATTACK_DAMAGE_UP;
        // No clamp here; negative table values lower skill damage.
        info.m_fValue       = m_BuffData.m_buffValue;
        
        m_AbilityInfo.AddAbilityInfo( info );
    }
}
