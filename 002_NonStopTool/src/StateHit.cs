/*
 * The hit reaction. OnHitStart stores the hit and stops movement, then chooses a knock, idle or
 * hit animation. It pushes the unit when a knockback applies and spawns the impact effects.
 * Updates wait for the animation to start, then return to waiting once idle plays again.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;

public class StateHit : StateDmg 
{
	public StateHit( StateManager owner, Unit ownerUnit ) : base( owner, ownerUnit )
	{
	}
	
	public override STATES_TYPE GetStateType()
	{
		return STATES_TYPE.UST_HIT;
	}

	public void OnHitStart( HitInfo hitInfo, SKILL_ATTACK_DAMAGE_TYPE damageType )
	{
		SetHitInfo( hitInfo );
		
		OnStart( damageType );
	}
	
	private void OnStart( SKILL_ATTACK_DAMAGE_TYPE damageType )
	{
		base.OnStart();

		m_nCurAniNameHash = 0; 
		m_bAniStart = false; 
		
		m_getMoveManager.ForceMoveStop();
		
		if( m_getHitInfo.skill.GetKnockBackDistance() > 0 )
		{
			m_bMoveBack = true;
			
			if( damageType == SKILL_ATTACK_DAMAGE_TYPE.SADT_KNOCKBACK )
			{
				// Resistance lowers the chance of being knocked. For example, 0.3 resistance gives
				// a 0.7 chance; a resistance of 1 or more disables the push entirely.
				float fKnockBackResist = 1.0f - m_OwnerUnit.GetUnitInfo().GetAbilityKnockBackResistValue();
				m_bMoveBack = fKnockBackResist > 0.0f;
				if( fKnockBackResist > 0.0f )
				{
					float fCheckPer = UnityEngine.Random.Range( 0.0f, 1.0f );
					if( fKnockBackResist > fCheckPer )
					{
						m_nCurAniNameHash = m_getAnimationManager.PlayKnock();
					}
					else
					{
						m_bMoveBack = false;
					}
				}
			}
			else
			{
				m_getAnimationManager.PlayIdle();	// 잠시 Ani를 꼬이므로
			}

			SetMoveBack( true );
		}
		
		// A hit with no push and no knock animation plays the regular hit animation through the
		// virtual PlayAni.
		if( false == m_bMoveBack && 0 == m_nCurAniNameHash )
		{
			PlayAni();
		}
		
		OnHit();
	}

	protected virtual void PlayAni()
	{
		m_nCurAniNameHash = m_getAnimationManager.PlayHit();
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
		
		if( false == CheckAniStart() )
			return false;

		if( m_getAnimationManager.IsIdlePlaying() )
		{
			OnEnd();
		}

		return true;
	}

	#region method

	protected override bool CheckAniStart()
	{
		if( 0 == m_nCurAniNameHash )
		{
			m_getAnimationManager.PlayForceIdle();
		}

		return base.CheckAniStart();
	}

	#endregion 
}
