/*
 * Dashes the owner in a straight line once the animation signals the move start. It starts a hit
 * along the way until the rune-value distance is covered, then glides to a stop with an easing
 * fader. The direction is fixed at Start, toward the target or along the owner's facing. The
 * hit-unit list records which units were struck during one dash.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillDash : SkillAttack
{
	private bool			m_bDashStart;
	private float			m_fDashSpeed = 40.0f;

	float					m_fMoveDistance;

	List<Unit>				m_listHittedUnit = new List<Unit>();

	Fader					m_MoveFader = new Fader();
	Vector3					m_vMoveDir = Vector3.forward;

	
	public SkillDash( SkillManager owner, Hit hit ) : base( owner, hit )
	{
	}

	public override nonstopCommon.CommDefine.SKILL_DETAIL_TYPE GetSkillType()
	{
		return nonstopCommon.CommDefine.SKILL_DETAIL_TYPE.SDT_DASH;
	}

	public override void Start( Unit unitTarget, SkillInfo skillInfo )
	{
		base.Start( unitTarget, skillInfo );

		m_listHittedUnit.Clear();

		// Stops any leftover slowdown from a previous use, so OnUpdate does not resume gliding.
		m_MoveFader.ForceEnd();

		m_bDashStart = false;
		m_fMoveDistance = 0.0f;

		if( m_UnitTarget != null )
		{
			m_vMoveDir = ( m_UnitTarget.GetPosition() - m_OwnerUnit.GetPosition() ).normalized;
		}
		else
		{
			m_vMoveDir = m_OwnerUnit.GetDirection();
		}
	}

	public override bool OnUpdate()
	{
		// Nothing moves until OnAttack_MoveStart sets the flag, even while the base skill is
		// running.
		if( false == base.OnUpdate() || false == m_bDashStart )
			return false;

		Vector3 vCurSkillPos = m_OwnerUnit.GetPosition();
		Vector3 vCurSkillDir = m_vMoveDir;
		{
			m_MoveFader.Update( Time.deltaTime );

			if( false == m_bSkillEnd )
			{
				float fMoveDistance = m_fDashSpeed * Time.deltaTime;
				float fCurMoveDistance = m_fMoveDistance + fMoveDistance;
				if( fCurMoveDistance >= m_SkillInfo.GetRuneSkillValue() )
				{
					m_bSkillEnd = true;
					m_getAnimationManager.Play( "Skill02_End", true, false );

					// The last step is clipped to land exactly on the rune distance. For example,
					// with 9.5 already travelled, a range of 10 and a 0.8 step, only 0.5 more is
					// moved.
					fMoveDistance = m_SkillInfo.GetRuneSkillValue() - m_fMoveDistance;
					// After the dash ends, the speed eases from the dash speed down to zero over
					// half a second.
					m_MoveFader.Start( m_fDashSpeed, 0.0f, 0.5f, TelrariaMath.EaseType.easeOutQuart );
				}
				
				vCurSkillPos += vCurSkillDir * fMoveDistance;
				m_fMoveDistance += fMoveDistance;

				// A hit starts on every frame of the dash itself, not just once.
				m_Hit.StartHit( this, 0.0f );

				UpdateGroundPosDir( vCurSkillPos, m_vMoveDir, false );
			}
			else if( true == m_MoveFader.IsDoing() )
			{
				vCurSkillPos += vCurSkillDir * m_MoveFader.GetCurValue() * Time.deltaTime;

				UpdateGroundPosDir( vCurSkillPos, m_vMoveDir, false );
			}
		}
		
		return true;
	}

	public override void OnAttack_MoveStart()
	{
		m_bDashStart = true;

		OnAttack_RuneEffect();
		
		UnitySingleton<AudioManager>.Instance.SoundPlay( "FX_hero_skill02A" );
	}

	#region method

	// HittedUnit

	public bool CheckHittedUnits( Unit unitTarget )
	{
		int nHittedUnitCount = m_listHittedUnit.Count;
		for( int i = 0; i < nHittedUnitCount; ++i )
		{
			if( m_listHittedUnit[ i ] == unitTarget )
				return true;
		}

		return false;
	}

	public void AddHitedUnit( Unit hittedUnit )
	{
		m_listHittedUnit.Add( hittedUnit );
	}

	#endregion;
}
