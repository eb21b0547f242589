/*
 * Leaps the owner from where the skill was used toward the target, stopping just short of contact.
 * The ground position is interpolated linearly over half a second, and the skill ends when the
 * fader finishes.
 */
using UnityEngine;

public class SkillJumpAttack : SkillAttack
{
	Vector3				m_vMoveDir;
	float				m_fMoveDistance;

	Fader				m_MoveFader = new Fader();


	public SkillJumpAttack( SkillManager owner, Hit hit ) : base( owner, hit )
	{
	}

	public override nonstopCommon.CommDefine.SKILL_DETAIL_TYPE GetSkillType()
	{
		return nonstopCommon.CommDefine.SKILL_DETAIL_TYPE.SDT_JUMP_ATTACK;
	}

	public override void Start( Unit unitTarget, SkillInfo skillInfo )
	{
		base.Start( unitTarget, skillInfo );

		m_MoveFader.ForceEnd();

		if( m_UnitTarget != null )
		{
			m_vMoveDir = ( m_UnitTarget.GetPosition() - m_vUseSkillPosition ).normalized;

			Vector3 vTargetPos = m_UnitTarget.GetPosition();
			{
				// Backs the landing point off by both collision radii so the units touch rather
				// than overlap; the leap is then capped at the attack range.
				vTargetPos -= m_vMoveDir * ( m_UnitTarget.GetColRadius() + m_OwnerUnit.GetColRadius() );
			}
			m_fMoveDistance = Vector3.Distance( m_vUseSkillPosition, vTargetPos );
			if( m_fMoveDistance > skillInfo.GetAttackRange() )
			{
				m_fMoveDistance = skillInfo.GetAttackRange();
			}
		}
		else
		{
			m_vMoveDir = m_OwnerUnit.GetDirection();
			// Without a target, the unit jumps the full attack range along its current facing.
			m_fMoveDistance = skillInfo.GetAttackRange();
		}
		m_OwnerUnit.SetDirection( m_vMoveDir );

		m_MoveFader.Start( 0.0f, 1.0f, 0.5f, TelrariaMath.EaseType.linear );
	}
	
	public override bool OnUpdate()
	{
		if( false == base.OnUpdate() )
			return false;
		
		if( true == m_bSkillEnd )
			return false;
		
		m_MoveFader.Update( Time.deltaTime );

		// The fader runs from 0 to 1, so each frame's position is the start plus that fraction of
		// the distance.
		float fMoveValue = m_fMoveDistance * m_MoveFader.GetCurValue();
		Vector3 vFinalPos = m_vUseSkillPosition + m_vMoveDir * fMoveValue;
		
		UpdateGroundPosDir( vFinalPos, m_vMoveDir, false );

		if( false == m_MoveFader.IsDoing() )
		{
			m_bSkillEnd = true;
		}

		return true;
	}

	public override float GetDamageRate( int nIndex )
	{
		return m_SkillInfo.GetSkillDamageRate( nIndex );
	}
}
