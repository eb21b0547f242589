/*
 * Passive hit heal: the damage dealt is multiplied by the owner's hit-get-HP ability value instead
 * of by the buff value.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class PassiveHitGetHp : BuffHitGetHp
{
    public PassiveHitGetHp(Unit ownerUnit)
        : base(ownerUnit)
    {
    }
    
    public override void OnEnemyHit( double dDamage )
    {
        // 200 damage with an ability value of 0.05 heals 10.
        m_OwnerUnit.OnHeal( dDamage * m_OwnerUnit.GetUnitInfo().GetAbilityHitGetHpValue(), "FX_Heal");
    }

}
