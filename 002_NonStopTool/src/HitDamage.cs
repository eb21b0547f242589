/*
 * Computes the damage of one hit. Attack, or skill attack for active skills, minus defence is
 * split across the hit count. It is then scaled by a random spread, a critical bonus, a distance
 * reduction, a boss bonus and the hit's damage rate, and finally floored at 1.
 */
using nonstopCommon;
using UnityEngine;

//연산 처리여서 static
public static class HitDamage
{
	public static double CalHitDamage( HitInfo hitInfo, Unit hitOwner )
	{
		double dAttackValue = hitInfo.unitAttacker.GetUnitInfo().GetAttackValue();
		if(hitInfo.skill.GetSkillType() == CommDefine.SKILL_TYPE.ST_ACTIVE)
		{
			dAttackValue = hitInfo.unitAttacker.GetUnitInfo().GetSkillAttackValue();
		}


		//방어력에 대한 값만 적용
		double dDamageValue = ( dAttackValue - hitOwner.GetUnitInfo( ).GetDefenceValue() ) / hitInfo.nHitCount;


		//min max값 만큼
		float randomValue = Random.Range( 0.0f, (float)NonStopDataManager.GetMethod().GetKeyValue("DamageMinMaxRateValue").m_dValue );
		// The spread can only raise damage: with a key value of 0.2 the factor falls between 1.0
		// and 1.2.
		dDamageValue *= 1.0f + randomValue;
		
		//Critical
		dDamageValue *= hitInfo.bCritical == true ? 1.0f + (float)NonStopDataManager.GetMethod().GetKeyValue("CriticalDamageRateValue").m_dValue + hitInfo.unitAttacker.GetUnitInfo( ).GetCiriticlaDamageRateValue( ) : 1.0f;

		// When defence exceeds attack, the value is clamped to 0 here. The later multipliers keep
		// it at 0, so such a hit ends at the floor of 1.
		if( dDamageValue < 0 )
			dDamageValue = 0;
		
		//거리 데미지 감소
		float nDamageDown = hitOwner.GetUnitInfo().GetShortDistanceDamageDownValue();
		if(hitInfo.skill.GetSkillAttackDistanceType() == CommDefine.ATTCK_DISTANCE_TYPE.ADT_LONG)
		{
			nDamageDown = hitOwner.GetUnitInfo().GetLongDistanceDamageDownValue();
		}


		// The short-distance reduction is the default. The long-distance value replaces it only
		// for skills of the long attack distance type.
		dDamageValue *= 1.0f - nDamageDown;
		
		//보스 추가 데미지
		if( hitOwner.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_BOSS )
		{
			dDamageValue *= 1.0f + hitInfo.unitAttacker.GetUnitInfo().GetAbilityBossDamageUpValue();
		}

		//홀리 불릿 추가 데미지
		if( hitInfo.bUseHolyBullet == true )
		{
			dDamageValue *= hitInfo.dDamageRate + hitInfo.unitAttacker.GetUnitInfo().GetAbilityHolyBulletDamageUpValue();
		}
		else
		{
			dDamageValue *= hitInfo.dDamageRate;
		}


		if( dDamageValue < 1 )
			dDamageValue = 1;
		
		return dDamageValue;
	}
}
