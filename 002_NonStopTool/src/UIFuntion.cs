/*
 * Turns game data into text, sprite names, atlases and spawned effect objects for the UI: ability
 * and main-ability values, equipment grades and slots, goods, shop categories, option rows, buffs
 * and kill texts. Each ability overload builds a display row from three parts: a localized name
 * from GetAbilityString, a value scaled by GetAbilityViewValue, and a mark from GetAbilityMark.
 * The value is formatted either as plain text or as a compact large number. Compact numbers from
 * GetMeasureString load a unit suffix table into g_strMeasure on first use and then build the
 * result in the shared static StringBuilder g_strLocal. Because of that shared builder, concurrent
 * calls would interfere with each other. All atlas lookups end in one private resolver, which
 * falls back to the caller's current atlas.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using nonstopCommon.Util;

public static class UIFuntion
{
	/// <summary>
	/// One display row: a label, the formatted number, and a unit mark shown after it. Ability rows
	/// use "%" as the mark; main-ability rows leave it empty.
	/// </summary>
	public struct stUIAbilityString
	{
		public string m_strName;
		public string m_strValue;
		/// <summary>
		/// Filled from GetAbilityMark for ability rows and set to string.Empty for main-ability
		/// rows.
		/// </summary>
		public string m_strMark;
	}

	/// <summary>
	/// Unit suffix table for compact numbers. It stays null until the first
	/// GetMeasureString(string) call, which loads it once and keeps it for the rest of the process.
	/// Index 0 is the suffix for 4 to 6 digit values, and each further index covers three more
	/// digits.
	/// </summary>
	public static string[] g_strMeasure = null;

	/// <summary>
	/// Reads each ability from the unit's computed getters. A type not listed keeps the value 0 and
	/// still gets its name and mark. With bPositionalNumber set, this overload formats through
	/// GetMeasureString, while the other overloads use TelrariaFuntion.PositionalNumber.
	/// </summary>
	public static UIFuntion.stUIAbilityString GetAbilityStringAndValueString(CommDefine.AbilityType eType, UnitInfo unitInfo, bool bPositionalNumber = false)
	{
		UIFuntion.stUIAbilityString uIAbilityString;
		uIAbilityString.m_strName = UIFuntion.GetAbilityString(eType);
		uIAbilityString.m_strValue = string.Empty;
		uIAbilityString.m_strMark = UIFuntion.GetAbilityMark(eType);
		// Stays 0 when the switch has no case for eType, so such rows still show "0" (or its
		// compact form) under an empty or localized name.
		double num = 0.0;
		switch (eType)
		{
		case CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP:
			// Every case passes the same type it switched on, so the scaling step never depends on
			// which case matched. Only the source getter differs from case to case.
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP, (double)unitInfo.GetCiriticlaDamageRateValue());
			break;
		case CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP, (double)unitInfo.GetCriticalUsableRateValue());
			break;
		case CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN, (double)unitInfo.GetLongDistanceDamageDownValue());
			break;
		case CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN, (double)unitInfo.GetShortDistanceDamageDownValue());
			break;
		case CommDefine.AbilityType.AT_BLEEDING_RESIST:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_BLEEDING_RESIST, (double)unitInfo.GetAbilityBleedingResistValue());
			break;
		case CommDefine.AbilityType.AT_FREEZING_RESIST:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_FREEZING_RESIST, (double)unitInfo.GetAbilityFreezingResistValue());
			break;
		case CommDefine.AbilityType.AT_STUN_RESIST:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_STUN_RESIST, (double)unitInfo.GetAbilityStunResistValue());
			break;
		case CommDefine.AbilityType.AT_KNOCK_BACK_RESIST:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_KNOCK_BACK_RESIST, (double)unitInfo.GetAbilityKnockBackResistValue());
			break;
		case CommDefine.AbilityType.AT_MOVE_SPEED_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_MOVE_SPEED_UP, (double)unitInfo.GetAbilityMoveSpeedUpValue());
			break;
		case CommDefine.AbilityType.AT_ATTACK_SPEED_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_ATTACK_SPEED_UP, (double)unitInfo.GetAbilityAttackSpeedUpValue());
			break;
		case CommDefine.AbilityType.AT_HIT_GET_HP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_HIT_GET_HP, (double)unitInfo.GetAbilityHitGetHpValue());
			break;
		case CommDefine.AbilityType.AT_DEAD_GET_HP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_DEAD_GET_HP, (double)unitInfo.GetAbilityDeadGetHpValue());
			break;
		case CommDefine.AbilityType.AT_RECOVERY_PER_SECOND:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_RECOVERY_PER_SECOND, (double)unitInfo.GetAbilityRecoveryPerSecondValue());
			break;
		case CommDefine.AbilityType.AT_BOSS_DAMAGE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_BOSS_DAMAGE_UP, (double)unitInfo.GetAbilityBossDamageUpValue());
			break;
		case CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP, (double)unitInfo.GetAbilityHolyBulletDamageUpValue());
			break;
		case CommDefine.AbilityType.AT_ATTACK_ABILITY_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_ATTACK_ABILITY_UP, (double)unitInfo.GetAbilityAttackAbilityUpValue());
			break;
		case CommDefine.AbilityType.AT_SKILL_ATTACK_DAMAGE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_SKILL_ATTACK_DAMAGE_UP, (double)unitInfo.GetAbilitySkillAttackUpValue());
			break;
		case CommDefine.AbilityType.AT_DEFENCE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_DEFENCE_UP, (double)unitInfo.GetAbilityDefenceUpValue());
			break;
		case CommDefine.AbilityType.AT_HP_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_HP_UP, (double)unitInfo.GetAbilityHpUpValue());
			break;
		case CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN, (double)unitInfo.GetAbilitySkillCoolTimeDownValue());
			break;
		case CommDefine.AbilityType.AT_GOLD_GAIN_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_GOLD_GAIN_UP, (double)unitInfo.GetAbilityGoldGainUpValue());
			break;
		case CommDefine.AbilityType.AT_TOKEN_GAIN_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_TOKEN_GAIN_UP, (double)unitInfo.GetAbilityTokenGainUpValue());
			break;
		}
		// GetMeasureString keeps values below 1000 as up to two decimals and compresses larger
		// ones. For example, a getter result of 12.345 scales to 1234.5, which rounds to "1235"
		// and shows as "1.23" plus the first suffix.
		if (bPositionalNumber)
		{
			uIAbilityString.m_strValue = UIFuntion.GetMeasureString(num);
		}
		else
		{
			// Uses the current culture and full double precision. For example, 0.125 becomes 12.5
			// and prints as "12.5".
			uIAbilityString.m_strValue = num.ToString();
		}
		return uIAbilityString;
	}

	/// <summary>
	/// Has the same case list as the UnitInfo overload, but reads the fields of the AbilityInfo
	/// directly instead of calling computed getters. With bPositionalNumber set, the value goes
	/// through TelrariaFuntion.PositionalNumber rather than GetMeasureString.
	/// </summary>
	public static UIFuntion.stUIAbilityString GetAbilityStringAndValueString(CommDefine.AbilityType eType, AbilityInfo abilityInfo, bool bPositionalNumber = false)
	{
		UIFuntion.stUIAbilityString uIAbilityString;
		uIAbilityString.m_strName = UIFuntion.GetAbilityString(eType);
		uIAbilityString.m_strValue = string.Empty;
		uIAbilityString.m_strMark = UIFuntion.GetAbilityMark(eType);
		double num = 0.0;
		switch (eType)
		{
		case CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP, abilityInfo.m_fCriticalDamageRateUp);
			break;
		case CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP, abilityInfo.m_fCriticalUsableRateUp);
			break;
		case CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN, abilityInfo.m_fLongDistanceDamageDown);
			break;
		case CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN, abilityInfo.m_fShortDistanceDamageDown);
			break;
		case CommDefine.AbilityType.AT_BLEEDING_RESIST:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_BLEEDING_RESIST, abilityInfo.m_fBleedingResist);
			break;
		case CommDefine.AbilityType.AT_FREEZING_RESIST:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_FREEZING_RESIST, abilityInfo.m_fFreezingResist);
			break;
		case CommDefine.AbilityType.AT_STUN_RESIST:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_STUN_RESIST, abilityInfo.m_fStunResist);
			break;
		case CommDefine.AbilityType.AT_KNOCK_BACK_RESIST:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_KNOCK_BACK_RESIST, abilityInfo.m_fKnockBackResist);
			break;
		case CommDefine.AbilityType.AT_MOVE_SPEED_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_MOVE_SPEED_UP, abilityInfo.m_fMoveSpeedUp);
			break;
		case CommDefine.AbilityType.AT_ATTACK_SPEED_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_ATTACK_SPEED_UP, abilityInfo.m_fAttackSpeedUp);
			break;
		case CommDefine.AbilityType.AT_HIT_GET_HP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_HIT_GET_HP, abilityInfo.m_fHitGetHp);
			break;
		case CommDefine.AbilityType.AT_DEAD_GET_HP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_DEAD_GET_HP, abilityInfo.m_fDeadGetHp);
			break;
		case CommDefine.AbilityType.AT_RECOVERY_PER_SECOND:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_RECOVERY_PER_SECOND, abilityInfo.m_fRecoveryPerSecond);
			break;
		case CommDefine.AbilityType.AT_BOSS_DAMAGE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_BOSS_DAMAGE_UP, abilityInfo.m_fBossDamageUp);
			break;
		case CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP, abilityInfo.m_fHolyBulletDamageUp);
			break;
		case CommDefine.AbilityType.AT_ATTACK_ABILITY_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_ATTACK_ABILITY_UP, abilityInfo.m_fAttackUp);
			break;
		case CommDefine.AbilityType.AT_SKILL_ATTACK_DAMAGE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_SKILL_ATTACK_DAMAGE_UP, abilityInfo.m_fSkillAttackUp);
			break;
		case CommDefine.AbilityType.AT_DEFENCE_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_DEFENCE_UP, abilityInfo.m_fDefenceUp);
			break;
		case CommDefine.AbilityType.AT_HP_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_HP_UP, abilityInfo.m_fHpUp);
			break;
		case CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN, abilityInfo.m_fSkillCoolTimeDown);
			break;
		case CommDefine.AbilityType.AT_GOLD_GAIN_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_GOLD_GAIN_UP, abilityInfo.m_fGoldGainUp);
			break;
		case CommDefine.AbilityType.AT_TOKEN_GAIN_UP:
			num = UIFuntion.GetAbilityViewValue(CommDefine.AbilityType.AT_TOKEN_GAIN_UP, abilityInfo.m_fTokenGainUp);
			break;
		}
		if (bPositionalNumber)
		{
			// This formatter is a different one from the GetMeasureString used by the UnitInfo
			// overload, so the same number can look different between the two overloads.
			uIAbilityString.m_strValue = TelrariaFuntion.PositionalNumber(num);
		}
		else
		{
			uIAbilityString.m_strValue = num.ToString();
		}
		return uIAbilityString;
	}

	/// <summary>
	/// Skips the per-type switch, so every type is scaled by 100, including types that
	/// GetAbilityString does not know. Those types get an empty name but still get a value and "%".
	/// </summary>
	public static UIFuntion.stUIAbilityString GetAbilityStringAndValueString(CommDefine.AbilityType eType, double dValue, bool bPositionalNumber = false)
	{
		UIFuntion.stUIAbilityString uIAbilityString;
		uIAbilityString.m_strName = UIFuntion.GetAbilityString(eType);
		double num = UIFuntion.GetAbilityViewValue(eType, dValue);
		if (bPositionalNumber)
		{
			uIAbilityString.m_strValue = TelrariaFuntion.PositionalNumber(num);
		}
		else
		{
			uIAbilityString.m_strValue = num.ToString();
		}
		// All three struct fields must be assigned before the local can be returned. Here the mark
		// is set last, after the value.
		uIAbilityString.m_strMark = UIFuntion.GetAbilityMark(eType);
		return uIAbilityString;
	}

	/// <summary>
	/// Returns 22 rows in a fixed order that matches the switch order of the single-type overloads.
	/// Values always use plain ToString formatting. Callers that read rows by index depend on this
	/// order and count.
	/// </summary>
	public static List<UIFuntion.stUIAbilityString> GetAbilityStringAndValueString(AbilityInfo abilityInfo)
	{
		return new List<UIFuntion.stUIAbilityString>
		{
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_BLEEDING_RESIST, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_FREEZING_RESIST, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_STUN_RESIST, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_KNOCK_BACK_RESIST, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_MOVE_SPEED_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_ATTACK_SPEED_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_HIT_GET_HP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_DEAD_GET_HP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_RECOVERY_PER_SECOND, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_BOSS_DAMAGE_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_ATTACK_ABILITY_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_SKILL_ATTACK_DAMAGE_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_DEFENCE_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_HP_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_GOLD_GAIN_UP, abilityInfo, false),
			UIFuntion.GetAbilityStringAndValueString(CommDefine.AbilityType.AT_TOKEN_GAIN_UP, abilityInfo, false)
		};
	}

	/// <summary>
	/// Multiplies every type by 100 regardless of eType, so a stored fraction of 0.15 displays as
	/// 15. This pairs with the "%" mark.
	/// </summary>
	public static double GetAbilityViewValue(CommDefine.AbilityType eType, double dValue)
	{
		return dValue * 100.0;
	}

	/// <summary>
	/// Returns "%" for every type, including types with no name.
	/// </summary>
	public static string GetAbilityMark(CommDefine.AbilityType eType)
	{
		return "%";
	}

	/// <summary>
	/// Only the four listed main types get a value. Any other type leaves the value empty, and
	/// GetMainAbilityString also returns an empty name for it. The mark is always empty because
	/// these are absolute stats, each formatted through GetMeasureString.
	/// </summary>
	public static UIFuntion.stUIAbilityString GetMainAbilityStringAndValueString(CommDefine.MainAbilityType eType, PlayerUnitInfo unitInfo)
	{
		UIFuntion.stUIAbilityString uIAbilityString;
		uIAbilityString.m_strName = UIFuntion.GetMainAbilityString(eType);
		uIAbilityString.m_strValue = string.Empty;
		uIAbilityString.m_strMark = string.Empty;
		if (eType == CommDefine.MainAbilityType.MAT_Attack)
		{
			uIAbilityString.m_strValue = UIFuntion.GetMeasureString(unitInfo.GetAttackValue());
		}
		else if (eType == CommDefine.MainAbilityType.MAT_Defence)
		{
			uIAbilityString.m_strValue = UIFuntion.GetMeasureString(unitInfo.GetDefenceValue());
		}
		else if (eType == CommDefine.MainAbilityType.MAT_SkillAttack)
		{
			uIAbilityString.m_strValue = UIFuntion.GetMeasureString(unitInfo.GetSkillAttackValue());
		}
		else if (eType == CommDefine.MainAbilityType.MAT_HP)
		{
			uIAbilityString.m_strValue = UIFuntion.GetMeasureString(unitInfo.GetMaxHp());
		}
		return uIAbilityString;
	}

	/// <summary>
	/// Returns a localized label for the four main ability types and string.Empty for anything
	/// else.
	/// </summary>
	public static string GetMainAbilityString(CommDefine.MainAbilityType eType)
	{
		if (eType == CommDefine.MainAbilityType.MAT_Attack)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_Attack");
		}
		if (eType == CommDefine.MainAbilityType.MAT_HP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_HP");
		}
		if (eType == CommDefine.MainAbilityType.MAT_SkillAttack)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_SkillAttack");
		}
		if (eType == CommDefine.MainAbilityType.MAT_Defence)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_Defence");
		}
		return string.Empty;
	}

	/// <summary>
	/// Maps each main ability type to its icon sprite name. Unknown types give string.Empty, which
	/// callers receive as a blank sprite name.
	/// </summary>
	public static string GetMainAbilityIconName(CommDefine.MainAbilityType eType)
	{
		if (eType == CommDefine.MainAbilityType.MAT_Attack)
		{
			return "Icon_Contents_Attack";
		}
		if (eType == CommDefine.MainAbilityType.MAT_HP)
		{
			return "Icon_Contents_Life";
		}
		if (eType == CommDefine.MainAbilityType.MAT_SkillAttack)
		{
			return "Icon_Contents_Skill";
		}
		if (eType == CommDefine.MainAbilityType.MAT_Defence)
		{
			return "Icon_Contents_Deffence";
		}
		return string.Empty;
	}

	/// <summary>
	/// Covers the same 22 types as the switch in the value overloads, each mapped to its own
	/// localization key. Any other value returns string.Empty.
	/// </summary>
	public static string GetAbilityString(CommDefine.AbilityType eType)
	{
		if (eType == CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_CriticalDamageRateUp");
		}
		if (eType == CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_CriticalUsableRateUp");
		}
		if (eType == CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_LongDistanceDamageDown");
		}
		if (eType == CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_ShortDistanceDamageDown");
		}
		if (eType == CommDefine.AbilityType.AT_BLEEDING_RESIST)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_BleedingResist");
		}
		if (eType == CommDefine.AbilityType.AT_FREEZING_RESIST)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_FreezingResist");
		}
		if (eType == CommDefine.AbilityType.AT_STUN_RESIST)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_StunResist");
		}
		if (eType == CommDefine.AbilityType.AT_KNOCK_BACK_RESIST)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_KnockBackResist");
		}
		if (eType == CommDefine.AbilityType.AT_MOVE_SPEED_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_MoveSpeedUp");
		}
		if (eType == CommDefine.AbilityType.AT_ATTACK_SPEED_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_AttackSpeedUp");
		}
		if (eType == CommDefine.AbilityType.AT_HIT_GET_HP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_HitGetHp");
		}
		if (eType == CommDefine.AbilityType.AT_DEAD_GET_HP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_DeadGetHp");
		}
		if (eType == CommDefine.AbilityType.AT_RECOVERY_PER_SECOND)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_RecoveryPerSecond");
		}
		if (eType == CommDefine.AbilityType.AT_BOSS_DAMAGE_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_BossDamageUp");
		}
		if (eType == CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_HolyBulletDamageUp");
		}
		if (eType == CommDefine.AbilityType.AT_ATTACK_ABILITY_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_AttackAbilityUp");
		}
		if (eType == CommDefine.AbilityType.AT_SKILL_ATTACK_DAMAGE_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_SkillAttackDamageUp");
		}
		if (eType == CommDefine.AbilityType.AT_DEFENCE_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_DefenceUp");
		}
		if (eType == CommDefine.AbilityType.AT_HP_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_HpUp");
		}
		if (eType == CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_SkillCoolTimeDown");
		}
		if (eType == CommDefine.AbilityType.AT_GOLD_GAIN_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_GoldGainUp");
		}
		if (eType == CommDefine.AbilityType.AT_TOKEN_GAIN_UP)
		{
			return NonStopDataManager.ToLocalize("$strKey_Ability_TokenGainUp");
		}
		return string.Empty;
	}

	/// <summary>
	/// Grades are numbered 01 to 05 from normal to legend. Any unlisted grade falls back to the
	/// normal sprite "Grade_01".
	/// </summary>
	public static string GetEquipGradeSpriteName(CommDefine.EQUIP_GRADE eGrade)
	{
		switch (eGrade)
		{
		case CommDefine.EQUIP_GRADE.EG_NORMAL:
			return "Grade_01";
		case CommDefine.EQUIP_GRADE.EG_HIGH:
			return "Grade_02";
		case CommDefine.EQUIP_GRADE.EG_UNIQUE:
			return "Grade_03";
		case CommDefine.EQUIP_GRADE.EG_HERO:
			return "Grade_04";
		case CommDefine.EQUIP_GRADE.EG_LEGEND:
			return "Grade_05";
		default:
			return "Grade_01";
		}
	}

	/// <summary>
	/// Gives the background frame for each grade. Unlisted grades share the normal background
	/// "Equip_Back".
	/// </summary>
	public static string GetEquipGradeBGSpriteName(CommDefine.EQUIP_GRADE eGrade)
	{
		switch (eGrade)
		{
		case CommDefine.EQUIP_GRADE.EG_NORMAL:
			return "Equip_Back";
		case CommDefine.EQUIP_GRADE.EG_HIGH:
			return "Equip_Back_Green";
		case CommDefine.EQUIP_GRADE.EG_UNIQUE:
			return "Equip_Back_Blue";
		case CommDefine.EQUIP_GRADE.EG_HERO:
			return "Equip_Back_Purple";
		case CommDefine.EQUIP_GRADE.EG_LEGEND:
			return "Equip_Back_Red";
		default:
			return "Equip_Back";
		}
	}

	/// <summary>
	/// Equipment items draw from the "Item_Grade" atlas and every other item type from "Game". The
	/// private resolver then decides whether the caller's current atlas can be kept.
	/// </summary>
	public static UIAtlas GetSpriteAtlas(UIAtlas curAtlas, CommDefine.ITEM_TYPE eType)
	{
		string strAtlaName = "Game";
		if (eType == CommDefine.ITEM_TYPE.IT_EQUIP)
		{
			strAtlaName = "Item_Grade";
		}
		return UIFuntion.GetSpriteAtlas(curAtlas, strAtlaName);
	}

	/// <summary>
	/// Chooses the atlas from the item's m_itemType, exactly as the ITEM_TYPE overload does.
	/// </summary>
	public static UIAtlas GetSpriteAtlas(UIAtlas curAtlas, rtDataItem itemData)
	{
		return UIFuntion.GetSpriteAtlas(curAtlas, itemData.m_itemType);
	}

	/// <summary>
	/// Checks the group first, so any row in the Item group is decided by its item type and never
	/// reaches the Equip table test. Equip table rows use "Item_Grade", and all other rows use
	/// "Game".
	/// </summary>
	public static UIAtlas GetSpriteAtlas(UIAtlas curAtlas, rtData data)
	{
		// Gets the row's group from its table id through Macro.HIWORD and compares it against
		// rtDataEnum.GROUP.
		rtDataEnum.GROUP eGroup = (rtDataEnum.GROUP)Macro.HIWORD((int)data.Table);
		if (eGroup == rtDataEnum.GROUP.Item)
		{
			return UIFuntion.GetSpriteAtlas(curAtlas, data as rtDataItem);
		}
		if (data.Table == rtDataEnum.TABLE.Equip)
		{
			return UIFuntion.GetSpriteAtlas(curAtlas, "Item_Grade");
		}
		return UIFuntion.GetSpriteAtlas(curAtlas, "Game");
	}

	/// <summary>
	/// Returns curAtlas when the name is empty or the resource manager has no such atlas. Both
	/// fallbacks can be null if the caller passed null. When the loaded atlas has the same name as
	/// curAtlas, the caller's own instance is returned instead of the manager's.
	/// </summary>
	private static UIAtlas GetSpriteAtlas(UIAtlas curAtlas, string strAtlaName)
	{
		if (strAtlaName == string.Empty)
		{
			return curAtlas;
		}
		UIAtlas atlas = UnitySingleton<ResourceManager>.Instance.GetAtlas(strAtlaName);
		if (atlas == null)
		{
			return curAtlas;
		}
		if (curAtlas != null && atlas.name == curAtlas.name)
		{
			return curAtlas;
		}
		return atlas;
	}

	/// <summary>
	/// Returns localized names for the six equipment slots and string.Empty for any other detail
	/// type.
	/// </summary>
	public static string GetEquipDetailTypeString(CommDefine.EQUIP_DETAIL_TYPE eType)
	{
		switch (eType)
		{
		case CommDefine.EQUIP_DETAIL_TYPE.EDT_HELMET:
			return NonStopDataManager.ToLocalize("$strKey_UI_Helmet");
		case CommDefine.EQUIP_DETAIL_TYPE.EDT_ARMOR:
			return NonStopDataManager.ToLocalize("$strKey_UI_Armor");
		case CommDefine.EQUIP_DETAIL_TYPE.EDT_GLOVES:
			return NonStopDataManager.ToLocalize("$strKey_UI_Gloves");
		case CommDefine.EQUIP_DETAIL_TYPE.EDT_SHOES:
			return NonStopDataManager.ToLocalize("$strKey_UI_Shoes");
		case CommDefine.EQUIP_DETAIL_TYPE.EDT_WINGS:
			return NonStopDataManager.ToLocalize("$strKey_UI_Wing");
		case CommDefine.EQUIP_DETAIL_TYPE.EDT_WEAPON:
			return NonStopDataManager.ToLocalize("$strKey_UI_Weapon");
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Returns localized names for five currencies. Unlisted goods types return string.Empty.
	/// </summary>
	public static string GetGoodsString(CommDefine.GOODS_TYPE eType)
	{
		switch (eType)
		{
		case CommDefine.GOODS_TYPE.GT_GOLD:
			return NonStopDataManager.ToLocalize("$strKey_gold_1");
		case CommDefine.GOODS_TYPE.GT_GEM:
			return NonStopDataManager.ToLocalize("$strKey_jewel_1");
		case CommDefine.GOODS_TYPE.GT_TOKEN:
			return NonStopDataManager.ToLocalize("$strKey_token_1");
		case CommDefine.GOODS_TYPE.GT_MEDAL:
			return NonStopDataManager.ToLocalize("$strKey_medal_1");
		case CommDefine.GOODS_TYPE.GT_ENCHANTSTONE:
			return NonStopDataManager.ToLocalize("$strKey_buildstone_1");
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Only three shop categories have a label. Other categories give string.Empty.
	/// </summary>
	public static string GetShopCategoryType(CommDefine.SHOP_CATEGORY_TYPE eType)
	{
		if (eType == CommDefine.SHOP_CATEGORY_TYPE.SCT_SpecialPriceGoods)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Shop_SpecialPriceGoods");
		}
		if (eType == CommDefine.SHOP_CATEGORY_TYPE.SCT_EquipGacha)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Shop_EquipBox");
		}
		if (eType == CommDefine.SHOP_CATEGORY_TYPE.SCT_Gem)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Shop_Gem");
		}
		return string.Empty;
	}

	/// <summary>
	/// Swaps an icon for its box variant only when bBox is set and the name is one of the two
	/// listed images. Every other name is returned unchanged.
	/// </summary>
	public static string GetItemIconName(string strIconName, bool bBox)
	{
		if (!bBox)
		{
			return strIconName;
		}
		if (strIconName == "Item_Bullet_Img")
		{
			return "Item_Bullet_On";
		}
		if (strIconName == "Item_Drug_Img")
		{
			return "Item_Drug_On";
		}
		return strIconName;
	}

	/// <summary>
	/// Values below 1000, including all negative ones, are shown with at most two decimals and no
	/// trailing zeros, so 12.5 stays "12.5". Larger values are rounded to a whole number first, so
	/// 1234.6 becomes "1235", and then compressed by the string overload.
	/// </summary>
	public static string GetMeasureString(double dValue)
	{
		if (dValue < 1000.0)
		{
			return string.Format("{0:0.##}", dValue);
		}
		return UIFuntion.GetMeasureString(string.Format("{0:0}", dValue));
	}

	/// <summary>
	/// Expects a digit string of at least four characters, which the double overload always
	/// supplies. The result has one to three leading digits, an optional two-digit fraction, and a
	/// suffix. For example, "1234567" becomes "1.23" plus suffix 1, and "1000" becomes "1" plus
	/// suffix 0.
	/// </summary>
	public static string GetMeasureString(string strValue)
	{
		if (UIFuntion.g_strMeasure == null)
		{
			// Reads the "UIGoodsMeasureString" key once and parses it into the suffix array.
			// Because the array is cached, later changes to that key are not picked up.
			string strValue2 = NonStopDataManager.GetMethod().GetKeyValue("UIGoodsMeasureString").m_strValue;
			UIFuntion.g_strMeasure = TelrariaFuntion.ParsingArrayString(strValue2);
		}
		// Counts the digits beyond the first four. Every three of these move the suffix index up
		// by one: 4 to 6 digits give index 0 and 7 to 9 digits give index 1.
		int num = strValue.Length - 4;
		int num2 = num / 3;
		// Clamps to the last suffix when there are more digit groups than suffixes. The extra
		// digits then stay in front, so with two suffixes, "1234567890" becomes "1234.56" plus
		// suffix 1.
		if (UIFuntion.g_strMeasure.Length <= num2)
		{
			num2 = UIFuntion.g_strMeasure.Length - 1;
		}
		// Is reached only when the suffix table is empty. The index then becomes -1, and the raw
		// digits are returned unchanged.
		if (num2 < 0)
		{
			return strValue;
		}
		// Leading digit count before the point. For example, a length of 5 gives num 1, index 0,
		// and 2 leading digits, so "12345" becomes "12.34" plus suffix 0.
		int num3 = num - num2 * 3 + 1;
		UIFuntion.g_strLocal.Clear();
		for (int i = 0; i < num3; i++)
		{
			UIFuntion.g_strLocal.Append(strValue[i]);
		}
		// The two digits after the point are cut off, not rounded. So "1299" gives "1.29", "1050"
		// gives "1.05", and "1005" gives plain "1" because both fraction digits are zero.
		bool flag = false;
		// Indices num3 and num3+1 always exist, because the string length is num+4, which is at
		// least num3+2 whenever the suffix index is non-negative.
		for (int j = num3; j < num3 + 2; j++)
		{
			if (strValue[j] != '0')
			{
				flag = true;
			}
		}
		if (flag)
		{
			// The decimal point is always a literal ".", whatever the culture, unlike the "0.##"
			// path for small values.
			UIFuntion.g_strLocal.Append(".");
			for (int k = num3; k < num3 + 2; k++)
			{
				UIFuntion.g_strLocal.Append(strValue[k]);
			}
		}
		UIFuntion.g_strLocal.Append(UIFuntion.g_strMeasure[num2]);
		return UIFuntion.g_strLocal.ToString();
	}

	/// <summary>
	/// The Google Play entry returns a fixed text that is not localized. Every other listed option
	/// goes through ToLocalize, and unlisted options return string.Empty.
	/// </summary>
	public static string GetOptionName(OptionType eType)
	{
		if (eType == OptionType.OT_BackgroundSound)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_BackGround");
		}
		if (eType == OptionType.OT_EffectSound)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_EffectSound");
		}
		if (eType == OptionType.OT_LocalNotification)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_LocalNotification");
		}
		if (eType == OptionType.OT_LangurageChange)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_LangurageChange");
		}
		if (eType == OptionType.OT_Coupon)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_Coupon");
		}
		if (eType == OptionType.OT_CustomSupport)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_CustomerSupport");
		}
		if (eType == OptionType.OT_FacebookLike)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_FacebookLike");
		}
		if (eType == OptionType.OT_GooglPlayLoginout)
		{
			return "Google Play";
		}
		if (eType == OptionType.OT_CloudData)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_CloudData");
		}
		return string.Empty;
	}

	/// <summary>
	/// Maps each option row to its icon sprite. The cloud data row has its own icon, separate from
	/// the Google Play login row.
	/// </summary>
	public static string GetOptionIconName(OptionType eType)
	{
		if (eType == OptionType.OT_BackgroundSound)
		{
			return "Icon_Option_BGM";
		}
		if (eType == OptionType.OT_EffectSound)
		{
			return "Icon_Option_Sound";
		}
		if (eType == OptionType.OT_LocalNotification)
		{
			return "Icon_Option_Alarm";
		}
		if (eType == OptionType.OT_LangurageChange)
		{
			return "Icon_Option_Lang";
		}
		if (eType == OptionType.OT_Coupon)
		{
			return "Icon_Option_Ticket";
		}
		if (eType == OptionType.OT_CustomSupport)
		{
			return "Icon_Option_Cs";
		}
		if (eType == OptionType.OT_FacebookLike)
		{
			return "Icon_Option_Facebook";
		}
		if (eType == OptionType.OT_GooglPlayLoginout)
		{
			return "Icon_Option_Google";
		}
		if (eType == OptionType.OT_CloudData)
		{
			return "Icon_Option_GoogleCloud";
		}
		return string.Empty;
	}

	/// <summary>
	/// Only the language change row gets the green button. Every other option, listed or not, gets
	/// blue.
	/// </summary>
	public static string GetOptionButtonSpriteName(OptionType eType)
	{
		if (eType == OptionType.OT_LangurageChange)
		{
			return "Btn_Green";
		}
		return "Btn_Blue";
	}

	/// <summary>
	/// Only five options return button text. Rows such as the sound and notification toggles get
	/// string.Empty.
	/// </summary>
	public static string GetOptionButtonName(OptionType eType)
	{
		if (eType == OptionType.OT_LangurageChange)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_Select");
		}
		if (eType == OptionType.OT_Coupon)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_CouponInput");
		}
		if (eType == OptionType.OT_CustomSupport)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_Connect");
		}
		if (eType == OptionType.OT_FacebookLike)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_Like");
		}
		if (eType == OptionType.OT_CloudData)
		{
			return NonStopDataManager.ToLocalize("$strKey_UI_Option_CloudDataSynchronization");
		}
		return string.Empty;
	}

	/// <summary>
	/// Only the Facebook like row has a button icon. Every other option returns string.Empty.
	/// </summary>
	public static string GetOptionButtonIconName(OptionType eType)
	{
		if (eType == OptionType.OT_FacebookLike)
		{
			return "Icon_Option_Good";
		}
		return string.Empty;
	}

	/// <summary>
	/// Falls back one level at a time until it finds a loaded prefab named "UI_LevelEffect" plus
	/// the level, and stops at level 0 without spawning anything. For example, with nLevel 3 and
	/// only level 1 available, levels 3 and 2 miss and the level 1 effect is created.
	/// </summary>
	public static void CreateLevelEffectObject(int nLevel, Transform tranParent)
	{
		if (nLevel == 0)
		{
			return;
		}
		GameObject uIPrefab = UnitySingleton<ResourceManager>.Instance.GetUIPrefab("UI_LevelEffect" + nLevel);
		if (uIPrefab == null)
		{
			UIFuntion.CreateLevelEffectObject(nLevel - 1, tranParent);
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(uIPrefab) as GameObject;
		// The parent is set first, so the reset of position, rotation and scale that follows
		// applies relative to tranParent. This places the effect exactly at the parent's origin.
		gameObject.transform.parent = tranParent;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Texts 01 to 03, 04 to 06 and 07 to 09 map to backgrounds 01, 02 and 03 respectively. Any
	/// other string, including later or unknown texts, gets background 04.
	/// </summary>
	public static string GetKillCountBGTextureName(string strKillText)
	{
		if ("Effect_Kill_Text_01" == strKillText || "Effect_Kill_Text_02" == strKillText || "Effect_Kill_Text_03" == strKillText)
		{
			return "Effect_Kill_Back_01";
		}
		if ("Effect_Kill_Text_04" == strKillText || "Effect_Kill_Text_05" == strKillText || "Effect_Kill_Text_06" == strKillText)
		{
			return "Effect_Kill_Back_02";
		}
		if ("Effect_Kill_Text_07" == strKillText || "Effect_Kill_Text_08" == strKillText || "Effect_Kill_Text_09" == strKillText)
		{
			return "Effect_Kill_Back_03";
		}
		return "Effect_Kill_Back_04";
	}

	/// <summary>
	/// A result of 1 from GetBuffDeBuff gives the blue line, and 0 gives the red line.
	/// </summary>
	public static string GetBuffLine(rtDataBuff buffData)
	{
		return (UIFuntion.GetBuffDeBuff(buffData) != 1) ? "Buff_00_LIne_Red" : "Buff_00_LIne_Blue";
	}

	/// <summary>
	/// Returns 1 or 0. The four types in the first test always give 0. Types other than attack
	/// speed and cooldown-down always give 1. For those two, the sign decides: 0.2 gives 1 and -0.2
	/// gives 0, so a slowed attack speed shows the red line.
	/// </summary>
	public static int GetBuffDeBuff(rtDataBuff buffData)
	{
		if (buffData.m_buffType == CommDefine.BUFF_TYPE.BT_ATTACK || buffData.m_buffType == CommDefine.BUFF_TYPE.BT_DEFENCE_UP || buffData.m_buffType == CommDefine.BUFF_TYPE.BT_SKILLATTACK || buffData.m_buffType == CommDefine.BUFF_TYPE.BT_MOVE_SPEED)
		{
			return 0;
		}
		if (buffData.m_buffType != CommDefine.BUFF_TYPE.BT_ATTACK_SPEED && buffData.m_buffType != CommDefine.BUFF_TYPE.BT_SKILL_COOLTIME_DOWN)
		{
			return 1;
		}
		return (buffData.m_buffValue >= 0f) ? 1 : 0;
	}

	/// <summary>
	/// Scratch buffer shared by every GetMeasureString call. Each call clears it first, so a caller
	/// must take the returned string before the next call. Two threads formatting at once would mix
	/// their output.
	/// </summary>
	public static StringBuilder g_strLocal = new StringBuilder(1024);

	public static StringBuilder g_strLocal1;
}
