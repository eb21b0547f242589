/*
 * Applies a dash skill's hit only to units that the SkillDash does not report as already hit, and
 * records each remaining unit on the SkillDash before the hit is applied.
 */
using System.Collections.Generic;


public class HitDash : Hit
{
    public HitDash( Unit ownerUnit ) : base( ownerUnit )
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

        List<Unit> _UnitList = GetTargetList( skill );
		// This explicit cast throws if the skill is not a SkillDash.
		SkillDash _SkillDash = ( SkillDash )skill;
        // The loop walks backwards, so removing an entry shifts only units that were already
        // checked.
        for ( int i = _UnitList.Count - 1; i >= 0; --i )
        {
			if ( _SkillDash.CheckHittedUnits( _UnitList[i] ) == true )
				_UnitList.Remove( _UnitList[i] );
		}

        int nCount = _UnitList.Count;
		for(int i = 0; i < nCount; ++i){
			_SkillDash.AddHitedUnit( _UnitList[i] );
		}
        TargetHit( _UnitList, _HitInfo );
		
    }
}
