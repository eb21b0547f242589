//이동 
using UnityEngine;
using UnityEngine.AI;
using nonstopCommon;

public class GameMoveManager : MoveManager
{
	/// <summary>
	/// Speed requested by the last Move call; 0 means the speed computed by the base class is used.
	/// </summary>
	private float m_fApplyMoveSpeed;

	public GameMoveManager()
	{
		
	}

	override public void InitMove(Vector3 vPos, Vector3 vDir)
	{
		base.InitMove(vPos, vDir);

		m_fApplyMoveSpeed = 0f;
	}

	override public void SetNavMesh()
	{
        // An agent already on the object is reused as is. A newly added one is destroyed again
        // when its path status is invalid, leaving m_nvAgent null so Move skips path calculation.
        m_nvAgent = m_OwnerUnit.gameObject.GetComponent<NavMeshAgent>();
        if (m_nvAgent != null)
        {
            return;
        }
       
        m_nvAgent = m_OwnerUnit.gameObject.AddComponent<NavMeshAgent>();
        if ( m_nvAgent.pathStatus == NavMeshPathStatus.PathInvalid )
        {
            UnityEngine.Object.Destroy(m_nvAgent);
            m_nvAgent = null;
        }
        else
        {
            m_nvAgent.acceleration = 100f; // 이거 안하면 이동하면서 가끔 끊기는 현상 생김.
            m_nvAgent.radius = m_fOrgColliderRadius;
            m_nvAgent.height = m_fOrgColliderHeight;
        }
	}

	override public void Move(Vector3 vTarget, float fSpeed = 0f)
	{
        if (m_nvAgent != null)
        {
            // Area mask -1 allows every NavMesh area; the resulting path is written into m_nvPath.
            NavMesh.CalculatePath(m_vCurPosition, vTarget, -1, m_nvPath);
            m_bnvMove = true;
        }
        
        m_vTargetPosition = vTarget;
        // Clearing the unit target makes the move head to the fixed point instead.
        m_unitTarget = null;
        m_bMove = true;
        m_fApplyMoveSpeed = fSpeed;

        UpdateMoveSpeed();
	}

    override public void Move(Unit unitTarget)
    {
        if (unitTarget == null)
            return;

        if (m_nvAgent != null)
        {
            NavMesh.CalculatePath(m_vCurPosition, unitTarget.GetPosition(), -1, m_nvPath);
            m_bnvMove = true;
        }
        
        m_unitTarget = unitTarget;
        m_bMove = true;
        // Following a unit always uses the default speed.
        m_fApplyMoveSpeed = 0f;

        UpdateMoveSpeed();
    }

    override public void Rotation(Unit unitTarget)
    {
        if (unitTarget == null)
            return;

        Vector3 vOldDirection = m_vMoveDirection;
        m_vMoveDirection = TelrariaMath.NomalizeYZero(unitTarget.GetPosition() - m_vCurPosition);
        // A zero result keeps the previous facing instead of leaving the unit with no direction.
        if (m_vMoveDirection == Vector3.zero )
            m_vMoveDirection = vOldDirection;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void UpdateMoveSpeed()
    {
        base.UpdateMoveSpeed();

        // Example: a base speed of 5 with a requested 3 gives 3; with the holy bullet item or buff
        // and a table multiplier of 1.5, the result becomes 4.5.
        if (m_fApplyMoveSpeed > 0f)
        {
            m_fMoveSpeed = m_fApplyMoveSpeed;
        }

        GameItemInfo gameItemInfo = m_OwnerUnit.GetGameItem(CommDefine.GAMEITEM_TYPE.GAT_HOLYBULLET) ; 
        if ( gameItemInfo != null || (m_OwnerUnit.GetBuffManager() != null && m_OwnerUnit.GetBuffManager().IsBuffHollyBullet()) )
        {
            m_fMoveSpeed *= (float)NonStopDataManager.GetMethod().GetKeyValue("IngameHolyBulletMoveSpeed").m_dValue;
        }
    }
}
