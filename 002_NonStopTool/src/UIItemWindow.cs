/*
 * Runs the in-game item menu window, which holds the gold exchange, potion and holy bullet
 * entries. Init wires each entry to the game info and its listeners; the potion uses shop row 9000
 * and the holy bullet uses row 9001. Every frame, each entry is enabled when its cost fits the
 * player's current gems. Opening the window refreshes the exchange entry.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon.Data;
using nonstopCommon;

public class UIItemWindow : UIMenuInGameWindow
{
	public UIItemGoldExchange m_UIItemGoldExchange;

	public UIItemBuyPotion m_UIItemBuyPotion;

	public UIItemBuyHolyBullet m_UIItemBuyHolyBullet;

	public override MENU_INGAME_TYPE GetMenuType()
	{
		return MENU_INGAME_TYPE.MIT_Item;
	}

	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Item_Name");
	}

	protected override void OnLanguageChangeWindow()
	{
		m_UIItemGoldExchange.OnLanguageChange();
		m_UIItemBuyPotion.OnLanguageChange();
		m_UIItemBuyHolyBullet.OnLanguageChange();
	}

	public void Init(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo, NonStopEventListeneItemBuyCountParam itemBuyEvent, NonStopEventListeneGoldExchangeParam goldExchangeEvent, NonStopEventListenerMenuInGameTypeBoolParam alramEvent, NonStopEventListener closeEvent)
	{
		Init(gameInfo, unitInfo, alramEvent, closeEvent);
		m_UIItemGoldExchange.SetInfo(gameInfo, goldExchangeEvent);
		// The table row must be an rtDataShop, or this cast throws.
		rtDataShop shopData = (rtDataShop)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Shop, 9000);
		m_UIItemBuyPotion.SetInfo(shopData, gameInfo.GetPotionItem(), gameInfo, itemBuyEvent);
		shopData = (rtDataShop)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Shop, 9001);
		m_UIItemBuyHolyBullet.SetInfo(shopData, gameInfo.GetHolyBulletItem(), itemBuyEvent);
	}

	public override void Open(bool bOpened)
	{
		base.Open(bOpened);
		// This refresh runs on both open and close, since bOpened is not checked.
		m_UIItemGoldExchange.RefreshInfo();
	}

	protected override void Update()
	{
		base.Update();
		// All three entries are priced in gems. The gold exchange's SetEnable can still force
		// itself off at its maximum count.
		m_UIItemGoldExchange.SetEnable(m_UIItemGoldExchange.GetCost() <= m_getPlayerGameInfo.GetGem());
		m_UIItemBuyPotion.SetEnable(m_UIItemBuyPotion.GetCost() <= m_getPlayerGameInfo.GetGem());
		m_UIItemBuyHolyBullet.SetEnable(m_UIItemBuyHolyBullet.GetCost() <= m_getPlayerGameInfo.GetGem());
	}
}
