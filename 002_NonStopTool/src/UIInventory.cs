/*
 * Drives the inventory screen. It stores the player's game and unit info, passes them to an item
 * list and a hero equipment panel, and turns their clicks into the outer callbacks given to Init.
 * Init must run before SetInfo, and SetInfo must run before InitWindow or any tab click, because
 * later steps read the stored info and the selected tab. Selecting a tab sorts the list, deletes
 * that tab's new-item markers from the game info and redraws every tab's mark. Upgrade and reroll
 * requests from the detail popup pass a gem check first, and Update slides the hero panel while
 * its fader runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using nonstopCommon.Data;

public class UIInventory : MonoBehaviour {
	/// <summary>
	/// Player data stored by SetInfo; the tab marker logic reads and changes its new-item list, so
	/// it must be set before any tab logic runs.
	/// </summary>
	PlayerGameInfo m_getPlayerGameInfo = null;
	PlayerUnitInfo m_getPlayerUnitInfo = null;
	public UIHeroEquipWindow 		m_HeroEquip;

	public UIButton 				m_btnLeft;
	public UIButton 				m_btnRight;

	public Camera m_cameraEffect;
	public UIInventoryTabWindow[] m_Tab;
	/// <summary>
	/// Current tab button, compared by reference; null until the first OnClickTab.
	/// </summary>
	UIInventoryTab m_SelectTab = null;
	/// <summary>
	/// Item chosen in the list and read only by the sell button; OnClickTab resets it to null.
	/// </summary>
	ItemInfo m_SelectItemInfo = null;
	public UIInventoryItemList m_InventoryItemList;

	public GameObject m_objInventory;
	public UILabel[] m_labelLocalize;

	/// <summary>
	/// Outer callbacks stored by Init; each one is checked for null before it is called.
	/// </summary>
	NonStopEventListenerItemInfoParam OnItemEnchantStartEvent = null;
	NonStopEventListenerItemInfoParam OnItemOptionChangeDoneEvent = null;
	NonStopEventListenerItemInfoAndBoolParam OnItemEquipUnEquipEvent = null;
	NonStopEventListenerItemInfoParam OnItemSellEvent = null;
	NonStopEventListenerCheckGoods OnCheckGoodsEvent = null;
	NonStopEventListener OnUpdateExclamationEquipItemEvent = null;

	/// <summary>
	/// Drives the hero panel's local x from Update: it moves to 0 after OnClickLeft and to -338
	/// after OnClickRight.
	/// </summary>
	Fader					m_faderHeroWindow = new Fader();

	void Awake()
	{
		SetLocalize();
	}
	void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_Name");
	}

	public void OnLanguageChange()
	{
		SetLocalize();

		m_InventoryItemList.OnLanguageChange();
		m_HeroEquip.OnLanguageChange();
	}

	//#region Init
	
	public void Init(NonStopEventListenerItemInfoParam itemEnchantStartEvent, NonStopEventListenerItemInfoParam itemOptionChangeDoneEvent, NonStopEventListenerItemInfoAndBoolParam itemEquipUnEquipEvent, NonStopEventListenerCheckGoods checkGoodsEvent, NonStopEventListener updateExclamationEquipItemEvent, NonStopEventListenerMainAbilityTypeDoubleParam fixedEnchantEvent, NonStopEventListenerItemInfoParam itemSellEvent)
	{
		OnItemEnchantStartEvent = itemEnchantStartEvent;
		OnItemOptionChangeDoneEvent = itemOptionChangeDoneEvent;
		OnItemEquipUnEquipEvent = itemEquipUnEquipEvent;
		OnItemSellEvent = itemSellEvent;

		OnCheckGoodsEvent = checkGoodsEvent;

		OnUpdateExclamationEquipItemEvent = updateExclamationEquipItemEvent;

		// The list reports equip, detail and selection clicks back into this class.
		m_InventoryItemList.Init(new NonStopEventListenerUIInventoryItemParam(OnClickItemEquip), new NonStopEventListenerUIInventoryItemParam(OnClickShowItemDetailInfo), new NonStopEventListenerUIInventoryItemParam(OnSelectInventoryItem));

		// Expanding the model hides the inventory through OnExpandModel; the second slot is passed
		// as null.
		m_HeroEquip.Init(new NonStopEventListenerBoolParam(OnExpandModel), null, fixedEnchantEvent);
	}
	
	public void SetInfo(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo)
	{
		m_getPlayerGameInfo = gameInfo;
		m_getPlayerUnitInfo = unitInfo;

		m_HeroEquip.SetInfo(m_getPlayerGameInfo, m_getPlayerUnitInfo, true);

		m_InventoryItemList.SetItemData(m_getPlayerGameInfo, m_getPlayerUnitInfo);

		// OnClickTab returns early when its tab is already selected, so in that case the list is
		// re-sorted here to pick up the new data. Otherwise the first tab is selected, which also
		// sorts. Either way SetInfo ends on the first tab.
		if(m_Tab[0].m_TabButton == m_SelectTab){
			m_InventoryItemList.SetInventorySort(m_SelectTab.m_eInventoryTabType);
		}
		else{
			OnClickTab(m_Tab[0].m_TabButton);
		}

		UpdateTabExclamationEquipItemIcon();

		// When OnClickTab was taken above, the selected tab's markers are cleared twice in one
		// SetInfo.
		HideExclamationEquipItem();
	}
	//#endregion

	void Update()
	{
		// Each frame the fader advances by the frame time, and its value becomes the panel's local
		// x. Example: after OnClickRight from x 0, x eases to -338 over 0.5 s.
		if(m_faderHeroWindow.IsDoing()){
			m_faderHeroWindow.Update(Time.deltaTime);

			Vector3 vecPos = m_HeroEquip.transform.localPosition;
			vecPos.x = m_faderHeroWindow.GetCurValue();
			m_HeroEquip.transform.localPosition = vecPos;

			// An enabled right button means the last move was OnClickLeft, so the next panel is
			// turned off once the slide back to 0 ends. After a right slide it stays on, because
			// OnClickRight turned it on before moving.
			if(m_faderHeroWindow.IsDoing() == false && m_btnRight.enabled == true){
				m_HeroEquip.SetNextActive(false);
			}
		}
	}

	/// <summary>
	/// bAllRefresh goes only to the list; the hero panel and tab marks are refreshed in full every
	/// time.
	/// </summary>
	public void RefreshItemInfo(bool bAllRefresh)
	{
		m_InventoryItemList.RefreshItemInfo(bAllRefresh);
		UpdateBaseAbilityInfo();

		UpdateTabExclamationEquipItemIcon();

		HideExclamationEquipItem();
	}

	void UpdateBaseAbilityInfo()
	{
		m_HeroEquip.RefreshEquipItemInfo(m_getPlayerGameInfo, m_getPlayerUnitInfo);
	}

	void UpdateNewItem()
	{
	}

	/// <summary>
	/// Resets the page to the left without animation: the fader value and panel x are set to 0, and
	/// the buttons are set as after OnClickLeft. Needs SetInfo first, because
	/// HideExclamationEquipItem reads the selected tab and the game info.
	/// </summary>
	public void InitWindow()
	{
		m_HeroEquip.Open();

		HideExclamationEquipItem();

		m_faderHeroWindow.SetCurValue(0);
		m_HeroEquip.transform.localPosition = Vector3.zero;
		m_btnLeft.normalSprite = "Btn_PageScroll_Off";
		m_btnRight.normalSprite = "Btn_PageScroll_On";
		m_btnLeft.enabled = false;
		m_btnRight.enabled = true;

		m_HeroEquip.SetNextActive(false);
	}
	void UpdateTabExclamationEquipItemIcon()
	{
		// Each tab's mark is recomputed from the game info's new-item list.
		for(int i = 0, iMax = m_Tab.Length; i < iMax; ++ i){

			m_Tab[i].m_TabButton.SetExclamationActive(IsExclamationEquipItem(m_Tab[i].m_TabButton.m_eInventoryTabType));
		}
	}
	/// <summary>
	/// Maps stored new-item markers to tabs. EDT_WEAPON marks the weapon tab. The other tab, or any
	/// unlisted marker, never shows a mark. An empty list returns false.
	/// </summary>
	bool IsExclamationEquipItem(UIInventoryTabType tabType)
	{
		// Returns on the first list entry that matches the tab; UITT_OTHER matches no entry.
		// Example: the list [EDT_HELMET, EDT_WINGS] gives true for UITT_WINGS at the second entry,
		// and false for UITT_WEAPON after both entries are scanned.
		for(int i = 0, iMax = m_getPlayerGameInfo.m_listExclamationEquipItemType.Count; i < iMax; ++ i){
			if(m_getPlayerGameInfo.m_listExclamationEquipItemType[i] == nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_WEAPON
			   && tabType == UIInventoryTabType.UITT_WEAPON)
			{
				return true;
			}else if (m_getPlayerGameInfo.m_listExclamationEquipItemType[i] ==  nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_HELMET
			          && tabType == UIInventoryTabType.UITT_HELMET)
			{
				return true;
			}else if (m_getPlayerGameInfo.m_listExclamationEquipItemType[i] ==  nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_ARMOR
			          && tabType == UIInventoryTabType.UITT_ARMOR)
			{
				return true;
			}else if (m_getPlayerGameInfo.m_listExclamationEquipItemType[i] ==  nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_GLOVES
			          && tabType == UIInventoryTabType.UITT_GLOVES)
			{
				return true;
			}else if (m_getPlayerGameInfo.m_listExclamationEquipItemType[i] ==  nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_SHOES
			          && tabType == UIInventoryTabType.UITT_SHOES)
			{
				return true;
			}else if (m_getPlayerGameInfo.m_listExclamationEquipItemType[i] ==  nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_WINGS
			          && tabType == UIInventoryTabType.UITT_WINGS)
			{
				return true;
			}
		}

		return false;
	}
	void HideExclamationEquipItem()
	{
		// Viewing a tab uses up its new-item markers. The tab type is mapped to the matching equip
		// type, and that type is deleted from the game info; UITT_OTHER deletes nothing. This runs
		// on every SetInfo, RefreshItemInfo, InitWindow and tab change.
		if(m_SelectTab.m_eInventoryTabType == UIInventoryTabType.UITT_WEAPON){
			m_getPlayerGameInfo.DelNewGetEquipItem(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_WEAPON);
		}else if (m_SelectTab.m_eInventoryTabType == UIInventoryTabType.UITT_HELMET){
			m_getPlayerGameInfo.DelNewGetEquipItem(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_HELMET);
		}else if (m_SelectTab.m_eInventoryTabType == UIInventoryTabType.UITT_ARMOR){
			m_getPlayerGameInfo.DelNewGetEquipItem(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_ARMOR);
		}else if (m_SelectTab.m_eInventoryTabType == UIInventoryTabType.UITT_GLOVES){
			m_getPlayerGameInfo.DelNewGetEquipItem(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_GLOVES);
		}else if (m_SelectTab.m_eInventoryTabType == UIInventoryTabType.UITT_SHOES){
			m_getPlayerGameInfo.DelNewGetEquipItem(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_SHOES);
		}else if (m_SelectTab.m_eInventoryTabType == UIInventoryTabType.UITT_WINGS){
			m_getPlayerGameInfo.DelNewGetEquipItem(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_WINGS);
		}else if (m_SelectTab.m_eInventoryTabType == UIInventoryTabType.UITT_OTHER){
		}

		// Tab marks and the outer listener are updated after the delete, so they see the changed
		// list.
		UpdateTabExclamationEquipItemIcon();

		if(OnUpdateExclamationEquipItemEvent != null){
			OnUpdateExclamationEquipItemEvent();
		}
	}


	public void OnClickTab(UIInventoryTab tab)
	{
		if(m_SelectTab == tab)
		{
			return;
		}

		// The passed tab is selected, and every other button in m_Tab is deselected.
		m_SelectTab = tab;
		for(int i = 0,iMax = m_Tab.Length; i < iMax; ++i)
		{
			if(m_Tab[i].m_TabButton != tab)
			{
				m_Tab[i].m_TabButton.SetSelect(false);
			}else{
				m_Tab[i].m_TabButton.SetSelect(true);
			}
		}

		m_InventoryItemList.SetInventorySort(m_SelectTab.m_eInventoryTabType);

		HideExclamationEquipItem();

		// Clears the list selection, so the sell button and the hero comparison no longer point at
		// an item from the previous tab.
		OnSelectInventoryItem(null);
	}

	void OnExpandModel(bool bExpand)
	{
		// The inventory object is shown only while the model is not expanded.
		RUITools.SetActive(m_objInventory, !bExpand);
	}
	public void OnClickExpandModel()
	{
		m_HeroEquip.ChangeExpandModel(false);
	}

	public void OnClickLeft()
	{
		m_btnLeft.normalSprite = "Btn_PageScroll_Off";
		m_btnRight.normalSprite = "Btn_PageScroll_On";
		m_btnLeft.enabled = false;
		m_btnRight.enabled = true;

		// Slides back from wherever the panel is now, so a click during a slide reverses it
		// smoothly; Update turns the next panel off once this slide ends.
		m_faderHeroWindow.Start(m_faderHeroWindow.GetCurValue(), 0.0f, 0.5f, TelrariaMath.EaseType.easeInOutQuad);
	}

	public void OnClickRight()
	{
		m_btnLeft.normalSprite = "Btn_PageScroll_On";
		m_btnRight.normalSprite = "Btn_PageScroll_Off";
		m_btnLeft.enabled = true;
		m_btnRight.enabled = false;

		// The next panel is turned on before the slide, so it is visible while moving.
		m_HeroEquip.SetNextActive(true);
		m_faderHeroWindow.Start(m_faderHeroWindow.GetCurValue(), -338.0f, 0.5f, TelrariaMath.EaseType.easeInOutQuad);
	}
	void OnSelectItem(ItemInfo selectItem)
	{
		if(selectItem == null)
		{
			return;
		}
	}

	public void OnClickItemSell()
	{
		// Does nothing until a list item that has item info is selected.
		if(m_SelectItemInfo != null && OnItemSellEvent != null){
			OnItemSellEvent(m_SelectItemInfo);
		}
	}

	/// <summary>
	/// Reroll flow. An item whose first sub-ability count is missing or zero gets an error message,
	/// and the hold screen is released. If gems are short, or there is no goods check, the hold screen
	/// is released and nothing happens. Otherwise a yes/no box asks for confirmation.
	/// </summary>
	public void OnClickItemOptionChange(UIInventoryDetailInfo item)
	{
		EquipItemInfo equipItem = (EquipItemInfo)item.GetItemInfo();
		// A reroll needs the equip data's first sub-ability count to be above zero; the same test
		// enables the popup's option button.
		if(equipItem.GetEquipData().m_SubAbilityCount == null || equipItem.GetEquipData().m_SubAbilityCount.Length == 0 || equipItem.GetEquipData().m_SubAbilityCount[0] == 0){

			stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_EquipOptionChange_Able_Error"), false);
			PopUpManager.Instance.OpenMessageBox(messageData);

			item.DoneHoldScreen();

			return;
		}

		if(OnCheckGoodsEvent != null){
			// The cost is the current enchant level's sub-ability change cost in gems. A failed
			// check, or no check callback at all, only releases the hold screen.
			if(OnCheckGoodsEvent(nonstopCommon.CommDefine.GOODS_TYPE.GT_GEM, equipItem.GetEquipEnchantData().m_SubAbilityChangeCost, true) == false){
				
				item.DoneHoldScreen();

				return;
			}
		}else{

			item.DoneHoldScreen();

			return;
		}

		// The hold screen stays up while the yes/no box is open; the box's buttons route to
		// OnOptionChangeDone or OnOptionChangeCancle.
		UIMessageBox messageBox = (UIMessageBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO, false);
		messageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_EquipOptionChange_Name"), NonStopDataManager.ToLocalize("$strKey_UI_EquipOptionChange_Question"), string.Empty, OnOptionChangeDone, OnOptionChangeCancle);
	}

	void OnOptionChangeDone(UIMessageBox box)
	{
		box.Close();

		// The detail popup is fetched again through the popup manager instead of being kept from
		// the click. If one is returned, its item goes to the outer callback and its view is
		// redrawn. The list and hero panel are refreshed even when none is returned.
		UIInventoryDetailInfo uiInventoryDetailInfo = (UIInventoryDetailInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_INVENTORY_DETAIL_INFO, false);
		if(uiInventoryDetailInfo != null){

			if(OnItemOptionChangeDoneEvent != null){
				OnItemOptionChangeDoneEvent(uiInventoryDetailInfo.GetItemInfo());
			}

			uiInventoryDetailInfo.RefreshItemInfo();
		}

		RefreshItemInfo(false);

		stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_EquipOptionChange_Success"), false);
		PopUpManager.Instance.OpenMessageBox(messageData);
	}

	void OnOptionChangeCancle(UIMessageBox box)
	{
		box.Close();
		// Cancel only closes the box and releases the detail popup's hold screen.
		UIInventoryDetailInfo uiInventoryDetailInfo = (UIInventoryDetailInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_INVENTORY_DETAIL_INFO, false);
		if(uiInventoryDetailInfo != null){
			uiInventoryDetailInfo.DoneHoldScreen();
		}
	}

	/// <summary>
	/// Upgrade flow. Gems are checked against the current level's enchant cost. The start callback
	/// runs before the effect, so the wait below gives it time to apply the new level.
	/// </summary>
	public void OnClickItemEnchant(UIInventoryDetailInfo item)
	{
		// 강화
		EquipItemInfo equipItem = (EquipItemInfo)item.GetItemInfo();

		if(OnCheckGoodsEvent != null){
			// The check uses the enchant cost of the item's current level.
			if(OnCheckGoodsEvent(nonstopCommon.CommDefine.GOODS_TYPE.GT_GEM, equipItem.GetEquipEnchantData().m_EnchantCost, true) == false){
				
				item.DoneHoldScreen();

				return;
			}
		}else{

			item.DoneHoldScreen();

			return;
		}

		// The outer start callback runs before the effect and the delayed refresh, so the redraws
		// below show its result.
		if(OnItemEnchantStartEvent != null){
			OnItemEnchantStartEvent(item.GetItemInfo());
		}

		item.ShowEnchantEffect();

		StartCoroutine(EnchantEffect(item));
	}

	IEnumerator EnchantEffect(UIInventoryDetailInfo item)
	{
		// Waits 1 second of scaled game time, so the effect plays before the views redraw.
		yield return new WaitForSeconds(1.0f);

		RefreshItemInfo(false);

		if(item != null){

			item.DoneHoldScreen();

			item.RefreshItemInfo();
		}

		// The shared string builder is cleared before formatting. The level shown is read after
		// the refresh, so it is the item's level at that point.
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_ItemEnchant_Success"), item.GetItemInfo().GetItemLevel());
		stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString(), false);
		PopUpManager.Instance.OpenMessageBox(messageData);
	}

	public void OnItemsEnchantInfoUpdate()
	{
		UpdateBaseAbilityInfo();
	}

	public void OnClickItemEquip(UIInventoryItem item)
	{
		// Items without item info cannot be equipped. The equip callback always gets true, and the
		// sound plays even when there is no callback.
		if(item.GetItemInfo() == null)
		{
			return;
		}

		if(OnItemEquipUnEquipEvent != null){
			OnItemEquipUnEquipEvent(item.GetItemInfo(), true);
		}

		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_Equip", false, false, false);
	}

	public void OnClickShowItemDetailInfo(UIInventoryItem item)
	{
		// Owned items fill the popup from item info. For an item with no info, SetInfo stores null
		// and returns, and SetData shows the item's static data instead.
		UIInventoryDetailInfo uiInventoryDetailInfo = (UIInventoryDetailInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_INVENTORY_DETAIL_INFO, false);
		uiInventoryDetailInfo.SetInfo(item.GetItemInfo());

		if(item.GetItemInfo() == null){
			uiInventoryDetailInfo.SetData(item.GetItemData());
		}

		// Wires the popup's equip, upgrade and reroll buttons back into this class.
		uiInventoryDetailInfo.SetEvent(new NonStopEventListenerUIInventoryItemParam(OnClickItemEquip), new NonStopEventListenerUIInventoryDetailInfoParam(OnClickItemEnchant), new NonStopEventListenerUIInventoryDetailInfoParam(OnClickItemOptionChange));
	}
	
	public void OnSelectInventoryItem(UIInventoryItem item)
	{
		// A null item clears both the selection and the hero panel's comparison.
		ItemInfo selectItemInfo = null;
		if(item != null){
			selectItemInfo = item.GetItemInfo();
		}
		m_SelectItemInfo = selectItemInfo;
		m_HeroEquip.SetCompareAbilityItem(selectItemInfo);
	}
}
