/*
 * A despawn state built on the attack state: starting it runs the attack start, and OnEnd only
 * marks the despawn done, with no return to waiting.
 */
using UnityEngine;

public class StateDespawn : StateAttack 
{
	bool			m_bDespawnDone;
	
	public StateDespawn( StateManager owner, Unit ownerUnit ) : base( owner, ownerUnit )
	{
	}
	
	public override STATES_TYPE GetStateType()
	{
		return STATES_TYPE.UST_DESPAWN;
	}

	#region method

	public override void OnStart()
	{
		base.OnStart();
		
		m_bDespawnDone = false;
	}

	public override void OnEnd()
	{
		m_bDespawnDone = true;
	}

	public bool IsDespawnDone()
	{
		return m_bDespawnDone;
	}

	#endregion
}
