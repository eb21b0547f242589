/*
 * Purchase confirmation popup for one shop item. SetEvent stores the buy callback, SetInfo shows
 * the item icon, price and description, and OnClickBuyItem sends the stored item and its buy count
 * to the callback and closes. An empty payment icon name marks a price in currency: the payment
 * icon is hidden and the currency label shown; otherwise the reverse.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIShopDetailItemInfo : UIPopUp 
{
    private rtDataShop m_ShopItemData;

	//UI	>>>>>>>>>>>>>>>>>>>>>>>	
	//좌측
	public UISprite     m_spriteBuyItem;

	//우측
    public UILabel      m_labelShopItemDescription;
    public UISprite     m_spritePaymentItem;
    public UILabel      m_labelPaymentCount;
    public UILabel      m_labelPaymentCashCount;
    public UILabel      m_labelCurrency;   // "원"	
	//UI	<<<<<<<<<<<<<<<<<<<<<<<
    
    private NonStopEventListenerShopItemDataIntParam OnBuyItemEvent;

	//Abstract Function	>>>>>>>>>>>>>>>>>>>>>>>
	public override UI_ID	GetPopUIID()				{return UI_ID.UI_SHOP_DETAIL_ITEM_INFO;								}	//팝업 UI ID 구하기
	//Abstract Function	<<<<<<<<<<<<<<<<<<<<<<<

	//로컬라이즈 =============================================================
	protected override void SetLocalize()
	{
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Shop_Buy_Info_Name");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Shop_Buy_Warning");
	}
	
    //UI	>>>>>>>>>>>>>>>>>>>>>>>	
    //SET INFO============================================================
    //정보 셋팅 ==============================================================
    public void SetEvent(NonStopEventListenerShopItemDataIntParam buyItemEvent)
    {
        OnBuyItemEvent = buyItemEvent;
    }

    public void SetInfo(rtDataShop shopItemData, string strCurrency, string strPaymentItemCount, string strPaymentItemIconName)
    {
        m_ShopItemData = shopItemData;

        //구매 아이템 아이콘
        RUITools.SetSprite(m_spriteBuyItem, (m_ShopItemData.m_strIconName != null && m_ShopItemData.m_strIconName != string.Empty) ? m_ShopItemData.m_strIconName : m_ShopItemData.linkBuyItem.GetData().m_strIconName, false);

        //지불할 아이템 아이콘
        RUITools.SetSprite(m_spritePaymentItem, UIFuntion.GetSpriteAtlas(m_spritePaymentItem.atlas, shopItemData.linkPaymentItem.GetData()), strPaymentItemIconName, false);
        // This empty check and the one for the currency label below are opposite, so exactly one
        // of the two is active.
        RUITools.SetActive(m_spritePaymentItem, strPaymentItemIconName != string.Empty);
        RUITools.SetLabelText(m_labelPaymentCount, strPaymentItemCount);
        // Both count labels get the same price text, whichever payment kind is shown.
        RUITools.SetLabelText(m_labelPaymentCashCount, strPaymentItemCount);
        RUITools.SetLabelText(m_labelCurrency, strCurrency);
        RUITools.SetActive(m_labelCurrency, strPaymentItemIconName == string.Empty);

        //아이템 설명
        RUITools.SetLabelText(m_labelShopItemDescription, NonStopDataManager.ToLocalize( shopItemData.m_strItemDescription ) );
    }
    //UI	<<<<<<<<<<<<<<<<<<<<<<<

    //Event Callback	>>>>>>>>>>>>>>>>>>>>>>>	
    //OnClickBuyItem========================
    public void OnClickBuyItem()
    {
        // The popup closes whether or not a callback is set; with a callback, SetInfo has to have
        // stored the item first.
        if (OnBuyItemEvent != null)
            OnBuyItemEvent(m_ShopItemData, m_ShopItemData.m_BuyItemCount);

        //닫기
		Close();
    }
    //Event Callback	<<<<<<<<<<<<<<<<<<<<<<<
}
