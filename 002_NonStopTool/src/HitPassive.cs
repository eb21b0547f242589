/// <summary>
/// Applies a passive skill to its target list with a zero hit count, a zero damage rate and no
/// critical roll, so only the attacker, skill info and delay in the hit data carry values.
/// </summary>
public class HitPassive : Hit
{
    public HitPassive( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override void StartHit( Skill skill, float fDelayTime = 0.0f )
    {
        HitInfo _HitInfo;
        _HitInfo.unitAttacker = m_OwnerUnit;
        _HitInfo.nHitCount = 0;
        _HitInfo.skill = skill.GetSkillInfo();
        _HitInfo.dDamageRate = 0.0;
        _HitInfo.dFinalDamageValue = 0.0;
        _HitInfo.bCritical = false;
        _HitInfo.bUseHolyBullet = false;
        _HitInfo.bBuffHit = false;
        _HitInfo.fDelayTime = fDelayTime;

        TargetHit( GetTargetList( skill ), _HitInfo );
    }
}
