/*
 * Applies a jump attack's hit to each target on its own, so the damage rate can differ per target.
 * The same HitInfo struct is reused across the loop. Only skill index 11114 rewrites its damage
 * rate; every other skill keeps rate index 0 for all targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitJumpAttack : Hit
{
    public HitJumpAttack( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override void StartHit( Skill skill, float fDelayTime = 0.0f )
    {
        SkillJumpAttack skillJumpAttack = (SkillJumpAttack)skill;

        HitInfo _HitInfo;
        _HitInfo.unitAttacker = m_OwnerUnit;
        _HitInfo.nHitCount = skill.GetHitCount();
        _HitInfo.skill = skill.GetSkillInfo();
        _HitInfo.dDamageRate = skillJumpAttack.GetDamageRate( 0 );
        _HitInfo.dFinalDamageValue = 0.0;
        _HitInfo.bUseHolyBullet = false;
        _HitInfo.bBuffHit = false;
        _HitInfo.fDelayTime = fDelayTime;
        _HitInfo.bCritical = CheckCritical( skill );

        List<Unit> _UnitList = GetTargetList( skill );

        int nCount = _UnitList.Count;
        for ( int n = 0; n < nCount; ++n )
        {
            // Distance is measured between unit positions. A target 1.0 or more away gets rate
            // index 0, while one 0.6 away gets index 1.
            if (_HitInfo.skill.GetSkillIndex() == 11114) 
            {
                float fDist = Vector3.Distance(_UnitList[n].GetPosition(), m_OwnerUnit.GetPosition());
                if (fDist >= 1.0f)
                {
                    _HitInfo.dDamageRate = skillJumpAttack.GetDamageRate(0);
                }
                else
                {
                    _HitInfo.dDamageRate = skillJumpAttack.GetDamageRate(1);
                }
            }
            TargetHit( _UnitList[n], _HitInfo );
        }
    }
}
