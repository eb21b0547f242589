/*
 * Shared base for damage reactions. SetHitInfo stores the hit and clears the push flag. OnHit
 * spawns the impact and blood effects, and SetMoveBack pushes the unit away from the attacker once
 * a subclass has set the flag. While that push is still moving, OnUpdate returns false.
 */
using UnityEngine;

public class StateDmg : State
{
	protected MoveManager				m_getMoveManager;
	protected EffectManager				m_getEffectManager;
	protected BuffManager				m_getBuffManager;
	
	protected	HitInfo					m_getHitInfo;
	protected	bool					m_bMoveBack = false;

	public StateDmg( StateManager owner, Unit ownerUnit ) : base( owner, ownerUnit )
	{
		m_getMoveManager = ownerUnit.GetMoveManager();
		m_getEffectManager = ownerUnit.GetEffectManager();
		m_getBuffManager = ownerUnit.GetBuffManager();
	}

	public override STATES_TYPE GetStateType()
	{
		return STATES_TYPE.UST_HIT;
	}

	public void SetHitInfo( HitInfo hitInfo )
	{
		m_bMoveBack = false;

		m_getHitInfo = hitInfo;
	}

	public override void OnStart()
	{
		base.OnStart();
	}
	
	public override bool OnUpdate()
	{
		if( false == base.OnUpdate() )
			return false;
		
		if( true == m_bMoveBack && m_getMoveManager.IsHitMove() )
		{
			return false;
		}

		return true;
	}
	
	public override void OnEnd()
	{
		base.OnEnd();

		m_getHitInfo.unitAttacker = null;
	}

	#region method

	protected void OnHit()
	{
		// No effects are spawned for a hit without a skill or with no damage type.
		if( null == m_getHitInfo.skill || nonstopCommon.CommDefine.SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE == m_getHitInfo.skill.GetSkillDamageType() )
			return;
		
		Vector3 vEffectDir = Vector3.forward;
		Vector3 vEffectPos = Vector3.zero;
		if( null != m_getHitInfo.unitAttacker )
		{
			// The impact sits at 70% of the attacker's collision height, capped at the victim's
			// height, on the victim's side facing the attacker. For example, an attacker height of
			// 2 and a victim height of 1.2 give 1.2.
			float fHalfColHeight = m_getHitInfo.unitAttacker.GetColHeight() * 0.7f;
			if( fHalfColHeight > m_OwnerUnit.GetColHeight() )
			{
				fHalfColHeight = m_OwnerUnit.GetColHeight();
			}
			vEffectDir = TelrariaMath.NomalizeYZero( m_getHitInfo.unitAttacker.GetPosition() - m_OwnerUnit.GetPosition() );
			vEffectPos = m_OwnerUnit.GetPosition() + vEffectDir * m_OwnerUnit.GetColRadius() + Vector3.up * fHalfColHeight;
			// Units at the same horizontal spot give a zero direction, so forward is used for the
			// effect's rotation.
			if( vEffectDir == Vector3.zero )
			{
				vEffectDir = Vector3.forward;
			}
		}

		string strEffectName = "FX_Shot_Nomal";
		if( m_getHitInfo.bCritical )
		{
			strEffectName = "FX_Shot_Critical";
		}

		// The holy bullet effect takes precedence over the critical effect.
		if( m_getHitInfo.bUseHolyBullet )
		{
			strEffectName = "hero_sword_backblast_Hit";
		}

		EffectManager.AddEffectInPool( strEffectName, vEffectPos, vEffectDir );

		if( 0 < m_getHitInfo.dFinalDamageValue )
		{
			EffectManager.AddEffectInPool( "FX_Blood", m_OwnerUnit.GetPosition(), vEffectDir );
		}
	}

	protected void SetMoveBack( bool bRotate )
	{
		if( false == m_bMoveBack ) 
			return;
		Vector3 vDir = ( m_OwnerUnit.GetPosition() - m_getHitInfo.unitAttacker.GetPosition() ).normalized;
		// Pushes along the attacker-to-victim line by the skill's knockback distance, with 0.5 as
		// the move's last argument.
		m_getMoveManager.HitMove( vDir, m_getHitInfo.skill.GetKnockBackDistance(), bRotate, 0.5f );
	}

	public Unit GetAttacker()
	{
		return m_getHitInfo.unitAttacker;
	}

	#endregion
}
