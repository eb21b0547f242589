/*
 * Chains slashes across enemies. When the animation signals the move start, it collects near
 * enemies from the owner's AI list through FindUnitFuntion with no distance limit. It then slides
 * to each target in turn over a tenth of a second and starts a hit on arrival. The chain ends,
 * playing the end animation, when the list runs out or the rune-value cap is reached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkillSlash : SkillAttack
{
	private AI				m_getAI;

	private int				m_nHittedCount;
	private int				m_nHittableCount;

	private bool			m_bSlashStart;

	private List<Unit>		m_listTargetUnit = new List<Unit>();


	private Fader			m_MoveFader = new Fader();


	public SkillSlash( SkillManager owner, Hit hit ) : base( owner, hit )
	{
		m_getAI = m_OwnerUnit.GetAI();
	}
	
	public override nonstopCommon.CommDefine.SKILL_DETAIL_TYPE GetSkillType()
	{
		return nonstopCommon.CommDefine.SKILL_DETAIL_TYPE.SDT_SLASH;
	}

	public override void Start( Unit unitTarget, SkillInfo skillInfo )
	{
		base.Start( unitTarget, skillInfo );

		m_nHittedCount = 0;
		// The rune value caps the number of slashes; a shorter enemy list can end the chain
		// sooner.
		m_nHittableCount = skillInfo.GetRuneSkillValue();
		m_bSlashStart = false;
		m_listTargetUnit.Clear();

		m_MoveFader.ForceEnd();
	}

	public override bool OnUpdate()
	{
		if( false == base.OnUpdate() )
			return false;

		if( false == m_bSlashStart )
			return false;

		if( true == m_bSkillEnd )
			return false;

		// Direction and distance are recomputed each frame from the target's current position, so
		// the slide follows a moving target and stops at its collision radius.
		Vector3 vCurSkillDir = ( m_UnitTarget.GetPosition() - m_vUseSkillPosition ).normalized;

		m_MoveFader.Update( Time.deltaTime );

		float fTargetPosDis = Vector3.Distance( m_vUseSkillPosition, m_UnitTarget.GetPosition() - vCurSkillDir * m_UnitTarget.GetColRadius() );
		float fMoveDistance = fTargetPosDis * m_MoveFader.GetCurValue();
		Vector3 vFinalPos = m_vUseSkillPosition + vCurSkillDir * fMoveDistance;

		m_OwnerUnit.SetPosition( vFinalPos );
		m_OwnerUnit.SetDirection( vCurSkillDir );
		
		if( false == m_MoveFader.IsDoing() )
		{
			m_Hit.StartHit( this, 0.0f );
			++m_nHittedCount;

			UpdateNextTarget();
		}

		return true;
	}

	private bool UpdateNextTarget()
	{
		// m_nHittedCount also indexes the next target, so the chain stops at the list size or the
		// cap, whichever is smaller. For example, 5 enemies and a cap of 3 give three slashes.
		if( 0 == m_listTargetUnit.Count || m_listTargetUnit.Count <= m_nHittedCount
			|| m_nHittedCount >= m_nHittableCount )
		{
			m_bSkillEnd = true;
			m_getAnimationManager.Play( "Skill02_End", true, false );
			return false;
		}

		m_UnitTarget = m_listTargetUnit[ m_nHittedCount ];
		
		m_vUseSkillPosition = m_OwnerUnit.GetPosition();
		
		m_MoveFader.Start( 0.0f, 1.0f, 0.1f, TelrariaMath.EaseType.linear );

		OnAttack_RuneEffect();
		
		UnitySingleton<AudioManager>.Instance.SoundPlay( "FX_hero_skill02" );

		return true;
	}

	public override float GetDamageRate( int nIndex = 0 )
	{
		// The rate is picked by the slash count so far; nIndex is ignored.
		return m_SkillInfo.GetSkillDamageRate( m_nHittedCount );
	}

	#region method

	public override void OnAttack_MoveStart()
	{
		m_bSlashStart = true;

		m_listTargetUnit = FindUnitFuntion.GetFindNearUnits( m_getAI.GetEnemyList(), m_OwnerUnit, float.MaxValue );
		if( 0 < m_listTargetUnit.Count )
		{
			UpdateNextTarget();
			OnAttack_RuneEffect();
		}
		else
		{
			m_bSkillEnd = true;
			m_getAnimationManager.Play( "Skill02_End", true, false );
		}
	}

	#endregion;
}
