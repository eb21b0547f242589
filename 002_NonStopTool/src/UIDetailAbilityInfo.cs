using nonstopCommon;
using UnityEngine;

/// <summary>
/// Pop-up that lists each character stat with its total and its per-source parts.
/// </summary>
public class UIDetailAbilityInfo : UIPopUp
{
	/// <summary>
	/// 능력치의 상세정보가 보이는 리스트
	/// </summary>
	public UIDetailAbilityInfoList m_UIDetailAbilityList;

	/// <summary>
	/// 현재 PopUI의 ID값을 받아옵니다.
	/// </summary>
	/// <returns>현재 PopUI의 ID값</returns>
	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_DETAIL_ABILITY_INFO;
	}

	/// <summary>
	/// UI의 라벨의 스트링을 각 언어에 맞게 세팅 해줍니다.
	/// </summary>
	protected override void SetLocalize()
	{
		//	strKey_UI_Inventory_AbilityDetailInfo
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_AbilityDetailInfo");

		//	strKey_UI_Inventory_AbilityValueInfo
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_AbilityValueInfo");
	}

	/// <summary>
	/// 능력치 정보를 셋팅해줍니다.
	/// </summary>
	/// <param name="unitInfo">능력치 정보</param>
	public void SetInfo(PlayerUnitInfo unitInfo)
	{
		m_UIDetailAbilityList.SetInfo(unitInfo);
	}
}
