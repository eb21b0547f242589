/// <summary>
/// Value type bundling one hit's attacker, skill, count, rate, flags, final damage and delay.
/// </summary>
public struct HitInfo
{
    public Unit     unitAttacker;
    public SkillInfo skill;
    public int      nHitCount;
    public double   dDamageRate;
    public bool     bCritical;
    public bool     bUseHolyBullet;
    public bool     bBuffHit;
    public double   dFinalDamageValue;
    public float    fDelayTime;
}
