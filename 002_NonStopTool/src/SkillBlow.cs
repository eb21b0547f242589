/*
 * From the attack-hit event on, fires a line of explosions. Each one moves the explosion point 2
 * units along a fixed direction, spawns the rune effect and sound, and applies the Hit, which
 * HitBlow centres on GetExplosionPosition. Start sets the origin at the owner and the direction
 * toward the target, or along the owner's facing if there is no target.
 */
using UnityEngine;
using nonstopCommon;

public class SkillBlow : SkillAttack
{
    private Vector3		m_vPosExplosion;
    private Vector3     m_vDirExplosion;

    private int         m_nTotalExplosionCount;
    private int         m_nCurExplosionCount;
    private float       m_fExplosionTime;

    private bool		m_bBlowStart;

    public SkillBlow( SkillManager owner, Hit hit ) : base( owner, hit )
    {
    }
    
    public override CommDefine.SKILL_DETAIL_TYPE GetSkillType() 
    {
        return CommDefine.SKILL_DETAIL_TYPE.SDT_BLOW;
    }

    public override void Start( Unit unitTarget, SkillInfo skillInfo )
    {
        base.Start( unitTarget, skillInfo );

        m_nTotalExplosionCount = skillInfo.GetRuneSkillValue();
        m_nCurExplosionCount = 0;
        m_fExplosionTime = 0.0f;
        m_bBlowStart = false;

        m_vPosExplosion = m_OwnerUnit.GetPosition();
        m_vDirExplosion = m_OwnerUnit.GetDirection();

        if ( m_UnitTarget != null )
        {
            m_vDirExplosion = ( m_UnitTarget.GetPosition() - m_vPosExplosion ).normalized;
        }
    }

    public override bool OnUpdate()
    {
        if ( m_bActive == false )
        {
            return false;
        }

        // The base is not called, so the skill ends only through the explosion count, not when
        // idle returns.
        if ( CheckAniStart() == false || m_bBlowStart == false )
        {
            return false;
        }

        m_fExplosionTime += Time.deltaTime;

        if ( m_fExplosionTime >= 0.1f )
        {
            // Resetting to zero instead of subtracting means explosions come at least 0.1 s apart.
            m_fExplosionTime = 0.0f;
            UpdateExplosion();
        }

        return true;
    }

    private void UpdateExplosion()
    {
        m_vPosExplosion += m_vDirExplosion * 2;
        EffectManager.AddEffectInPool( m_SkillInfo.GetRuneEffect(), m_vPosExplosion, Quaternion.identity );
        UnitySingleton<AudioManager>.Instance.SoundPlay( "FX_hero_skill_blow_explosion" );

        m_Hit.StartHit( this );
        ++m_nCurExplosionCount;

        // With a rune value of 3, explosions land 2, 4 and 6 units out: one at the hit event, then
        // two on later ticks.
        if ( m_nCurExplosionCount >= m_nTotalExplosionCount )
        {
            m_bBlowStart = false;
            End();
        }
    }

    public Vector3 GetExplosionPosition()
    {
        return m_vPosExplosion;
    }

    public override void OnAttack_Hit( AniEvent_AttackHit eventInfo )
    {
        m_bBlowStart = true;
        UpdateExplosion();
    }

    public override float GetDamageRate( int nIndex = 0 )
    {
        // The rate is indexed by explosions already fired. The first explosion uses index 0,
        // because StartHit runs before the counter increments.
        return m_SkillInfo.GetSkillDamageRate( m_nCurExplosionCount );
    }
}
