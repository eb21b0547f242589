/*
 * An area attack that shows a range marker at the target while the skill runs and hides it at End.
 * The marker is scaled by the wide-attack range. Each animation hit event spawns the event's
 * effect at the target and starts a hit after a 0.1 delay.
 */
using UnityEngine;

public class SkillWideAttack : SkillAttack
{
	protected Transform				m_transWideTargetEffect;

	public SkillWideAttack( SkillManager owner, Hit hit ) : base( owner, hit )
	{
	}

	public override nonstopCommon.CommDefine.SKILL_DETAIL_TYPE GetSkillType()
	{
		return nonstopCommon.CommDefine.SKILL_DETAIL_TYPE.SDT_WIDE_ATTACK;
	}

	public override void Start( Unit unitTarget, SkillInfo skillInfo )
	{
		base.Start( unitTarget, skillInfo );

		// The marker is instantiated once from the prefab and reused on later uses of this skill
		// object.
		if( null == m_transWideTargetEffect )
		{
			GameObject poolObject = UnitySingleton<ResourceManager>.Instance.GetOtherPrefab( "FX_magic_line" );
			if( null != poolObject )
			{
				m_transWideTargetEffect = GameObject.Instantiate( poolObject.transform );
				m_transWideTargetEffect.position = Vector3.zero;
				m_transWideTargetEffect.rotation = Quaternion.identity;
				m_transWideTargetEffect.localScale = Vector3.one;
			}
		}

		if( null != m_transWideTargetEffect )
		{
			m_transWideTargetEffect.position = m_UnitTarget.GetPosition();

			m_transWideTargetEffect.transform.localScale = new Vector3( skillInfo.GetWideAttackRange(), skillInfo.GetWideAttackRange(), skillInfo.GetWideAttackRange() );; 

			RUITools.SetActive( m_transWideTargetEffect, true );
		}
	}

	public override void End()
	{
		base.End();

		RUITools.SetActive( m_transWideTargetEffect, false );
	}

	public override void OnAttack_Hit( AniEvent_AttackHit eventInfo )
	{
		EffectManager.AddEffectInPool( eventInfo.m_strEffectName, m_UnitTarget.GetPosition(), m_OwnerUnit.GetRotation() );
		
		m_Hit.StartHit( this, 0.1f );
		
		// Records where the owner stood at this hit.
		m_vUseSkillPosition = m_OwnerUnit.GetPosition();
	}
}
