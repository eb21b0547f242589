/// <summary>
/// An attack skill whose animation repeats as many times as the rune value gives. OnUpdate reads
/// the animation's normalized time; its integer part counts finished loops and also indexes the
/// damage rate. Each hit event reloads the hit count from the animation now playing and then
/// applies the Hit.
/// </summary>
public class SkillCleave : SkillAttack
{
	protected int   m_nLoopCount;
   	private int 	m_nAniLoopCount;

	public SkillCleave( SkillManager owner, Hit hit ) : base( owner, hit )
    {
    }
    
    public override nonstopCommon.CommDefine.SKILL_DETAIL_TYPE GetSkillType() 
    {
        return nonstopCommon.CommDefine.SKILL_DETAIL_TYPE.SDT_CLEAVE;
    }

    public override void Start( Unit unitTarget, SkillInfo skillInfo )
    {
        base.Start( unitTarget, skillInfo );

		m_nAniLoopCount = 0;
		m_nLoopCount = skillInfo.GetRuneSkillValue();
    }

    public override void End()
    {
        base.End();

        m_getEffectManager.StopEffect(m_SkillInfo.GetRuneEffect());
		m_getAnimationManager.SetSkillEnd( true );
    }

    public override bool OnUpdate()
    {
        if ( base.OnUpdate() == false )
        {
            return false;
        }

        float nNormalizedTime = m_getAnimationManager.GetAniNormalizedTime();
        m_nAniLoopCount = ( int )nNormalizedTime;

		// The skill end is flagged one loop early. With 3 loops, a normalized time of 2.3 gives
		// loop 2, which meets 3 - 1.
		if ( m_nAniLoopCount >= m_nLoopCount - 1 )
        {
            m_getAnimationManager.SetSkillEnd( true );
        }

        return true;
    }

    public override float GetDamageRate( int nIndex = 0 )
    {
        return m_SkillInfo.GetSkillDamageRate( m_nAniLoopCount );
    }

    public override void OnAttack_Hit( AniEvent_AttackHit eventInfo )
    {
        m_nHitCount = m_getAnimationManager.GetAnimationHitCount( m_getAnimationManager.GetCurPlayAnimationName() );
        m_Hit.StartHit( this );
    }
}
