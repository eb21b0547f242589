/*
 * Fills one main-ability row of the item detail popup: icon, name, the value at the current
 * enchant level and, when a next level exists, the value there. Each value is the equip's apply
 * rate times that enchant level's rate for the ability, shown as a percentage.
 */
using UnityEngine;

public class UIInventoryDetailNextUpgradeInfo : MonoBehaviour {

	public UISprite m_spriteIcon;
	public UILabel m_labelAbilityName;
	public UILabel m_labelCurAbilityValue;
	public UILabel m_labelNextAbilityValue;
	public GameObject m_objNextAbilityValueInfo;

	public void SetInfo(nonstopCommon.Data.rtDataEquip equipData, nonstopCommon.Data.rtDataEquipEnchant curEquipEnchantData, nonstopCommon.Data.rtDataEquipEnchant nextEquipEnchantData, nonstopCommon.CommDefine.MainAbilityType eAbilityType)
	{
		// Without current enchant data the row keeps whatever it showed before.
		if(curEquipEnchantData == null){
			return;
		}

		RUITools.SetSprite(m_spriteIcon, UIFuntion.GetMainAbilityIconName(eAbilityType), false);

		RUITools.SetLabelText(m_labelAbilityName, UIFuntion.GetMainAbilityString(eAbilityType));

		GlobalFuntion.strLocal.Clear();

		// Example: an apply rate of 0.5 and an attack rate of 1.2 give 0.6, which is formatted
		// from 60 followed by a percent sign.
		GlobalFuntion.strLocal.AppendFormat("{0}%", TelrariaFuntion.PositionalNumber(GetEquipMainAbilityValue(equipData, curEquipEnchantData, eAbilityType) * 100.0f));
		RUITools.SetLabelText(m_labelCurAbilityValue, GlobalFuntion.strLocal);

		//if next ability info
		RUITools.SetActive(m_objNextAbilityValueInfo, nextEquipEnchantData != null ? true : false);
		if(nextEquipEnchantData != null){
			GlobalFuntion.strLocal.Clear();

			// The next value uses the same apply rate with the next level's rate, so the two
			// labels differ only by the enchant rate.
			GlobalFuntion.strLocal.AppendFormat("{0}%", TelrariaFuntion.PositionalNumber(GetEquipMainAbilityValue(equipData, nextEquipEnchantData, eAbilityType) * 100.0f));
			RUITools.SetLabelText(m_labelNextAbilityValue, GlobalFuntion.strLocal);
		}
	}

	float GetEquipMainAbilityValue(nonstopCommon.Data.rtDataEquip equipData, nonstopCommon.Data.rtDataEquipEnchant equipEnchantData, nonstopCommon.CommDefine.MainAbilityType eAbilityType)
	{
		float fMainAbilityValue = 0.0f;
		// An ability type outside these four gives 0, and negative products are clamped to 0, so
		// no row shows a value below 0%.
		if(eAbilityType == nonstopCommon.CommDefine.MainAbilityType.MAT_Attack){
			fMainAbilityValue = equipData.m_AttackApplyRate * equipEnchantData.m_AttackRate;
		}else if (eAbilityType == nonstopCommon.CommDefine.MainAbilityType.MAT_Defence){
			fMainAbilityValue = equipData.m_DefenceApplyRate * equipEnchantData.m_DefenceRate;
		}else if (eAbilityType == nonstopCommon.CommDefine.MainAbilityType.MAT_SkillAttack){
			fMainAbilityValue = equipData.m_SkillAttackApplyRate * equipEnchantData.m_SkillAttackRate;
		}else if (eAbilityType == nonstopCommon.CommDefine.MainAbilityType.MAT_HP){
			fMainAbilityValue = equipData.m_HPApplyRate * equipEnchantData.m_HPRate;
		}

		if(fMainAbilityValue < 0.0f){
			fMainAbilityValue = 0.0f;
		}

		return fMainAbilityValue;
	}
}
