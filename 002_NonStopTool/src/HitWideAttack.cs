/*
 * Applies a wide attack's hit to units found around the skill's target. The search is centred on
 * that target's position, oriented by the owner's facing, and limited by the skill's wide-attack
 * range and attack angle.
 */
using UnityEngine;
using System.Collections.Generic;



public class HitWideAttack : Hit
{
    public HitWideAttack( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override void StartHit( Skill skill, float fDelayTime = 0.0f )
    {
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
        // GetUnitTarget() is dereferenced directly, so the skill must have a target unit whenever
        // this search runs.
        return FindUnitFuntion.GetFindNearUnitsInAngle( listTagettable, skill.GetUnitTarget().GetPosition(), m_OwnerUnit.GetDirection(), skillInfo.GetWideAttackRange(), skillInfo.GetAttackAngle() );
    }
}
