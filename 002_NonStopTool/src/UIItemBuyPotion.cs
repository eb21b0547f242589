/*
 * Shows the potion purchase entry together with a selector for the auto-potion rate. SetInfo binds
 * the shop row, the item, the game info and the buy listener. It then fills the description with
 * the item value as a percent and writes three rate labels. Finally it marks the saved rate index.
 * OnToggleCheck writes the chosen index back into the game info. A click while enabled requests
 * one potion and plays the buy effect.
 */
using nonstopCommon.Data;
using nonstopCommon;
using static nonstopCommon.CommDefine;
using UnityEngine;

public class UIItemBuyPotion : UIItemBuy
{
	private NonStopEventListeneItemBuyCountParam OnItemBuyEvent;

	private PlayerGameInfo m_getPlayerGameInfo;

	public UILabel[] m_labelLocalize;

	public GameObject[] m_objAutoCheck;

	protected override void SetLocalize()
	{
		RUITools.SetLabelText(m_labelName, NonStopDataManager.ToLocalize("$strKey_potion_1"));
		// Slots 0 and 1 hold fixed captions and slots 2 to 4 receive the rates in SetInfo, so the
		// array needs at least five labels.
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Item_PotionAuto");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_NotUse");
	}

	public override void OnLanguageChange()
	{
		base.OnLanguageChange();
		SetLocalize();
		SetItemDescription();
	}

	public void SetInfo(rtDataShop shopData, ItemInfo itemInfo, PlayerGameInfo gameInfo, NonStopEventListeneItemBuyCountParam itemBuyEvent)
	{
		SetInfo(shopData, itemInfo);
		OnItemBuyEvent = itemBuyEvent;
		m_getPlayerGameInfo = gameInfo;
		GameItemInfo gameItemInfo = (GameItemInfo)itemInfo;
		m_CountAnimation.SetMaxCount(gameItemInfo.GetItemCount());
		SetItemDescription();
		// i runs from 1 to 3, and rate i goes to label i+1. For example, a rate of 0.3 appears as
		// "30%".
		for (int i = 1; i < 4; i++)
		{
			GlobalFuntion.strLocal.Clear();
			GlobalFuntion.strLocal.AppendFormat("{0}%", m_getPlayerGameInfo.GetAutoPotionRate((byte)i) * 100f);
			RUITools.SetLabelText(m_labelLocalize[i + 1], GlobalFuntion.strLocal);
		}
		// The saved index picks which check object shows, matching the index that OnToggleCheck
		// stores.
		SetToggleCheck(m_getPlayerGameInfo.GetCurAutoPotionRateIndex());
	}

	private void SetItemDescription()
	{
		GameItemInfo gameItemInfo = (GameItemInfo)m_ItemInfo;
		GlobalFuntion.strLocal.Clear();
		// The item value is treated as a fraction and scaled to a percent, so 0.25 becomes 25 in
		// the formatted text.
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Item_PotionDescription"), gameItemInfo.GetItemValue() * 100f);
		RUITools.SetLabelText(m_labelDescription, GlobalFuntion.strLocal);
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Item_BuyCount"), m_rtShopData.m_BuyItemCount);
		RUITools.SetLabelText(m_labelBuyCount, GlobalFuntion.strLocal);
	}

	protected override void Update()
	{
		m_CountAnimation.SetMaxCount(m_ItemInfo.GetItemCount());
	}

	public void OnToggleCheck(GameObject objSelect)
	{
		for (int i = 0; i < m_objAutoCheck.Length; i++)
		{
			// Only the object that matches is shown and its index saved. If objSelect matches none
			// of them, every check is hidden and nothing is saved.
			if (m_objAutoCheck[i] == objSelect)
			{
				RUITools.SetActive(m_objAutoCheck[i], true);
				m_getPlayerGameInfo.SetAutoPotionRateIndex((byte)i);
			}
			else
			{
				RUITools.SetActive(m_objAutoCheck[i], false);
			}
		}
	}

	public void SetToggleCheck(int nIndex)
	{
		for (int i = 0; i < m_objAutoCheck.Length; i++)
		{
			// An index outside the array hides every check object.
			RUITools.SetActive(m_objAutoCheck[i], i == nIndex);
		}
	}

	public override void OnClickBuy()
	{
		if (OnItemBuyEvent != null && m_bBuyEnable)
		{
			OnItemBuyEvent(GAMEITEM_TYPE.GAT_POTION, 1);
			ShowBuyEffect();
		}
	}
}
