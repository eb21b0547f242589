/*
 * The dead state, built on the hit state so a killing blow still runs the hit reaction.
 * OnStartDead records knockdown and hiding, starts the hit handling, chooses whether death plays
 * now, and reports the kill with its final damage to the attacker's buff manager. Updates count
 * down to hiding the unit. IsPlayingDeadAnimation lets callers wait for the death animation.
 */
using UnityEngine;

public class StateDead : StateHit
{
	private bool		m_bKnockDead = false;

	private bool		m_bUseHide = false;

	// Dead Hide
	private bool		m_bHideStart = false;
	private bool		m_bHideDone = false;
	private float		m_fHideWaitTime = 0.0f;

	public StateDead( StateManager owner, Unit ownerUnit ) : base( owner, ownerUnit )
	{
	}

	public override STATES_TYPE GetStateType()
	{
		return STATES_TYPE.UST_DEAD;
	}
	
	public void OnStartDead( HitInfo hitInfo, bool bKnock, bool bUseHide )
	{
		m_bKnockDead = bKnock;
		m_bUseHide = bUseHide;
		m_bHideStart = false;

		nonstopCommon.CommDefine.SKILL_ATTACK_DAMAGE_TYPE damageType = hitInfo.skill == null ? nonstopCommon.CommDefine.SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE : hitInfo.skill.GetSkillDamageType();

		OnHitStart( hitInfo, damageType );

		if( m_bUseHide )
		{
			// Hiding, when enabled, comes one second after death.
			m_fHideWaitTime = 1.0f;
		}

		// A knockback animation already playing suppresses the death animation rather than cutting
		// it off. When neither flag is set, StateHit's start has already called the overridden
		// PlayAni, which plays death.
		if( m_bKnockDead || m_bMoveBack )
		{
			if( m_nCurAniNameHash != 0
				&& damageType == nonstopCommon.CommDefine.SKILL_ATTACK_DAMAGE_TYPE.SADT_KNOCKBACK )
			{
				m_getAnimationManager.SetDoNotPlayDead( true );
			}
			else
			{
				PlayAni();
			}
		}
		
		m_getHitInfo.unitAttacker.GetBuffManager().OnEnemyDead( hitInfo.dFinalDamageValue );
	}

	protected override void PlayAni()
	{
		m_nCurAniNameHash = m_getAnimationManager.PlayDead();
	}

	public override void OnEnd()
	{
		base.OnEnd();

		m_Owner.StateWait();
	}

	public override bool OnUpdate()
	{
		if( false == base.OnUpdate() )
			return false;
		
		UpdateHide();

		return true;
	}

	public override void OnPostEnd()
	{
		base.OnPostEnd();
		m_bKnockDead = false;
		m_bUseHide = false;
		m_bHideDone = false;
		m_fHideWaitTime = 0.0f; 
	}

	#region method

	private void UpdateHide()
	{
		if( false == m_bUseHide )
			return;

		m_fHideWaitTime -= Time.deltaTime;
		
		if( m_fHideWaitTime <= 0 && false == m_bHideStart )
		{
			m_OwnerUnit.OnHide();

			m_bHideStart = true;
		}
	}

	public bool IsPlayingDeadAnimation()
	{
		// Knockdown deaths report no death animation, so callers do not wait on them.
		if( true == m_bKnockDead )
			return false;

		if( 0 == m_nCurAniNameHash )
			return false;
		
		if( false == CheckAniStart() )
			return true;
		
		return m_getAnimationManager.IsPlaying( m_nCurAniNameHash );
	}
	
	protected override bool CheckAniStart()
	{
		if( m_bAniStart )
			return true;
		
		if( m_getAnimationManager.IsStartedPlay( m_nCurAniNameHash ) )
		{
			m_bAniStart = true;
		}
		
		return m_bAniStart;
	}

	public bool IsHideDone()
	{
		return m_bHideDone;
	}

	#endregion 
}
