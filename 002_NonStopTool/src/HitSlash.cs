/*
 * Hits only the skill's single current target rather than a searched list. Its FindNearUnits
 * override searches relative to the owner unit alone and ignores the skill and its info.
 */
using System.Collections.Generic;

public class HitSlash : Hit
{
    public HitSlash( Unit ownerUnit ) : base( ownerUnit )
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

        // One unit is passed instead of a list, so no range or angle filter is applied on this
        // path.
        TargetHit( skill.GetUnitTarget(), _HitInfo );
    }

    protected override List<Unit> FindNearUnits( List<Unit> listTagettable, Skill skill, SkillInfo skillInfo )
    {
        return FindUnitFuntion.GetFindNearUnits( listTagettable, m_OwnerUnit );
    }
}
