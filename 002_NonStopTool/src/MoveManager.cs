/*
 * Moves one unit each frame, either by its own position math or by leaving the NavMeshAgent in
 * charge. Init must run first, since OnUpdate does nothing until m_bInit is set. While a move or
 * hit move is active, OnUpdate turns the agent off and MoveUpdate computes m_vCurPosition;
 * otherwise it turns the agent on and reads the transform back. Every frame then turns the unit
 * toward m_vMoveDirection, snaps the position to the ground collision layer, and writes it to the
 * transform, with m_vPrePosition tracking the last written position. The Move overloads, Rotation
 * and SetNavMesh have empty bodies here.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveManager
{
    protected Unit m_OwnerUnit = null;

    /// <summary>
    /// Position written to the transform last frame. Hit-move raycasts and straight-step math start
    /// from it.
    /// </summary>
    protected Vector3 m_vPrePosition;
    protected Vector3 m_vCurPosition;
    protected Vector3 m_vTargetPosition;
    protected Vector3 m_vMoveValue;
    protected Vector3 m_vMoveDirection;

    /// <summary>
    /// Start point of a hit move. The eased distance is measured from here rather than added up
    /// frame by frame.
    /// </summary>
    protected Vector3 m_vHitStartPosition;
    protected NavMeshPath m_nvPath = new NavMeshPath();
    protected Unit m_unitTarget = null;

    protected Transform m_Trans       = null;
    protected CapsuleCollider m_capsuleCol = null;
    protected SphereCollider  m_sphereCol  = null;

    protected float m_fMoveSpeed     = 10.0f;
    protected float m_fRotSpeed      = 5.0f;
    /// <summary>
    /// World-space collider sizes, scaled by the transform. The Org fields keep the unscaled
    /// collider values.
    /// </summary>
    protected float m_fColliderRadius;
    protected float m_fColliderHeight;
    protected float m_fOrgColliderRadius;
    protected float m_fOrgColliderHeight;

    protected NavMeshAgent m_nvAgent = null;

    protected int m_nGroundColLayer = 0;
    protected int m_nWallColLayer = 0;

    protected bool m_bMove = false;
    protected bool m_bnvMove = false;
    protected bool m_bHitMove = false;
    protected bool m_bInit = false;

    Fader m_faderHitMove = new Fader();

    public MoveManager()
    {
    }

    /// <summary>
    /// m_Trans must be set before ResetColScale, which returns early when the transform is null.
    /// </summary>
    public virtual void Init(Unit ownerUnit, CapsuleCollider capsuleCol, SphereCollider sphereCol)
    {
        m_vPrePosition = Vector3.zero; 
        m_vCurPosition = Vector3.zero;
        m_vTargetPosition = Vector3.zero;
        m_vMoveDirection = Vector3.forward;
        
        m_OwnerUnit = ownerUnit;
        m_Trans = ownerUnit.GetTrans();
        m_capsuleCol = capsuleCol;
        m_sphereCol = sphereCol;
        ResetColScale();
       
        // The resulting masks are used as layerMask arguments; the ground mask feeds
        // Physics.Linecast in ColGroundTest.
        BitwiseOperation.SetBitSet(ref m_nGroundColLayer, LayerMask.NameToLayer("Ground Collision"));
        BitwiseOperation.SetBitSet(ref m_nWallColLayer,   LayerMask.NameToLayer("Wall Collision"));

        m_bInit = true;
    }

    /// <summary>
    /// Teleports the unit, faces it along vDir, and ends any running hit move. The agent is turned
    /// off before the transform is written; OnUpdate turns it back on once the unit is not moving.
    /// </summary>
    public virtual void InitMove(Vector3 vPos, Vector3 vDir)
    {
        if (m_nvAgent != null )
            m_nvAgent.enabled = false;

        m_vPrePosition = vPos;
        m_vCurPosition = vPos;
        m_vMoveDirection = vDir;
        m_Trans.rotation = Quaternion.LookRotation(m_vMoveDirection);   
        UpdateTransPosition();
        m_faderHitMove.ForceEnd();
    }

    public virtual void SetNavMesh()
    {

    }

    public virtual void Move(Vector3 vTarget)
    {

    }

    public virtual void Move(Vector3 vTarget, float fSpeed)
    {

    }

    public virtual void Move(Unit unitTarget)
    {

    }

    public virtual void Rotation(Unit unitTarget)
    {
    }

    /// <summary>
    /// Knockback: a fader eases the distance from 0 to fDistance over fTime with an ease-out cubic
    /// curve. With bRotate the unit faces against the push. Clearing m_bnvMove means that once the
    /// hit move ends, any movement continues as a straight move, not a nav-path move.
    /// </summary>
    public virtual void HitMove(Vector3 vMoveBackDir, float fDistance, bool bRotate, float fTime)
    {
        m_bHitMove = true;
        m_bnvMove = false;
        
        if (bRotate) { SetForceRotate(-vMoveBackDir); }

        m_vHitStartPosition = m_vCurPosition;
        m_faderHitMove.Start(0, fDistance, fTime, TelrariaMath.EaseType.easeOutCubic);
        m_vMoveValue = vMoveBackDir;
        m_vTargetPosition = m_vCurPosition + m_vMoveValue * fDistance;
    }

    public virtual void OnUpdate()
    {
        if (!m_bInit || m_OwnerUnit.IsPause())
        {
            return;
        }

        if (m_bMove || m_bHitMove)
        {
            if (m_nvAgent != null)
                m_nvAgent.enabled = false;

            MoveUpdate();
        }
        else
        {
            if (m_nvAgent != null)
                m_nvAgent.enabled = true;

            // While idle, the agent drives the transform, so the cached position is synced from it
            // before the ground snap.
            m_vCurPosition = m_Trans.position;
        }

        UpdateTransRotate();

        // Runs every frame, including idle frames, so the agent-driven position is also pressed
        // onto the ground layer.
        m_vCurPosition = ColTest(m_vPrePosition, m_vCurPosition);
        UpdateTransPosition();
    }

    protected void MoveUpdate()
    {
        Vector3 vLastMoveDir = m_vMoveDirection;
        Vector3 vNv_Target = m_vTargetPosition;

        UpdateMoveSpeed();

        if (m_bHitMove)
        {
            m_faderHitMove.Update(Time.deltaTime);
            // Position is start plus direction times the eased distance, so frame rate changes the
            // sampling but not the path.
            m_vCurPosition = m_vHitStartPosition + m_vMoveValue * m_faderHitMove.GetCurValue();

            // 충돌 체크
            NavMeshHit navMeshHit = new NavMeshHit();

            Vector3 vPrevCheckEndPosition = m_vPrePosition + m_vMoveValue * m_OwnerUnit.GetColRadius();

            // If the step crosses a NavMesh edge, the unit is placed at the hit point pushed out
            // along the edge normal by its collider radius, and the knockback ends at once.
            if (NavMesh.Raycast(m_vPrePosition, m_vCurPosition, out navMeshHit, -1))
            {
                m_vCurPosition = navMeshHit.position + navMeshHit.normal * m_OwnerUnit.GetColRadius();
                m_faderHitMove.ForceEnd();
            }

            m_bHitMove = m_faderHitMove.IsDoing();
        }
        else 
        {
            if(m_bnvMove)
            {
                if (m_unitTarget != null)
                {
                    // 경로 찾기
                    m_vTargetPosition = m_unitTarget.GetPosition();
                    // Aim at a point short of the target. For example, radii 0.5 and 0.4 give an
                    // offset of 1.0, so the unit stops 1.0 before the target's center, along the
                    // approach direction.
                    Vector3 vDir = TelrariaMath.NomalizeYZero(m_vTargetPosition - m_vCurPosition);

                    float fOffset = m_unitTarget.GetColRadius() + m_OwnerUnit.GetColRadius() + 0.1f;
                    m_vTargetPosition = m_vTargetPosition - vDir * fOffset;
                }

                // The path is recomputed every frame. corners[0] is the current position, so
                // corners[1] is the next waypoint to steer toward.
                NavMesh.CalculatePath(m_vCurPosition, m_vTargetPosition, -1, m_nvPath);
                if(m_nvPath.corners.Length > 1)
                {
                    Vector3 vCorner = m_nvPath.corners[1];
                    m_vMoveDirection = TelrariaMath.NomalizeYZero(vCorner - m_vCurPosition);
                    vNv_Target = vCorner;
                }
                else
                {
                    m_vMoveDirection = TelrariaMath.NomalizeYZero(m_vTargetPosition - m_vCurPosition);
                }
            }
            else
            {
                // 직선 이동
                if (m_unitTarget != null)
                {
                    m_vTargetPosition = m_unitTarget.GetPosition();
                }

                m_vMoveDirection = TelrariaMath.NomalizeYZero(m_vTargetPosition - m_vCurPosition);
                vNv_Target = m_vTargetPosition;

                // A zero direction means the unit is already on the target; the last heading is
                // kept so the rotation does not jump.
                if (m_vMoveDirection == Vector3.zero)
                {
                    m_vMoveDirection = vLastMoveDir;
                }
            }

            // A false result means the destination was reached this frame, and all move modes end.
            if (!CalMovePosition(vNv_Target, m_vPrePosition, m_fMoveSpeed, ref m_vCurPosition))
            {
                m_bMove = false;
                m_bHitMove = false;
                m_bnvMove = false;
            }
        }

    }

    /// <summary>
    /// Steps from vCurPos toward vTarget on the XZ plane by speed times frame time. For example, at
    /// speed 10 and 0.02 s the step is 0.2; if only 0.15 remains, the step is clamped to 0.15 and
    /// false is returned. In nav mode with more than two path corners, an overshoot is not clamped
    /// and true is returned, because the waypoint is not the final goal.
    /// </summary>
    private bool CalMovePosition(Vector3 vTarget, Vector3 vCurPos, float fSpeed, ref Vector3 vResultPos)
    {
        bool bResult = true;

        Vector3 vMoveDir = TelrariaMath.NomalizeYZero(vTarget - vCurPos);
        vTarget.y = vCurPos.y;
        float fDis = Vector3.Distance(vTarget, vCurPos);
        float fMoveDis = fSpeed * Time.deltaTime;

        if (fMoveDis >= fDis)
        {
            if (!m_bnvMove || m_nvPath.corners.Length <= 2)
            {
                fMoveDis = fDis;
                bResult = false;
            }
        }

        vResultPos = vCurPos + vMoveDir * fMoveDis;

        return bResult;
    }

    /// <summary>
    /// Casts a line from m_fColliderHeight above the current point to the same height below it. On
    /// a hit, the position snaps to the ground point; otherwise it stays where it is.
    /// </summary>
    virtual protected Vector3 ColTest(Vector3 vPre, Vector3 vCur)
    {
        Vector3 vStart = vPre + Vector3.up;
        Vector3 vEnd = vCur + Vector3.up;

        vStart = vCur + Vector3.up * m_fColliderHeight;
        vEnd = vCur - Vector3.up * m_fColliderHeight;

        RaycastHit rayHit;

        if (ColGroundTest(vStart, vEnd, out rayHit))
        {
            vCur = rayHit.point;             
        }

        return vCur;
    }

    public bool ColGroundTest(Vector3 vStart, Vector3 vEnd, out RaycastHit hitInfo)
    {
        // 레이
        return Physics.Linecast(vStart, vEnd, out hitInfo, m_nGroundColLayer);
    }

    void UpdateTransRotate()
    {
        if (m_vMoveDirection == Vector3.zero)
        {
            return;
        }

        Quaternion roatateValue = Quaternion.LookRotation(TelrariaMath.NomalizeYZero(m_vMoveDirection));
        // Eases toward the heading by a fraction per frame. For example, 0.02 s times a rotation
        // speed of 5 covers 10% of the remaining angle.
        m_Trans.rotation = Quaternion.Slerp(m_Trans.rotation, roatateValue, Time.deltaTime * m_fRotSpeed);
    }

    /// <summary>
    /// Keeps m_vPrePosition equal to the last written position for the next frame's raycasts and
    /// steps.
    /// </summary>
    void UpdateTransPosition()
    {
        m_Trans.position = m_vCurPosition;
        m_vPrePosition = m_vCurPosition; 
    }

    protected virtual void UpdateMoveSpeed()
    {
        m_fMoveSpeed = m_OwnerUnit.GetUnitInfo().GetMoveSpeed();
    }

    /// <summary>
    /// Stops every move mode and clears the target.
    /// </summary>
    public void ForceMoveStop()
    {
        m_bMove = false;
        m_bHitMove = false;
        m_unitTarget = null;
        if (m_bnvMove == true)
        {
            m_bnvMove = false;
        }

        m_vMoveValue = Vector3.zero;
    }

    public bool IsMoving()
    {
        return m_bMove;
    }

    public bool IsHitMove()
    {
        return m_bHitMove;
    }

    public float GetColRadius()
    {
        return m_fColliderRadius;
    }

    public float GetColHeight()
    {
        return m_fColliderHeight;
    }

    /// <summary>
    /// Prefers the capsule over the sphere. Radius is scaled by the x scale and height by the y
    /// scale. For the sphere, the height is the radius plus center.y times the y scale, and only
    /// the center term is scaled.
    /// </summary>
    public void ResetColScale()
    {
        if (m_Trans == null)
        {
            return;
        }       
   
        if (m_capsuleCol != null)
        {
            m_fOrgColliderRadius = m_capsuleCol.radius;
            m_fOrgColliderHeight = m_capsuleCol.height;
            m_fColliderRadius = m_capsuleCol.radius * m_Trans.localScale.x;
            m_fColliderHeight = m_capsuleCol.height * m_Trans.localScale.y;
        }
        else if (m_sphereCol != null)
        {
            m_fOrgColliderRadius = m_sphereCol.radius;
            m_fOrgColliderHeight = m_sphereCol.radius + m_sphereCol.center.y;
            m_fColliderRadius = m_sphereCol.radius * m_Trans.localScale.x;
            m_fColliderHeight = m_sphereCol.radius + m_sphereCol.center.y * m_Trans.localScale.y;
        }
    }

    public void SetForceMove(Vector3 vPos)
    {
        m_vCurPosition = vPos;   
        UpdateTransPosition();         
    }

    /// <summary>
    /// Sets the facing immediately, with no easing, and also sets the heading that later frames
    /// keep easing toward.
    /// </summary>
    public void SetForceRotate(Vector3 vDir)
    {
        m_vMoveDirection = vDir;
        m_Trans.rotation = Quaternion.LookRotation(TelrariaMath.NomalizeYZero(vDir));
    }


    public void EnabelNav(bool bEnable)
    {
        if (m_nvAgent != null)
        {
            m_nvAgent.enabled = bEnable;
        }
    }
}
