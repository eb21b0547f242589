/*
 * Flies a spawned projectile toward a target unit each frame; on arrival it runs the supplied Hit
 * with the skill and spawns the skill's hit effect. Init supplies the skill, owner, target and
 * Hit, and StartPos may set the launch point. Unity's Start then caches the transform, and Update
 * advances the flight with Move_Base. Once m_bActive is false the projectile does nothing more,
 * and IsActive lets callers poll for that.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    /// <summary>
    /// This default applies only until Init replaces it with the skill info's projectile speed.
    /// </summary>
    protected float m_fSpeed = 5.0f;

    protected Transform m_Trans;
    protected Unit m_unitOwner;
    protected Unit m_unitTarget;
    protected Skill m_skill;
    protected Hit m_getHit;

    protected Vector3 m_vStartPosition;
    protected Vector3 m_vCurPosition;
    protected Vector3 m_vMoveDirection;

    protected string m_strCameraShake;

    protected int m_nHitCount;
    protected bool m_bActive = false;
    protected bool m_bPause = false;

    private ManagedParticleRes m_ProjectileRes;

    /// <summary>
    /// Unity runs Start before the first Update, so m_Trans is set before Move_Base uses it. The
    /// start position is re-read from the transform, which equals what StartPos set.
    /// </summary>
    protected virtual void Start()
    {
        CreateHit();
        m_bActive = true;
        m_Trans = transform;
        m_vStartPosition = m_Trans.position;
        m_vCurPosition = m_Trans.position; 
    }

    protected virtual void CreateHit()
    {
    }

    public virtual void Init( Skill skill, Unit unitOwner, Unit unitTarget, string strCameraShake, int nHitCount, Hit hit )
    {
        m_skill = skill;
        m_unitTarget = unitTarget;
        m_unitOwner = unitOwner;
        m_getHit = hit;
        m_fSpeed = skill.GetSkillInfo().GetProjectileSpeed();
        m_nHitCount = nHitCount;
        m_strCameraShake = strCameraShake;
        // The initial heading is the owner's facing; Move_Base recomputes it toward the target
        // every frame.
        m_vMoveDirection = m_unitOwner.GetDirection();
        m_bActive = true;

        transform.rotation = Quaternion.LookRotation( m_vMoveDirection );

        // The component is looked up once and reused across later Init calls.
        if ( m_ProjectileRes == null )
        {
            m_ProjectileRes = GetComponent<ManagedParticleRes>();
        }
    }

    public virtual void StartPos( Vector3 vStart )
    {
        transform.position = vStart;
        m_vStartPosition = vStart;
        m_vCurPosition = vStart;
    }

    protected virtual void Update()
    {
        if ( m_skill == null )
        {
            return;
        }

        if ( m_bActive == false )
        {
            return;
        }

        if ( m_bPause == true )
        {
            return;
        }

        // A missing or inactive target ends the flight without any hit.
        if ( m_unitTarget == null || m_unitTarget.m_bActive == false )
        {
            m_bActive = false;
            return;
        }

        Vector3 vTargetPosition = m_unitTarget.GetPosition();
        // A living target is aimed at half its collision height; a dead one is aimed at its base
        // position.
        if ( m_unitTarget.IsDead() == false )
        {
            vTargetPosition.y += m_unitTarget.GetColHeight() * 0.5f;
        }

        bool _bCheck = false;

        _bCheck = Move_Base( vTargetPosition );

    
        // Move_Base returns false on the frame the projectile reaches the target, which triggers
        // the hit.
        if ( _bCheck == false )
        {
            m_bActive = false;
            Hit_Attack();
        }
    }


    protected bool Move_Base( Vector3 vTargetPosition )
    {
        bool bMove = true;

        m_vMoveDirection = TelrariaMath.NomalizeYZero( vTargetPosition - m_vCurPosition );

        // Distance is taken with the target moved to the projectile's height, so a height
        // difference does not delay arrival.
        vTargetPosition.y = m_vCurPosition.y;

        float DistanceToTarget = Vector3.Distance( vTargetPosition, m_vCurPosition );
        float ThisFrameDistance = m_fSpeed * Time.deltaTime;

        // Clamping prevents overshoot. At speed 5 and 0.02 s per frame the step is 0.1; with 0.08
        // left, the step becomes 0.08 and the method reports arrival.
        if ( ThisFrameDistance >= DistanceToTarget )
        {
            ThisFrameDistance = DistanceToTarget;
            bMove = false;
        }

        Vector3 nextPos = m_vCurPosition + m_vMoveDirection * ThisFrameDistance;
        m_Trans.position = nextPos;
        m_vCurPosition = nextPos;

        m_Trans.rotation = Quaternion.LookRotation( TelrariaMath.NomalizeYZero( m_vMoveDirection ) );
        return bMove;
    }


    protected bool Move_Curve( Vector3 vTargetPosition )
    {
        bool bMove = true;

        m_vMoveDirection = TelrariaMath.NomalizeYZero( vTargetPosition - m_vCurPosition );

        vTargetPosition.y = m_vCurPosition.y;

        float DistanceToTarget = Vector3.Distance( vTargetPosition, m_vCurPosition );
        float ThisFrameDistance = m_fSpeed * Time.deltaTime;

        if ( ThisFrameDistance >= DistanceToTarget )
        {
            ThisFrameDistance = DistanceToTarget;
            bMove = false;
        }

        // distanceRate goes from 1 at launch to 0 on arrival, so the sine arc is 0 at both ends
        // and peaks halfway. A rate of 0.5 gives sin 90° = 1, which lifts the projectile 2 units.
        float TotalDistance = Vector3.Distance( m_vStartPosition, vTargetPosition );
        float distanceRate = DistanceToTarget / TotalDistance;

        float nHeight = Mathf.Sin( distanceRate * 180 * Mathf.Deg2Rad );

        Vector3 nextPos = m_vCurPosition + m_vMoveDirection * ThisFrameDistance;

        // m_vCurPosition stays on the flat path; only the transform carries the arc height.
        m_vCurPosition = nextPos;

        Vector3 lastPosition = m_Trans.position;

        m_Trans.position = nextPos + Vector3.up * nHeight * 2.0f;

        Vector3 forward = Vector3.Normalize( m_Trans.position - lastPosition );
        Quaternion quaternion = Quaternion.LookRotation(forward );

        // The projectile turns gradually toward its actual motion, using a Slerp fraction of three
        // times the frame time.
        m_Trans.rotation = Quaternion.Slerp(m_Trans.rotation, quaternion, Time.deltaTime * 3.0f);

        return bMove;
    }

    protected void Hit_Attack()
    {
        // A target that died in flight gets no hit and no effect.
        if ( m_unitTarget != null && m_unitTarget.IsDead() == true )
        {
            return;
        }

        m_getHit.StartHit( m_skill );
        HitEffect( m_skill.GetSkillInfo().GetProjectileHitEffect(), m_vCurPosition, m_vMoveDirection );
        m_bActive = false;
    }

    protected virtual void HitEffect( string strHitName, Vector3 vPos, Vector3 vDir )
    {
        EffectManager.AddEffectInPool( strHitName, vPos, vDir );
    }

    public bool IsActive()
    {
        return m_bActive;
    }

    public Vector3 GetPosition()
    {
        return m_vCurPosition;
    }

    public Vector3 GetDirection()
    {
        return m_vMoveDirection;
    }

    public ManagedParticleRes GetProjectilRes()
    {
        return m_ProjectileRes;
    }

    public void SetPause( bool bPause )
    {
        m_bPause = bPause;
    }
}
