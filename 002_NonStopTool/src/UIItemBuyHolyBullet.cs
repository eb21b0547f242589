/*
 * Shows the holy bullet purchase entry: a fixed localized name and description, a buy-count label
 * taken from the shop row, and a count animation that follows the owned item count. The
 * three-argument SetInfo must run before Update, which reads m_ItemInfo every frame. A click while
 * enabled requests one holy bullet through the listener and plays the buy effect.
 */
using nonstopCommon.Data;
using nonstopCommon;
using static nonstopCommon.CommDefine;

public class UIItemBuyHolyBullet : UIItemBuy
{
	private NonStopEventListeneItemBuyCountParam OnItemBuyEvent;

	protected override void SetLocalize()
	{
		RUITools.SetLabelText(m_labelName, NonStopDataManager.ToLocalize("$strKey_holybullet_1"));
		RUITools.SetLabelText(m_labelDescription, NonStopDataManager.ToLocalize("$strKey_UI_Item_HolyBulletDescription"));
	}

	public override void OnLanguageChange()
	{
		base.OnLanguageChange();
		SetLocalize();
		SetBuyCount();
	}

	public void SetInfo(rtDataShop shopData, ItemInfo itemInfo, NonStopEventListeneItemBuyCountParam itemBuyEvent)
	{
		SetInfo(shopData, itemInfo);
		OnItemBuyEvent = itemBuyEvent;
		// The item must be a GameItemInfo, or this cast throws InvalidCastException.
		GameItemInfo gameItemInfo = (GameItemInfo)itemInfo;
		m_CountAnimation.SetMaxCount(gameItemInfo.GetItemCount());
		SetBuyCount();
	}

	private void SetBuyCount()
	{
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Item_BuyCount"), m_rtShopData.m_BuyItemCount);
		RUITools.SetLabelText(m_labelBuyCount, GlobalFuntion.strLocal);
	}

	protected override void Update()
	{
		// The animation target is refreshed every frame, so purchases made elsewhere show up
		// without a new SetInfo call.
		m_CountAnimation.SetMaxCount(m_ItemInfo.GetItemCount());
	}

	public override void OnClickBuy()
	{
		if (OnItemBuyEvent != null && m_bBuyEnable)
		{
			// The listener's outcome is not checked here, so the effect plays on every enabled
			// click that has a listener.
			OnItemBuyEvent(GAMEITEM_TYPE.GAT_HOLYBULLET, 1);
			ShowBuyEffect();
		}
	}
}
