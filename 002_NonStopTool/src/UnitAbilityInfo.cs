/*
 * Holds combined unit stats. AddUnitAbilityInfo sums flat values from another set, and
 * AddAbilityInfo scales the totals by percentage bonuses, so the order of calls changes the
 * result.
 */
using UnityEngine;

public class UnitAbilityInfo 
{
	public double m_dMaxHp;
	public double m_dAttackValue;
	public double m_dDefenceValue;
	public double m_dSkillAttackValue;
	public float m_fCriticalDamageRateValue;
	public float m_fCriticalUsableRateValue;
	public float m_fMoveSpeed;
	/// <summary>
	/// The animation speed fields start at 1 because they combine by multiplication.
	/// </summary>
	public float m_fMoveAniSpeed = 1.0f;
	public float m_fAttackAniSpeed = 1.0f;	
	
	public void Init ()
	{
		m_dMaxHp				= 0;
		m_dAttackValue			= 0;
		m_dDefenceValue			= 0;
		m_dSkillAttackValue		= 0.0f;
		m_fCriticalDamageRateValue	= 0;
		m_fCriticalUsableRateValue	= 0;
		m_fMoveSpeed			= 0;
		m_fMoveAniSpeed			= 1.0f;
		m_fAttackAniSpeed		= 1.0f;
	}

	public void AddUnitAbilityInfo (UnitAbilityInfo info)
	{
		m_dAttackValue	+= info.m_dAttackValue;
		m_dDefenceValue += info.m_dDefenceValue;
		m_dMaxHp		+= info.m_dMaxHp;
		m_dSkillAttackValue += info.m_dSkillAttackValue;

		m_fCriticalDamageRateValue  	+= info.m_fCriticalDamageRateValue;
		m_fCriticalUsableRateValue		+= info.m_fCriticalUsableRateValue;

		m_fMoveSpeed	+= info.m_fMoveSpeed;
		m_fMoveAniSpeed	*= info.m_fMoveAniSpeed;
		m_fAttackAniSpeed *= info.m_fAttackAniSpeed;
	}
	
	public void AddAbilityInfo (AbilityInfo info)
	{
		// Bonuses are fractions added to 1: attack 100 with m_fAttackUp 0.2 becomes 120, and flat
		// stats added after this call are not scaled.
		m_dAttackValue	*= (1.0f + info.m_fAttackUp);
		m_dDefenceValue *= (1.0f + info.m_fDefenceUp);
		m_dMaxHp		*= (1.0f + info.m_fHpUp);
		m_dSkillAttackValue *= (1.0f + info.m_fSkillAttackUp);

		// Critical rates take the bonus additively rather than as a multiplier.
		m_fCriticalDamageRateValue  	+= info.m_fCriticalDamageRateUp;
		m_fCriticalUsableRateValue  	+= info.m_fCriticalUsableRateUp;

		m_fMoveSpeed	*= (1.0f + info.m_fMoveSpeedUp);
		m_fMoveAniSpeed	*= (1.0f + info.m_fMoveSpeedUp);
		m_fAttackAniSpeed *= (1.0f + info.m_fAttackSpeedUp);
	}
}
