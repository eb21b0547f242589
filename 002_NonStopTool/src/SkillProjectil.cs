/*
 * Fires a projectile through the projectile manager on each animation hit event and counts the
 * hits. Once the hit count is reached, it moves on to the next combo skill, or resets the combo if
 * the target is missing or dead.
 */
using UnityEngine;

public class SkillProjectil : SkillAttack
{
	protected ProjectilManager m_getProjectilManager;

	public SkillProjectil( SkillManager owner, ProjectilManager projectilMgr, Hit hit ) : base( owner, hit )
	{
		m_getProjectilManager = projectilMgr;
	}

	public override nonstopCommon.CommDefine.SKILL_DETAIL_TYPE GetSkillType()
	{
		return nonstopCommon.CommDefine.SKILL_DETAIL_TYPE.SDT_PROJECTILE;
	}

	public override void OnAttack_Hit( AniEvent_AttackHit eventInfo )
	{
		m_getProjectilManager.AddProjectile( this, m_UnitTarget, eventInfo, m_nHitCount );
		m_vUseSkillPosition = m_OwnerUnit.GetPosition();

		++m_nCurHitCount;
		if( m_nCurHitCount >= m_nHitCount && null != m_SkillInfo.GetNextComboSkillInfo() )
		{
			if( null == m_UnitTarget || ( null != m_UnitTarget && m_UnitTarget.IsDead() ) )
			{
				InitCombo();
			}
			else
			{
				++m_nComboCount;
				StartCombo( m_SkillInfo.GetNextComboSkillInfo() );
			}
		}
		else if( null == m_SkillInfo.GetNextComboSkillInfo() )
		{
			InitCombo();
		}
	}
}
