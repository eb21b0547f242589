/*
 * Computes a camera position and direction into public output fields. Init records the owner
 * transform's pose as the resting origin and measures the distance to the target. BlendingCamera
 * starts a timed ease from the owner's current pose toward that origin. OnUpdate first advances
 * the blend and then, when no blend is running, outputs the origin pose unchanged. Because of this
 * order, the frame on which a blend finishes still outputs its exact end pose.
 */
using UnityEngine;

public class CameraBase
{
    // Output
    public float            m_fDist = 300;
    /// <summary>
    /// Resting pose, taken from the owner in Init and the target that blends ease toward.
    /// </summary>
    public Vector3          m_vOrgPos = Vector3.zero;
    public Vector3          m_vOrgDir = Vector3.forward;

    /// <summary>
    /// Output read by callers after OnUpdate.
    /// </summary>
    public Vector3          m_vPos = Vector3.zero;
    public Vector3          m_vDir = Vector3.forward;


    protected Transform     m_Owner;
    protected Unit          m_Target;

    protected float         m_CalDist;                  // 몬스터와 몬스터 사이의 거리
    protected float         m_fHeightOffset;            // 플레이어 중심으로 살짝 위 로 보게

    protected Vector3       m_vBlendStartPos;           // 블렌딩 시작 위치
    protected Vector3       m_vBlendStartDir;           // 블렌딩 시작 각도

    /// <summary>
    /// Length in seconds; BlendingCamera never stores zero.
    /// </summary>
    protected float         m_fBlendTime;               // 블렌딩 타임
    protected float         m_fBlendElapsedTime;        // 블렌딩 경과 타임
    /// <summary>
    /// While true, UpdateTransform leaves the blended output alone.
    /// </summary>
    protected bool          m_bBlend = false;           // 블렌딩 갱신 여부
    protected TelrariaMath.EaseType m_eBlendType = TelrariaMath.EaseType.linear;

    public virtual CAMERA_TYPE GetCameraType()
    {
        return CAMERA_TYPE.CT_NONE;
    }
    
    public virtual void Init( Transform owner, Unit target, float fHeightOffset )
    {
        m_Owner = owner;
        m_Target = target;
        // The resting pose is captured once here; later owner movement does not change it.
        m_vOrgDir = owner.forward;
        m_vOrgPos = owner.position;


        if ( m_Target != null && owner != null )
            m_fDist = Vector3.Distance( owner.position, m_Target.GetPosition() );

        // Without a target, the 300 default distance is kept.
        m_CalDist       = m_fDist;
        m_fHeightOffset = fHeightOffset;
    }
    
    public void ChangeTarget(Unit target)
    {
        m_Target = target;
    }
    
    public virtual void OnUpdate()
    {
        UpdateBlend();
        UpdateTransform();
    }
    
    public void UpdateTransform()
    {
        // 우선순위
        if ( m_bBlend )
            return;

        // 기본 상태
        m_vPos = m_vOrgPos;
        m_vDir = m_vOrgDir;
    }

    public void UpdateBlend()
    {
        if ( !m_bBlend )
            return;

        m_fBlendElapsedTime += Time.deltaTime;
        
        // A blend of 0.5 seconds with 0.25 seconds elapsed gives 0.5.
        float fValue = m_fBlendElapsedTime / m_fBlendTime;

        if ( fValue > 1.0f )
        {
            // Clamped at the end and the blend is stopped, so the last frame lands exactly on the
            // origin.
            fValue = 1.0f;
            m_bBlend = false;
        }

        // Reshapes the linear 0 to 1 progress with the chosen easing curve.
        fValue = TelrariaMath.EasingCurves( 0.0f, 1.0f, fValue, m_eBlendType );
        
        CalBlend( fValue );
    }

    protected virtual void CalBlend( float fValue )
    {
        // Moves from the start pose at 0 to the origin at 1; subclasses may override this.
        m_vPos = Vector3.Lerp( m_vBlendStartPos, m_vOrgPos, fValue );
        m_vDir = Vector3.Lerp( m_vBlendStartDir, m_vOrgDir, fValue );
    }


    public void BlendingCamera( bool bBlend, float fBlendTime, TelrariaMath.EaseType eBlendType = TelrariaMath.EaseType.linear )
    {
        // A zero time is ignored, which also prevents division by zero in UpdateBlend.
        if ( fBlendTime == 0.0f )
            return;

        m_bBlend = bBlend;
        m_fBlendTime = fBlendTime;
        m_fBlendElapsedTime = 0.0f;
        m_eBlendType = eBlendType;

        // The blend starts from wherever the owner transform is right now.
        m_vBlendStartPos        = m_Owner.position;
        // The owner's rotation applied to forward gives its facing direction.
        m_vBlendStartDir        = m_Owner.rotation * Vector3.forward;
    }

    public bool IsBlend()
    {
        return m_bBlend;
    }

    public Unit GetTartget()
    {
        return m_Target;
    }

    public float GetHeightOffset()
    {
        return m_fHeightOffset;
    }
}
