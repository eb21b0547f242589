/*
 * Shows one item in a popup, either an owned ItemInfo or a static rtDataItem, and turns its
 * upgrade, reroll and equip buttons into the callbacks set by SetEvent. SetInfo or SetData stores
 * the item and redraws, and RefreshItemInfo prefers the ItemInfo when both are set.
 * AbilityUpgradeInfo rebuilds the sub-ability text, fills one row per main ability from a pool of
 * row objects, and sets which buttons are disabled and the two prices. Upgrade and reroll clicks
 * raise a hold screen that only DoneHoldScreen or OpenWindow lowers.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIInventoryDetailInfo : UIPopUp {
	ItemInfo m_ItemInfo = null;
	/// <summary>
	/// Static item data, used only while m_ItemInfo is null.
	/// </summary>
	nonstopCommon.Data.rtDataItem m_ItemData = null;

	public UIInventoryItem m_InventoryItem;
	public UIInventoryDetailNextUpgradeInfo[] m_NextUpgradeAbilityInfo;
	public UILabel m_labelSubAbilityInfo;

	public UILabel m_labelUpgradePrice;
	public UILabel m_labelOptionChangePrice;
	public GameObject m_objUpgradeDisable;
	public GameObject m_objOptionChangeDisable;
	public GameObject m_objEquipDisable;

	public UIClickSound m_UIClickSoundUpgrade;
	public UIClickSound m_UIClickSoundOptionChange;
	public UIClickSound m_UIClickEquip;

	public GameObject m_objAbilityTipButton;
	public GameObject m_objAbilityTip;
	public UILabel m_labelAbilityTip;
	public UIButtonPress m_UIAbilityTipPress;

	/// <summary>
	/// Blocks input while an upgrade or reroll is being handled.
	/// </summary>
	public GameObject m_objHoldScreen;

	NonStopEventListenerUIInventoryItemParam OnEquipItemEvent = null;
	NonStopEventListenerUIInventoryDetailInfoParam OnItemEnchantStartEvent = null;
	NonStopEventListenerUIInventoryDetailInfoParam OnItemOptionChangeDoneEvent = null;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_INVENTORY_DETAIL_INFO;
	}

	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Upgrade");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_Change_Option");
		m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_Equip");
	}

	public void SetEvent(NonStopEventListenerUIInventoryItemParam equipItemEvent, NonStopEventListenerUIInventoryDetailInfoParam itemEnchantStartEvent, NonStopEventListenerUIInventoryDetailInfoParam itemOptionChangeDoneEvent)
	{
		OnEquipItemEvent = equipItemEvent;
		OnItemEnchantStartEvent = itemEnchantStartEvent;
		OnItemOptionChangeDoneEvent = itemOptionChangeDoneEvent;

		// The tip is shown only while its button is held down.
		m_UIAbilityTipPress.SetEvent(new NonStopEventListenerBoolParam(OnPressAbilityTip));
	}

	public void SetInfo(ItemInfo itemInfo)
	{
		m_ItemInfo = itemInfo;
		if(m_ItemInfo == null)
		{
			return;
		}

		RefreshItemInfo();
	}

	public void SetData(nonstopCommon.Data.rtDataItem itemData)
	{
		m_ItemData = itemData;
		if(m_ItemData == null)
		{
			return;
		}
		
		RefreshItemInfo();
	}

	public void RefreshItemInfo()
	{
		if(m_ItemInfo != null)
		{
			m_InventoryItem.SetInfo(m_ItemInfo);
		}else if(m_ItemData != null){
			m_InventoryItem.SetData(m_ItemData);
			// Static data has no level of its own, so the level label is set to Lv.1, matching the
			// level-1 enchant data used below.
			RUITools.SetLabelText(m_InventoryItem.m_labelLevel, "Lv.1");
		}

		AbilityUpgradeInfo();
	}

	void AbilityUpgradeInfo()
	{
		// Everything is hidden and cleared first, because rows are claimed by finding the first
		// inactive one. Rows left on from a previous item would push new rows into later slots or
		// crowd them out.
		RUITools.SetActive(m_objAbilityTipButton, false);
		RUITools.SetActive(m_objAbilityTip, false);
		for(int i = 0; i < m_NextUpgradeAbilityInfo.Length; ++i){
			RUITools.SetActive(m_NextUpgradeAbilityInfo[i], false);
		}
		RUITools.SetLabelText(m_labelSubAbilityInfo, string.Empty);

		rtDataEquipEnchant equipEnchantData = null;
		rtDataEquipEnchant nextEquipEnchantData = null;
		rtDataEquip equipData = null;

		bool bEquipItemEnchant = false;
		bool bEquipSubAbilityEnchant = false;

		if(m_ItemInfo != null)
		{
			if(m_ItemInfo.GetItemType() == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP){

				EquipItemInfo equipItemInfo = (EquipItemInfo)m_ItemInfo;

				equipEnchantData = equipItemInfo.GetEquipEnchantData();
				equipData = equipItemInfo.GetEquipData();
				// Enchant data for the next level; null when no entry exists, which disables
				// upgrade and reroll below. Example: a level 3 item looks up its grade at level 4.
				nextEquipEnchantData = ItemManager.GetEquipEnchantData(equipItemInfo.GetEquipGrade(), equipItemInfo.GetItemLevel()+1);

				GlobalFuntion.strLocal.Clear();
				int iCountSubAbility = equipItemInfo.GetEquipItemInfo().m_listSubAbility.Count;
				for(int i = 0; i < iCountSubAbility; ++i)
				{
					if(i > 0){
						GlobalFuntion.strLocal.Append("\n");
					}

					UIFuntion.stUIAbilityString stUIAbility = UIFuntion.GetAbilityStringAndValueString(equipItemInfo.GetEquipItemInfo().m_listSubAbility[i].m_eAbilityType, equipItemInfo.GetEquipItemInfo().m_listSubAbility[i].m_fValue, true);
					// Each sub-ability becomes one line "Name +ValueMark", and the lines are
					// joined by newlines in the shared builder.
					GlobalFuntion.strLocal.AppendFormat("{0} +{1}{2}", stUIAbility.m_strName, stUIAbility.m_strValue, stUIAbility.m_strMark);
				}

				RUITools.SetLabelText(m_labelSubAbilityInfo, GlobalFuntion.strLocal);

				RUITools.SetLabelText(m_labelAbilityTip, NonStopDataManager.ToLocalize(equipData.m_strEquipDescription));

				RUITools.SetActive(m_objAbilityTipButton, iCountSubAbility > 0);

				// Upgrade needs the enchant-count rate at 1.0 or more.
				bEquipItemEnchant = equipItemInfo.GetRateEnchantCount() >= 1.0f;

				if(equipData.m_SubAbilityCount != null && equipData.m_SubAbilityCount.Length > 0 && equipData.m_SubAbilityCount[0] > 0){
					bEquipSubAbilityEnchant = true;
				}
			}
		}else if(m_ItemData != null){

			if(m_ItemData.m_itemType == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP){

				equipData = (rtDataEquip)m_ItemData;

				// Static data is shown at level 1 with no next level, so upgrade and reroll stay
				// disabled and only the prices show. Its description fills the sub-ability label.
				equipEnchantData = ItemManager.GetEquipEnchantData(equipData.m_Grade, 1);

				RUITools.SetLabelText(m_labelSubAbilityInfo, NonStopDataManager.ToLocalize(equipData.m_strEquipDescription));
			}
		}

		// Non-equip items return here, before any row, button state or price is set.
		if(equipData == null)
		{
			// ItemInfo가 장비가 아닐경우..
			return;
		}

		// Rows are claimed in the order Attack, Defence, SkillAttack, HP, one for each ability
		// with a positive apply rate.
		if(equipData.m_AttackApplyRate > 0.0f){
			SetAbilityUpgradeInfo(equipData, equipEnchantData, nextEquipEnchantData, nonstopCommon.CommDefine.MainAbilityType.MAT_Attack);
		}
		if(equipData.m_DefenceApplyRate > 0.0f){
			SetAbilityUpgradeInfo(equipData, equipEnchantData, nextEquipEnchantData, nonstopCommon.CommDefine.MainAbilityType.MAT_Defence);
		}
		if(equipData.m_SkillAttackApplyRate > 0.0f){
			SetAbilityUpgradeInfo(equipData, equipEnchantData, nextEquipEnchantData, nonstopCommon.CommDefine.MainAbilityType.MAT_SkillAttack);
		}
		if(equipData.m_HPApplyRate > 0.0f){
			SetAbilityUpgradeInfo(equipData, equipEnchantData, nextEquipEnchantData, nonstopCommon.CommDefine.MainAbilityType.MAT_HP);
		}

		RUITools.SetActive(m_objUpgradeDisable, nextEquipEnchantData == null || bEquipItemEnchant == false);
		RUITools.SetActive(m_objOptionChangeDisable, nextEquipEnchantData == null || bEquipSubAbilityEnchant == false);
		// Equip is disabled without item info or when the item is already equipped; each click
		// sound mirrors its button's disabled state.
		RUITools.SetActive(m_objEquipDisable, m_ItemInfo == null || (m_ItemInfo != null && m_ItemInfo.GetEquiped()));

		m_UIClickSoundUpgrade.SetEnable(nextEquipEnchantData != null && bEquipItemEnchant);
		m_UIClickSoundOptionChange.SetEnable(nextEquipEnchantData != null && bEquipSubAbilityEnchant);
		m_UIClickEquip.SetEnable((m_ItemInfo == null || (m_ItemInfo != null && m_ItemInfo.GetEquiped())) == false);

		// Prices come from the current level's enchant data, or 0 when there is none.
		RUITools.SetLabelText(m_labelUpgradePrice, (equipEnchantData != null ? TelrariaFuntion.PositionalNumber(equipEnchantData.m_EnchantCost):"0"));
		RUITools.SetLabelText(m_labelOptionChangePrice, (equipEnchantData != null ? TelrariaFuntion.PositionalNumber(equipEnchantData.m_SubAbilityChangeCost) : "0"));

	}

	void SetAbilityUpgradeInfo(rtDataEquip equipData, rtDataEquipEnchant curEquipEnchantData, rtDataEquipEnchant nextEquipEnchantData, nonstopCommon.CommDefine.MainAbilityType eAbilityType)
	{
		UIInventoryDetailNextUpgradeInfo upgradeAbility = null;
		// Takes the first inactive row and activates it; when every row is in use, the ability is
		// not shown.
		for(int i = 0; i < m_NextUpgradeAbilityInfo.Length; ++i){
			if(RUITools.GetActive(m_NextUpgradeAbilityInfo[i]) == false){
				RUITools.SetActive(m_NextUpgradeAbilityInfo[i], true);
				upgradeAbility = m_NextUpgradeAbilityInfo[i];
				break;
			}
		}

		if(upgradeAbility != null)
		{
			upgradeAbility.SetInfo(equipData, curEquipEnchantData, nextEquipEnchantData, eAbilityType);
		}
	}

	public override void OpenWindow()
	{
		base.OpenWindow();

		// Every opening starts with the hold screen down.
		DoneHoldScreen();
	}
	public void OnClickUpgrade()
	{
		if(OnItemEnchantStartEvent != null){
			// The hold screen goes up only when a callback will handle the click, and that handler
			// must lower it.
			RUITools.SetActive(m_objHoldScreen, true);
			OnItemEnchantStartEvent(this);
		}
	}

	public void OnClickOptionChange()
	{
		if(OnItemOptionChangeDoneEvent != null){
			RUITools.SetActive(m_objHoldScreen, true);
			OnItemOptionChangeDoneEvent(this);
		}
	}

	public void OnClickEquip()
	{
		if(OnEquipItemEvent != null){
			// Passes the shown item widget, and closes the popup only when a callback is set.
			OnEquipItemEvent(m_InventoryItem);
			Close();
		}
	}

	public void OnPressAbilityTip(bool bPress)
	{
		RUITools.SetActive(m_objAbilityTip, bPress);
	}

	public ItemInfo GetItemInfo()
	{
		return m_ItemInfo;
	}

	public void DoneHoldScreen()
	{
		RUITools.SetActive(m_objHoldScreen, false);
	}

	public void ShowEnchantEffect()
	{
		m_InventoryItem.ShowEnchantEffect();
		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_equipment_upgrade", false, false, false);
	}
}
