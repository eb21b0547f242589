/*
 * Moves a unit to a point, or after a target unit, through the move manager while playing the run
 * animation. It returns the owner to waiting once the move manager stops moving. Each update sets
 * the run animation speed, scaled by the holy bullet move-speed key value when the unit has a holy
 * bullet item or buff.
 */
using UnityEngine;

public class StateMove : State
{
	private	MoveManager					m_getMoveManager;
	private	BuffManager					m_getBuffManager;


	public		Vector3					m_vMoveTargetPos;
	public		Unit					m_unitMoveTarget = null;

	public StateMove( StateManager owner, Unit ownerUnit ) : base( owner, ownerUnit )
	{
		m_getMoveManager = ownerUnit.GetMoveManager();
		m_getBuffManager = ownerUnit.GetBuffManager();
	}

	public override STATES_TYPE GetStateType()
	{
		return STATES_TYPE.UST_MOVE;
	}
	
	public void MoveStart( Vector3 vTargetPos, float fMoveSpeed )
	{
		m_vMoveTargetPos = vTargetPos;
		
		m_getMoveManager.Move( m_vMoveTargetPos, fMoveSpeed );

		m_getAnimationManager.PlayRun();

		OnStart();
	}

	public void MoveStart( Unit unitTarget )
	{
		float fAttackDistance = unitTarget.GetColRadius() + m_OwnerUnit.GetColRadius();
		// The 0.1 margin counts a unit at touching distance as already arrived, so it ends at once
		// instead of moving. For example, radii of 0.5 and 0.5 with centres 1.05 apart give 0.95,
		// which is within 1.0, so the move ends immediately.
		float fCurMoveDistance = Vector3.Distance( unitTarget.GetPosition(), m_OwnerUnit.GetPosition() ) - 0.1f;
		if( fCurMoveDistance <= fAttackDistance )
		{
			OnEnd(); 
			return;
		}
		
		m_unitMoveTarget = unitTarget;
		
		m_getMoveManager.Move( m_unitMoveTarget );

		m_getAnimationManager.PlayRun();

		OnStart();
	}

	public override void OnEnd()
	{
		base.OnEnd();

		m_unitMoveTarget = null;

		m_Owner.StateWait();
	}

	public override bool OnUpdate()
	{
		if( false == base.OnUpdate() )
			return false;

		float fMoveAniSpeed = m_OwnerUnit.GetUnitInfo().GetMoveAniSpeed();

		GameItemInfo holyBullet = m_OwnerUnit.GetGameItem( nonstopCommon.CommDefine.GAMEITEM_TYPE.GAT_HOLYBULLET );
		if( holyBullet != null
			|| ( null != m_getBuffManager && m_getBuffManager.IsBuffHollyBullet() ) )	
		{
			fMoveAniSpeed *= (float)NonStopDataManager.GetMethod().GetKeyValue( "IngameHolyBulletMoveSpeed" ).m_dValue;
		}

		m_OwnerUnit.SetSpeed( fMoveAniSpeed );
		
		if( false == m_getMoveManager.IsMoving() )
		{
			OnEnd();
		}

		return true;
	}

	#region method

	public Unit GetMoveTargetUnit()
	{
		return m_unitMoveTarget;
	}

	public override void OnPostEnd()
	{
		base.OnPostEnd();

		// Motion is stopped here as well, because OnEnd leaves the move manager running.
		m_getMoveManager.ForceMoveStop();

		m_unitMoveTarget = null;
	}
	#endregion
}
