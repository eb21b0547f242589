using nonstopCommon;
using System;
using UnityEngine;

/// <summary>
/// Builds the main-stat rows first, then the secondary-stat rows, with one shared running index.
/// </summary>
public class UIDetailAbilityInfoList : UIListBase
{
	/// <summary>
	/// Rows appear in this array's order.
	/// </summary>
	private CommDefine.MainAbilityType[] m_arrayShowMainAbilityOrder = new CommDefine.MainAbilityType[] {	CommDefine.MainAbilityType.MAT_Attack,				// 공격
																											CommDefine.MainAbilityType.MAT_Defence,				// 방어
																											CommDefine.MainAbilityType.MAT_SkillAttack,			// 스킬 공격
																											CommDefine.MainAbilityType.MAT_HP,					// HP
																										};

	/// <summary>
	/// Rows appear in this array's order, so pairs of stats sit together.
	/// </summary>
	private CommDefine.AbilityType[] m_arrayShowAbilityOrder = new CommDefine.AbilityType[] {	CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP,		//	크리티컬 데미지
																								CommDefine.AbilityType.AT_RECOVERY_PER_SECOND,		//	초당 회복
																								CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP,		//	크리티컬 발동
																								CommDefine.AbilityType.AT_HIT_GET_HP,					//	타격치 회복
																								CommDefine.AbilityType.AT_MOVE_SPEED_UP,				//	이동 속도
																								CommDefine.AbilityType.AT_DEAD_GET_HP,				//	처치치 회복
																								CommDefine.AbilityType.AT_ATTACK_SPEED_UP,				//	공격 속도
																								CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN,				//	원거리 데미지 감소
																								CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN,		//	스킬 쿨타임 감소
																								CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN,			//	근거리 데미지 감소
																								CommDefine.AbilityType.AT_BOSS_DAMAGE_UP,				//	보스 대상 데미지 증대
																								CommDefine.AbilityType.AT_BLEEDING_RESIST,					//	출혈 상태 이상내성
																								CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP,			//	신성한 탄환 데미지 증대
																								CommDefine.AbilityType.AT_FREEZING_RESIST,					//	빙결 상태 이상내성
																								CommDefine.AbilityType.AT_GOLD_GAIN_UP,				//	골드 획득량 증대
																								CommDefine.AbilityType.AT_STUN_RESIST,						//	경직 상태 이상내성
																								CommDefine.AbilityType.AT_TOKEN_GAIN_UP,				//	토큰 획득량 증대
																								CommDefine.AbilityType.AT_KNOCK_BACK_RESIST,				//	넉백 상태 이상내성
																							 };

	/// <summary>
	/// 능력치 정보를 셋팅해줍니다.
	/// </summary>
	/// <param name="unitInfo">능력치 정보</param>
	public void SetInfo(PlayerUnitInfo unitInfo)
	{
		float fPosGab_X = 0f;
		float fPosGab_Y = 0f;
		int nIndex = 0;
		
		for(int i = 0; i < m_arrayShowMainAbilityOrder.Length; i++)
		{
			UIDetailAbilityInfoItem item = (UIDetailAbilityInfoItem)GetItem(nIndex);

			if (item == null)
			{
				item = (UIDetailAbilityInfoItem)CreateItem(m_arrayShowMainAbilityOrder[i].ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y);
			}
			else
			{
				// Reused rows are shown again but not repositioned, so they keep the place they
				// had when first made.
				RUITools.SetActive(item, true);
				nIndex++;
			}

			item.SetInfo(m_arrayShowMainAbilityOrder[i], unitInfo);
			item.name = m_arrayShowMainAbilityOrder[i].ToString();
		}

		for (int i = 0; i < m_arrayShowAbilityOrder.Length; i++)
		{
			UIDetailAbilityInfoItem item = (UIDetailAbilityInfoItem)GetItem(nIndex);

			if (item == null)
			{
				item = (UIDetailAbilityInfoItem)CreateItem(m_arrayShowAbilityOrder[i].ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y);
			}
			else
			{
				nIndex++;
			}

			// 1.3.4 캐릭터 정보에서 15번부터 Out of Range 버그 처리
			RUITools.SetActive(item, !(m_arrayShowAbilityOrder[i] == CommDefine.AbilityType.AT_NONE));
			item.SetInfo(m_arrayShowAbilityOrder[i], unitInfo);
			item.name = m_arrayShowAbilityOrder[i].ToString();
		}
	}
}
