/*
 * Picks one of three hit paths for a normal attack, in a fixed priority. An active holy bullet
 * buff wins over a held game item. Only when neither is present is a plain hit built from the
 * skill's own count, damage rate and critical roll.
 */
using nonstopCommon;

public class HitNormal : Hit
{
    public HitNormal( Unit ownerUnit ) : base( ownerUnit )
    {
    }

    public override void StartHit( Skill skill, float fDelayTime = 0.0f )
    {
        GameItemInfo _GameItemInfo = skill.GetGameItem();
        BuffHollyBullet buffHits = skill.GetHollyBulletBuff();
        // The buff is checked first, so when a buff and an item are both present, the item path is
        // not taken.
        if ( buffHits != null )
        {
            StartHollyBulletBuffHit( skill, buffHits.GetHollyBulletSkillInfo() );
        }
        else if ( _GameItemInfo != null )
        {
            StartItemHit( skill, _GameItemInfo );
        }
        else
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
    }
}
