/*
 * Decides which hit reaction, if any, a struck unit shows. OnHitDefaultRule first lets the owner's
 * buff manager veto any hit motion. It then picks a rule by the attacking skill's damage type, and
 * each rule checks the owner's current state to choose between a reaction and SADT_NONE. Init must
 * run before OnHitDefaultRule, because the rules read the state manager that Init caches.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;

public class HitRule 
{
	private Unit			m_OwnerUnit;
	private	BuffManager		m_getBuffManager = null;
	private	StateManager	m_getStateManager = null;

	public HitRule()
	{
	}
	
	public void Init( Unit ownerUnit )
	{
		m_OwnerUnit = ownerUnit;
		m_getBuffManager = m_OwnerUnit.GetBuffManager();
		m_getStateManager = m_OwnerUnit.GetStateManager();
	}

	public SKILL_ATTACK_DAMAGE_TYPE OnHitDefaultRule( HitInfo hitInfo )
	{
		// A null buff manager skips this veto; otherwise a buff that forbids hit motion makes the
		// unit ignore the reaction entirely.
		if( null != m_getBuffManager && false == m_getBuffManager.IsUsableHitMotionBuff() )
		{
			return SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE;
		}

		SKILL_ATTACK_DAMAGE_TYPE damageType = SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE;
		
		if( SKILL_ATTACK_DAMAGE_TYPE.SADT_NORMAL == hitInfo.skill.GetSkillDamageType() )
		{
			damageType = NormalHitRule( hitInfo );
		}
		else if( SKILL_ATTACK_DAMAGE_TYPE.SADT_KNOCKBACK == hitInfo.skill.GetSkillDamageType() )
		{
			damageType = KnockHitRule( hitInfo );
		}

		return damageType;
	}


	/// <summary>
	/// Normal hits interrupt only a waiting or moving unit; in any other state, such as attacking
	/// or already hit, the result is SADT_NONE.
	/// </summary>
	private SKILL_ATTACK_DAMAGE_TYPE NormalHitRule( HitInfo hitInfo )
	{
		if( STATES_TYPE.UST_WAIT == m_getStateManager.GetCurStateType()
			|| STATES_TYPE.UST_MOVE == m_getStateManager.GetCurStateType() )
		{
			return SKILL_ATTACK_DAMAGE_TYPE.SADT_NORMAL;
		}

		return SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE;
	}

	/// <summary>
	/// Knockback also interrupts a unit that is already in the hit state. An attacking unit is
	/// knocked only while its current skill is a normal attack, so other skills keep running.
	/// </summary>
	private SKILL_ATTACK_DAMAGE_TYPE KnockHitRule( HitInfo hitInfo )
	{
		if( STATES_TYPE.UST_WAIT == m_getStateManager.GetCurStateType()
			|| STATES_TYPE.UST_MOVE == m_getStateManager.GetCurStateType()
			|| STATES_TYPE.UST_HIT == m_getStateManager.GetCurStateType() )
		{
			return SKILL_ATTACK_DAMAGE_TYPE.SADT_KNOCKBACK;
		}
		else if( STATES_TYPE.UST_ATTACK == m_getStateManager.GetCurStateType() )
		{
			SkillInfo skillInfo = m_OwnerUnit.GetSkillManager().GetCurSkillInfo();
			if( null != skillInfo && skillInfo.GetSkillType() == SKILL_TYPE.ST_NORMAL )
			{
				return SKILL_ATTACK_DAMAGE_TYPE.SADT_KNOCKBACK;
			}
		}

		return SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE;
	}
}
