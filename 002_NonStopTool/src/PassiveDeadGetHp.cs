/*
 * Passive kill heal: the damage value passed in is multiplied by the owner's dead-get-HP ability
 * value instead of by the buff value.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class PassiveDeadGetHp : BuffDeadGetHp
{
    public PassiveDeadGetHp(Unit ownerUnit)
        : base(ownerUnit)
    {
    }
    
    public override void OnEnemyDead( double dDamage )
    {
        // 500 damage with an ability value of 0.1 heals 50.
        m_OwnerUnit.OnHeal( dDamage * m_OwnerUnit.GetUnitInfo().GetAbilityDeadGetHpValue(), "FX_Heal");
    }
}
