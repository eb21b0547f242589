/*
 * Fills one row of the ability detail list with an ability's name, its total value and a breakdown
 * of that value by source. The MainAbilityType overload takes the name and total from UIFuntion
 * and builds the breakdown from the unit's base value plus equipment, artifact and title-name
 * percentages. The AbilityType overload adds a sign prefix and a percent sign to the total, and
 * its breakdown holds percentage sources only. All string building goes through the shared
 * GlobalFuntion.strLocal builder, which each building method clears first, so the builder's
 * contents must be used before the next building call runs.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;
using System.Text;
using UnityEngine;

public class UIDetailAbilityInfoItem : UIListItemBase
{
	/// <summary>
	/// 능력치의 이름
	/// </summary>
	public UILabel m_labelAbilityName;
	/// <summary>
	/// 능력치의 총합 값
	/// </summary>
	public UILabel m_labelTotalAbilityValue;
	/// <summary>
	/// 능력치의 상세 값
	/// </summary>
	public UILabel m_labelDetailAbilityValue;

	/// <summary>
	/// 리스트에 정보를 설정합니다.
	/// </summary>
	/// <param name="eType">어떤 능력치인지의 타입</param>
	/// <param name="unitInfo">능력치 정보</param>
	public void SetInfo(CommDefine.MainAbilityType eType, PlayerUnitInfo unitInfo)
	{
		// The name and total come straight from UIFuntion's main-ability strings; only the
		// breakdown is built in this class.
		UIFuntion.stUIAbilityString stUI = UIFuntion.GetMainAbilityStringAndValueString(eType, unitInfo);

		RUITools.SetLabelText(m_labelAbilityName, stUI.m_strName);
		RUITools.SetLabelText(m_labelTotalAbilityValue, stUI.m_strValue);
		RUITools.SetLabelText(m_labelDetailAbilityValue, GetDetailMainAbilityValue(eType, unitInfo));
	}

	/// <summary>
	/// 리스트에 정보를 설정합니다.
	/// </summary>
	/// <param name="eType">어떤 능력치인지의 타입</param>
	/// <param name="unitInfo">능력치 정보</param>
	public void SetInfo(CommDefine.AbilityType eType, PlayerUnitInfo unitInfo)
	{
		UIFuntion.stUIAbilityString stUI = UIFuntion.GetAbilityStringAndValueString(eType, unitInfo, true);

		GlobalFuntion.strLocal.Clear();
		// For example, AT_MOVE_SPEED_UP with a value string of 5 becomes +5%, and types without a
		// prefix get only the value and the percent sign.
		GlobalFuntion.strLocal.AppendFormat("{0}{1}%", GetAbilityPreMark(eType), stUI.m_strValue);

		RUITools.SetLabelText(m_labelAbilityName, stUI.m_strName);
		// The total label takes its text from the shared builder here, before the next statement
		// runs.
		RUITools.SetLabelText(m_labelTotalAbilityValue, GlobalFuntion.strLocal);
		// GetDetailAbilityValue clears GlobalFuntion.strLocal, so the total label must be set
		// first. Swapping these two statements would put the breakdown text in the total label as
		// well.
		RUITools.SetLabelText(m_labelDetailAbilityValue, GetDetailAbilityValue(eType, unitInfo));
	}

	//	detail Main Ability Value
	private string GetDetailMainAbilityValue(CommDefine.MainAbilityType eType, PlayerUnitInfo unitInfo)
	{
		// Each main type pairs the unit's base value with the matching equipment, artifact and
		// title-name bonus.
		if (eType == CommDefine.MainAbilityType.MAT_Attack)
		{
			return GetAbilityInfoStringRendering(	unitInfo.GetUnitAbilityInfo().m_dAttackValue,
													unitInfo.GetEquipAbilityInfo().m_fAttackUp,
													unitInfo.GetArtifactAbilityInfo().m_fAttackUp,
													unitInfo.GetTitleNameAbilityInfo().m_fAttackUp	);
		}
		else if (eType == CommDefine.MainAbilityType.MAT_Defence)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetUnitAbilityInfo().m_dDefenceValue,
													unitInfo.GetEquipAbilityInfo().m_fDefenceUp,
													unitInfo.GetArtifactAbilityInfo().m_fDefenceUp,
													unitInfo.GetTitleNameAbilityInfo().m_fDefenceUp);
		}
		else if (eType == CommDefine.MainAbilityType.MAT_SkillAttack)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetUnitAbilityInfo().m_dSkillAttackValue,
													unitInfo.GetEquipAbilityInfo().m_fSkillAttackUp,
													unitInfo.GetArtifactAbilityInfo().m_fSkillAttackUp,
													unitInfo.GetTitleNameAbilityInfo().m_fSkillAttackUp);
		}
		else if (eType == CommDefine.MainAbilityType.MAT_HP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetUnitAbilityInfo().m_dMaxHp,
													unitInfo.GetEquipAbilityInfo().m_fHpUp,
													unitInfo.GetArtifactAbilityInfo().m_fHpUp,
													unitInfo.GetTitleNameAbilityInfo().m_fHpUp);
		}

		// An unhandled main type gives an empty string, so the detail label gets empty text.
		return string.Empty;
	}

	//	detail Ability Value
	private string GetDetailAbilityValue(CommDefine.AbilityType eType, PlayerUnitInfo unitInfo)
	{
		if (eType == CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP)
		{
			// These two critical types pass three values to the three-float overload. The unit's
			// base value takes the first slot, with that slot's colour tag and percent scaling,
			// and no title-name value is shown.
			return GetAbilityInfoStringRendering(   unitInfo.GetUnitAbilityInfo().m_fCriticalDamageRateValue,
													unitInfo.GetEquipAbilityInfo().m_fCriticalDamageRateUp,
													unitInfo.GetArtifactAbilityInfo().m_fCriticalDamageRateUp);
		}
		else if (eType == CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetUnitAbilityInfo().m_fCriticalUsableRateValue,
													unitInfo.GetEquipAbilityInfo().m_fCriticalUsableRateUp,
													unitInfo.GetArtifactAbilityInfo().m_fCriticalUsableRateUp);
		}
		else if (eType == CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN)
		{
			// From here on the breakdown has no base value, only equipment, artifact and
			// title-name percentages in that order.
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fLongDistanceDamageDown,
													unitInfo.GetArtifactAbilityInfo().m_fLongDistanceDamageDown,
													unitInfo.GetTitleNameAbilityInfo().m_fLongDistanceDamageDown);
		}
		else if (eType == CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fShortDistanceDamageDown,
													unitInfo.GetArtifactAbilityInfo().m_fShortDistanceDamageDown,
													unitInfo.GetTitleNameAbilityInfo().m_fShortDistanceDamageDown);
		}
		else if (eType == CommDefine.AbilityType.AT_BLEEDING_RESIST)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fBleedingResist,
													unitInfo.GetArtifactAbilityInfo().m_fBleedingResist,
													unitInfo.GetTitleNameAbilityInfo().m_fBleedingResist);
		}
		else if (eType == CommDefine.AbilityType.AT_FREEZING_RESIST)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fFreezingResist,
													unitInfo.GetArtifactAbilityInfo().m_fFreezingResist,
													unitInfo.GetTitleNameAbilityInfo().m_fFreezingResist);
		}
		else if (eType == CommDefine.AbilityType.AT_STUN_RESIST)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fStunResist,
													unitInfo.GetArtifactAbilityInfo().m_fStunResist,
													unitInfo.GetTitleNameAbilityInfo().m_fStunResist);
		}
		else if (eType == CommDefine.AbilityType.AT_KNOCK_BACK_RESIST)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fKnockBackResist,
													unitInfo.GetArtifactAbilityInfo().m_fKnockBackResist,
													unitInfo.GetTitleNameAbilityInfo().m_fKnockBackResist);
		}
		else if (eType == CommDefine.AbilityType.AT_MOVE_SPEED_UP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fMoveSpeedUp,
													unitInfo.GetArtifactAbilityInfo().m_fMoveSpeedUp,
													unitInfo.GetTitleNameAbilityInfo().m_fMoveSpeedUp);
		}
		else if (eType == CommDefine.AbilityType.AT_ATTACK_SPEED_UP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fAttackSpeedUp,
													unitInfo.GetArtifactAbilityInfo().m_fAttackSpeedUp,
													unitInfo.GetTitleNameAbilityInfo().m_fAttackSpeedUp);
		}
		else if (eType == CommDefine.AbilityType.AT_HIT_GET_HP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fHitGetHp,
													unitInfo.GetArtifactAbilityInfo().m_fHitGetHp,
													unitInfo.GetTitleNameAbilityInfo().m_fHitGetHp);
		}
		else if (eType == CommDefine.AbilityType.AT_DEAD_GET_HP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fDeadGetHp,
													unitInfo.GetArtifactAbilityInfo().m_fDeadGetHp,
													unitInfo.GetTitleNameAbilityInfo().m_fDeadGetHp);
		}
		else if (eType == CommDefine.AbilityType.AT_RECOVERY_PER_SECOND)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fRecoveryPerSecond,
													unitInfo.GetArtifactAbilityInfo().m_fRecoveryPerSecond,
													unitInfo.GetTitleNameAbilityInfo().m_fRecoveryPerSecond);
		}
		else if (eType == CommDefine.AbilityType.AT_BOSS_DAMAGE_UP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fBossDamageUp,
													unitInfo.GetArtifactAbilityInfo().m_fBossDamageUp,
													unitInfo.GetTitleNameAbilityInfo().m_fBossDamageUp);
		}
		else if (eType == CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fHolyBulletDamageUp,
													unitInfo.GetArtifactAbilityInfo().m_fHolyBulletDamageUp,
													unitInfo.GetTitleNameAbilityInfo().m_fHolyBulletDamageUp);
		}
		else if (eType == CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fSkillCoolTimeDown,
													unitInfo.GetArtifactAbilityInfo().m_fSkillCoolTimeDown,
													unitInfo.GetTitleNameAbilityInfo().m_fSkillCoolTimeDown);
		}
		else if (eType == CommDefine.AbilityType.AT_GOLD_GAIN_UP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fGoldGainUp,
													unitInfo.GetArtifactAbilityInfo().m_fGoldGainUp,
													unitInfo.GetTitleNameAbilityInfo().m_fGoldGainUp);
		}
		else if (eType == CommDefine.AbilityType.AT_TOKEN_GAIN_UP)
		{
			return GetAbilityInfoStringRendering(   unitInfo.GetEquipAbilityInfo().m_fTokenGainUp,
													unitInfo.GetArtifactAbilityInfo().m_fTokenGainUp,
													unitInfo.GetTitleNameAbilityInfo().m_fTokenGainUp);
		}

		// Types not listed above, including any AT_NONE slot in the list's order array, get an
		// empty breakdown.
		return string.Empty;
	}

	//	get Ability Detail Info String
	private string GetAbilityInfoStringRendering(double dUnitValue, float fEquip, float fArtifact, float fTitleName)
	{
		GlobalFuntion.strLocal.Clear();

		// A zero base value is left out, so the first non-zero percentage then starts the string
		// without a separator.
		if (dUnitValue != 0.0d)
		{
			GlobalFuntion.strLocal.AppendFormat("[9C9683]{0:#,0.##}[-]", dUnitValue);
		}

		// Sources are added in a fixed order, each with its own colour tag. The colour follows the
		// argument position, not the source.
		AddAbilityInfoString(fEquip, "66bcee", ref GlobalFuntion.strLocal);
		AddAbilityInfoString(fArtifact, "ee8666", ref GlobalFuntion.strLocal);
		AddAbilityInfoString(fTitleName, "abda83", ref GlobalFuntion.strLocal);
		
		// Example: base 1234.5, equip 0.1, artifact 0 and title 0.05 give
		// [9C9683]1,234.5[-][9C9683],[-] [66bcee]10%[9C9683],[-] [abda83]5% under comma grouping.
		// The artifact part is skipped because it is zero.
		return GlobalFuntion.strLocal.ToString();
	}

	//	get Ability Detail Info String
	private string GetAbilityInfoStringRendering(float fEquip, float fArtifact, float fTitleName)
	{
		// Works like the four-argument form without a base value; if all three values are zero,
		// the result is an empty string.
		GlobalFuntion.strLocal.Clear();

		AddAbilityInfoString(fEquip, "66bcee", ref GlobalFuntion.strLocal);
		AddAbilityInfoString(fArtifact, "ee8666", ref GlobalFuntion.strLocal);
		AddAbilityInfoString(fTitleName, "abda83", ref GlobalFuntion.strLocal);

		return GlobalFuntion.strLocal.ToString();
	}

	//	add Ability Info String
	private void AddAbilityInfoString(float fValue, string strColor, ref StringBuilder strBuilder)
	{
		// A value of exactly zero is skipped, so a source that adds nothing adds neither a
		// separator nor text.
		if (fValue == 0.0f)
		{
			return;
		}

		// The separator is added only after earlier content, so the first non-zero part never has
		// a leading comma.
		if (strBuilder.Length > 0)
		{
			strBuilder.Append("[9C9683],[-] ");
		}

		// An empty colour string would add no tag, but every caller here passes one.
		if (strColor.Length > 0)
		{
			strBuilder.AppendFormat("[{0}]", strColor);
		}

		// Values are fractions scaled to percent with at most two decimals: 0.1 prints as 10%,
		// 0.255 as 25.5% and 12.5 as 1,250%.
		strBuilder.AppendFormat("{0:#,0.##}%", fValue * 100f);
	}

	//	get Ability PreMark
	private string GetAbilityPreMark(CommDefine.AbilityType eType)
	{
		// Only these four gain types get a + prefix; every other type gets an empty prefix.
		if (eType == CommDefine.AbilityType.AT_MOVE_SPEED_UP || 
			eType == CommDefine.AbilityType.AT_ATTACK_SPEED_UP ||
			eType == CommDefine.AbilityType.AT_GOLD_GAIN_UP ||
			eType == CommDefine.AbilityType.AT_TOKEN_GAIN_UP)
		{
			return "+";
		}
		
		return string.Empty;
	}
}
