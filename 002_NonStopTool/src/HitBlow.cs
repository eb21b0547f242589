/*
 * Builds one hit's data from a blow skill and applies it to whatever GetTargetList returns. The
 * FindNearUnits override casts the skill to SkillBlow, then searches from the skill's current
 * explosion position along the owner's facing, within the skill's wide-attack range and angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitBlow : Hit
{
    public HitBlow( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override void StartHit( Skill skill, float fDelayTime = 0.0f )
    {
        // HitInfo is declared without new, so the compiler requires every field to be assigned
        // before the value is passed on.
        HitInfo _HitInfo;
        _HitInfo.unitAttacker = m_OwnerUnit;
        _HitInfo.nHitCount = skill.GetHitCount();
        _HitInfo.skill = skill.GetSkillInfo();
        _HitInfo.dDamageRate = skill.GetDamageRate( 0 );
        _HitInfo.dFinalDamageValue = 0.0;
        _HitInfo.bUseHolyBullet = false;
        _HitInfo.bBuffHit = false;
        _HitInfo.fDelayTime = fDelayTime;
        _HitInfo.bCritical = CheckCritical( skill );

        TargetHit( GetTargetList( skill ), _HitInfo );
    }

    protected override List<Unit> FindNearUnits( List<Unit> listTagettable, Skill skill, SkillInfo skillInfo )
    {
        SkillBlow _SkillBlow = ( SkillBlow )skill;
        return FindUnitFuntion.GetFindNearUnitsInAngle( listTagettable, _SkillBlow.GetExplosionPosition(), m_OwnerUnit.GetDirection(), skillInfo.GetWideAttackRange(), skillInfo.GetAttackAngle() );
    }
}
