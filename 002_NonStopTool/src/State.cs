/*
 * Base for unit states. OnStart and OnEnd toggle m_bUse, which gates OnUpdate. CheckAniStart
 * reports whether the state's animation, identified by its hash, has begun playing.
 */
using UnityEngine;

public abstract class State
{
	protected	StateManager		m_Owner;
	protected	Unit				m_OwnerUnit;
	protected	AnimationManager	m_getAnimationManager;
	
	protected	int					m_nCurAniNameHash;
	
	protected	bool				m_bAniStart = false;

	public		bool				m_bUse = false;
	
	public State( StateManager owner, Unit ownerUnit )
	{
		m_Owner = owner;
		m_OwnerUnit = ownerUnit;
		m_getAnimationManager = ownerUnit.GetAnimationManager();
	}

	public virtual void OnStart()
	{
		m_bUse = true;
		m_bAniStart = false;

		m_fExceptionTime = 0.0f;
	}

	public virtual void OnEnd()
	{
		m_bUse = false;
		m_bAniStart = false;
	}

	public virtual bool OnUpdate()
	{
		if( false == m_bUse )
			return false;

		return true;
	}

	public virtual void OnPostEnd()
	{
		m_bUse = false;
	}
	
	protected virtual bool CheckAniStart()
	{
		if( 0 == m_nCurAniNameHash )
		{
			OnEnd();
		}

		if( false == m_bAniStart )
		{
			if( m_getAnimationManager.IsPlaying( m_nCurAniNameHash ) )
			{
				m_bAniStart = true;
			}
		}

		// If the animation never starts, the state proceeds as though it had after one second of
		// accumulated frame time, so it is not left waiting.
		if( false == m_bAniStart )
		{
			m_fExceptionTime += Time.deltaTime;

			if( m_fExceptionTime >= 1.0f )
			{
				m_bAniStart = true;
				m_fExceptionTime = 0.0f;
			}
		}

		return m_bAniStart;
	}

	public abstract STATES_TYPE GetStateType();

	float	m_fExceptionTime;
}
