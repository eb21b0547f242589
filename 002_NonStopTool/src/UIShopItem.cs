/*
 * Fills one shop entry with its item icon, amount, price and limited tag, and opens the detail
 * popup when the entry is clicked. SetInfo stores the shop row and works out three display
 * strings: currency, price and payment icon. OnClickBuyItem later hands these strings to the
 * detail popup, together with the buy callback stored by SetEvent, so SetEvent and SetInfo must
 * both run before a click. A row with a market product ID is priced in store currency, with VAT
 * taken from the VAT_Tex table; other rows show a payment item icon and its count.
 * CheckNeedAcountLevel reads the stored row afterwards to show the level lock.
 */
using System.Collections.Generic;
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;

public class UIShopItem : UIListItemBase
{
    /// <summary>
    /// Set by SetInfo and read by CheckNeedAcountLevel, SetTag and OnClickBuyItem; those calls
    /// dereference it, so they need SetInfo to have run first.
    /// </summary>
    private rtDataShop m_ShopItemData = null;

    public GameObject m_objBG;
    public GameObject m_objBGSpecial;

    public UISprite m_spriteBuyItem;
    public UILabel m_labelBuyCount;
    public UISprite m_spriteTag;

    public UISprite m_spritePaymentItem;
    public UILabel m_labelPaymentCount;
    
    public UILabel m_labelCurrency;
    public UILabel m_labelCashPaymentCount;

    public GameObject m_objLock;
    public UILabel m_labelNeedAcountLevel;

    /// <summary>
    /// Cached by SetInfo and passed unchanged to the detail popup; an empty icon name marks a price
    /// shown in store currency.
    /// </summary>
    private string m_strCurrency = string.Empty;
    private string m_strPaymentItemCount = string.Empty;
    private string m_strPaymentItemIconName = string.Empty;

    private NonStopEventListenerShopItemDataIntParam OnBuyItemEvent = null;

    public void SetEvent(NonStopEventListenerShopItemDataIntParam buyItemEvent)
    {
        OnBuyItemEvent = buyItemEvent;
    }

    public void SetInfo(rtDataShop shopItemData, stProduct productData)
    {
        m_ShopItemData = shopItemData;

        // Exactly one of the two backgrounds is active: the special one for SCT_SpecialPriceGoods
        // rows, the normal one for every other category.
        RUITools.SetActive(m_objBG, shopItemData.m_ShopCategoryType != SHOP_CATEGORY_TYPE.SCT_SpecialPriceGoods);
        RUITools.SetActive(m_objBGSpecial, shopItemData.m_ShopCategoryType == SHOP_CATEGORY_TYPE.SCT_SpecialPriceGoods);

        // 구매 아이템 아이콘 이미지 세팅
        RUITools.SetSprite(m_spriteBuyItem, (shopItemData.m_strIconName != null && shopItemData.m_strIconName != string.Empty) ? shopItemData.m_strIconName : shopItemData.linkBuyItem.GetData().m_strIconName);

        // 아이템 갯수
        rtDataItem buyItemData = m_ShopItemData.linkBuyItem.GetData();

        // A random box shows the sum of its gacha counts, e.g. counts {1, 2, 3} give 6; any other
        // item shows the row's m_BuyItemCount.
        int nItemCount = 0;
        if (buyItemData.m_itemType == ITEM_TYPE.IT_RANDOMBOX)
        {
            // The cast relies on the item type having just been checked as IT_RANDOMBOX.
            rtDataRandomBox randomBoxData = (rtDataRandomBox)m_ShopItemData.linkBuyItem.GetData();
            for (int i = 0; i < randomBoxData.m_GachaCount.Length; i++)
            {
                nItemCount += randomBoxData.m_GachaCount[i];
            }
        }
        else
        {
            nItemCount = shopItemData.m_BuyItemCount;
        }

        // strLocal is a shared builder, so it is cleared before being filled with the localized
        // count format.
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Shop_Count"), TelrariaFuntion.PositionalNumber(nItemCount));
        RUITools.SetLabelText(m_labelBuyCount, GlobalFuntion.strLocal);

        m_strCurrency = string.Empty;
        // These are the defaults for a row paid with an item; a store row overwrites the count and
        // clears the icon name below.
        m_strPaymentItemCount = TelrariaFuntion.PositionalNumber(shopItemData.m_PaymentItemCount);
        m_strPaymentItemIconName = shopItemData.linkPaymentItem.GetData().m_strIconName;
        UIAtlas atlasPaymentItem = UIFuntion.GetSpriteAtlas(m_spritePaymentItem.atlas, shopItemData.linkPaymentItem.GetData());

        if (shopItemData.m_ShopMarketProductID != string.Empty)
        {
            if (productData.localizedPriceString != string.Empty)
            {
                string strCurrency =  productData.localizedPriceString;
                // Localized price times 1 plus the matching VAT rate, e.g. a price of 10 with a
                // rate of 0.1 gives 11; an unknown currency code keeps the factor at 1.
                float fVAT_Tex = (float)productData.localizedPrice * GetVAT_Tex(productData.isoCurrencyCode);

                if (productData.localizedPriceString.Length > 0)
                {
                    // The currency symbol starts as the first character of the localized price
                    // string.
                    m_strCurrency = productData.localizedPriceString[0].ToString();

                    for (int i = 0; i < productData.localizedPriceString.Length; i++)
                    {
                        char ch = productData.localizedPriceString[i];
                        if (ch >= 30 && ch <= 39)
                        {
                            m_strCurrency = productData.localizedPriceString.Substring(0, i + 1);
                            break;
                        }
                    }

                    RUITools.SetLabelText(m_labelCurrency, (int)productData.localizedPriceString[0]);
                }

                m_strPaymentItemCount = TelrariaFuntion.PositionalNumber(fVAT_Tex);
            }
            // Clearing the icon name switches the row to currency display: further down it hides
            // the payment sprite and shows the currency label.
            m_strPaymentItemIconName = string.Empty;
        }

        // 결재 아이템 아이콘 이미지 세팅
        RUITools.SetSprite(m_spritePaymentItem, atlasPaymentItem, m_strPaymentItemIconName);

        // 아이템 가격
        RUITools.SetLabelText(m_labelPaymentCount, m_strPaymentItemCount);
        // The two price modes are exclusive: the payment sprite shows while an icon name remains,
        // and the currency label shows when it was cleared.
        RUITools.SetActive(m_spritePaymentItem, (m_strPaymentItemIconName != string.Empty));

        RUITools.SetLabelText(m_labelCurrency, m_strCurrency);
        RUITools.SetLabelText(m_labelCashPaymentCount, m_strPaymentItemCount);
        RUITools.SetActive(m_labelCurrency, (m_strPaymentItemIconName == string.Empty));

        // 계정레벨제한 표시
        RUITools.SetActive(m_objLock, false);

        // The tag is decided last; the lock stays hidden until a later CheckNeedAcountLevel call.
        SetTag();
    }

    public void CheckNeedAcountLevel(int nLevel)
    {
        // The lock shows when the row needs a higher account level than nLevel, e.g. need 10 with
        // nLevel 7; the "Lv." label is filled either way.
        RUITools.SetActive(m_objLock, ( m_ShopItemData.m_NeedAcountLevel > nLevel ) );

        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.Append("Lv. ");
        GlobalFuntion.strLocal.Append(m_ShopItemData.m_NeedAcountLevel);
        RUITools.SetLabelText(m_labelNeedAcountLevel, GlobalFuntion.strLocal );
    }


    /// <summary>
    /// Opens the detail popup without top depth and forwards the buy callback and the strings
    /// cached by the last SetInfo.
    /// </summary>
    public void OnClickBuyItem()
    {

        UIShopDetailItemInfo detailItemInfo = (UIShopDetailItemInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SHOP_DETAIL_ITEM_INFO , bTopDepth : false);
        detailItemInfo.SetEvent(OnBuyItemEvent);
        detailItemInfo.SetInfo(m_ShopItemData , m_strCurrency , m_strPaymentItemCount , m_strPaymentItemIconName);
    }

    
    /// <summary>
    /// Scans the whole VAT_Tex table and returns 1 plus the rate of the first entry whose ISO
    /// currency name equals the code, or 1.0 when none matches.
    /// </summary>
    private float GetVAT_Tex(string strCurrencyName)
    {
        Dictionary<int, nonstopCommon.Data.Engine.rtData> tableData = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.VAT_Tex);
        foreach (var item in tableData)
        {
            rtDataVATTex vatTex = (rtDataVATTex)item.Value;
            
            if (vatTex.m_strISOCurrencyName == strCurrencyName)
                return 1.0f + vatTex.m_fVATTexValue;
        }

        return 1.0f;
    }

    /// <summary>
    /// Rows with a positive m_BuyLimitedCount get the Tag_Limited sprite; a limit of zero or less
    /// leaves the tag hidden.
    /// </summary>
    private void SetTag()
    {
        RUITools.SetActive(m_spriteTag, false);
        
        if (m_ShopItemData.m_BuyLimitedCount > 0)
        {
            RUITools.SetActive(m_spriteTag, true);
            RUITools.SetSprite(m_spriteTag, "Tag_Limited");
        }
    }
}
