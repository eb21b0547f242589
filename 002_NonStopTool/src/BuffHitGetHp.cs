using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

// Buff_index, Buff_name, Buff_comment, Buff_sort, Buff_kind, Buff_time_type, Buff_time, Buff_AbilityType, Buff_value, Buff_value2, Buff_casting, Buff_chainSkillOn, Buff_skillKind, Buff_buffIcon, Buff_seEme, Buff_line, Buff_deBuff
public class BuffHitGetHp : Buff
{
    public BuffHitGetHp( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override BUFF_TYPE GetBuffType()
    {
        return BUFF_TYPE.BT_HIT_GET_HP;
    }

    /// <summary>
    /// Heals by a fraction of the damage actually dealt after defence, e.g. 200 damage * 0.1 = 20
    /// HP.
    /// </summary>
    public override void OnEnemyHit( double dDamage )
    {
        // dDamage * 적용 퍼센트
        m_OwnerUnit.OnHeal( dDamage * m_BuffData.m_buffValue, "FX_Heal");
    }
}
