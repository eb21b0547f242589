/*
 * Builds the shop screen from the Shop table, grouping rows into one section widget per category.
 * UpdateList resets all sections, then filters each row by market, category, account level,
 * purchase limit and store data. Each row is then either removed from its section or added to it.
 * Afterwards, sections without active rows are hidden, level locks are applied to the rest,
 * sections are stacked vertically and the scroll view is reset. Init must set the buy callback
 * before SetInfo, because only newly created sections receive it.
 */
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class UIShopList : UIListBase
{
    /// <summary>
    /// Null until SetInfo; UpdateList and CheckNeedAcountLevel read the player's level from it, so
    /// SetInfo must come before RefreshInfo.
    /// </summary>
    private PlayerGameInfo m_getPlayerGameInfo = null;

    public GameObject m_RefreshItemInfo;
    public UILabel m_labelRefreshItemTime;

    private NonStopEventListenerShopItemDataIntParam OnShopItemBuyEvent = null;

    /// <summary>
    /// Replaced by the player's market in SetInfo; rows for other markets are skipped, except
    /// SMI_All rows.
    /// </summary>
    private SHOP_MARKET_ID m_eShopMarketID = SHOP_MARKET_ID.SMI_Aos;

    void Awake()
    {
    }

    public void Init(NonStopEventListenerShopItemDataIntParam buyEvent)
    {
        OnShopItemBuyEvent = buyEvent;
    }

    public void SetInfo(PlayerGameInfo gameInfo)
    {
        m_getPlayerGameInfo = gameInfo;
        m_eShopMarketID = m_getPlayerGameInfo.GetShopMarketID();

        UpdateList();
    }

    void UpdateList()
    {
        float fPosGab_X = 0.0f;
        float fPosGab_Y = 0.0f;
        int nCurItemSort = 0;

        int nItemCount = m_listItem.Count;
        for (int i = 0; i < nItemCount; i++)
        {
            UIShopContents shopContents = (UIShopContents)m_listItem[i];
            shopContents.InitRePos();
        }

        Dictionary<int , rtData> tableShop = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Shop);
        Dictionary<int, rtData>.Enumerator tableIt = tableShop.GetEnumerator();
        while (tableIt.MoveNext())
        {
            rtDataShop shopData = (rtDataShop)tableIt.Current.Value;

            // Entries for another market are skipped; SMI_All entries appear in every market.
            if (shopData.m_ShopMarketID != SHOP_MARKET_ID.SMI_All &&
                shopData.m_ShopMarketID != m_eShopMarketID)
                continue;

            // 특별상품, 대표상품 은 막아둘것
            if ( shopData.m_ShopCategoryType == SHOP_CATEGORY_TYPE.SCT_InGame || 
                 shopData.m_ShopCategoryType == SHOP_CATEGORY_TYPE.SCT_ADS ||
                 ( shopData.m_NeedAcountLevel > m_getPlayerGameInfo.GetPlayerLevel() && shopData.m_ShowShopItemByNeedAcountLevel == false ) )
                continue;
            
            // The category's enum value is the section key for GetItem and CreateItem, and
            // RePosition looks sections up by the same values.
            nCurItemSort = (int)shopData.m_ShopCategoryType;

            // A limit of 0 means no limit; with a limit of 3 and 3 recorded purchases, the row is
            // taken out of its section instead of being added.
            if (shopData.m_BuyLimitedCount > 0 && UnitySingleton<ShopManager>.Instance.GetShopBuyItemTotalCount(shopData.Index) >= shopData.m_BuyLimitedCount)
            {
                // 구매가능제한 횟수가 초과하여 구매 할 수 없는 상품. 리스트에서 삭제해주자
                UIShopContents shopContents = (UIShopContents)GetItem(nCurItemSort);
                // The section can be missing when no row of this category has been added yet.
                if (shopContents != null)
                {
                    shopContents.DelShopItem(shopData);
                }
            }
            else
            {
                // Rows without a market product ID keep this empty product, which UIShopItem
                // treats as a price paid with an item.
                stProduct productData;
                productData.isoCurrencyCode = string.Empty;
                productData.localizedPrice = 0;
                productData.localizedPriceString = string.Empty;
                productData.hasReceipt = false;

                // 구매 마켓 상품 ID 가 있을경우 UnitySingleton<InAppPurchaserManager>.Instance.GetInAppPurchaserData() 에서 상품 정보 가져오기
                if (shopData.m_ShopMarketProductID != string.Empty)
                {
                    // Store rows are skipped below when the store gives no price string or already
                    // holds a receipt for the product.
                    productData = UnitySingleton<InAppPurchaserManager>.Instance.GetInAppPurchaserData(shopData.m_ShopMarketProductID);

                    // 1. 구매 상품 정보 획득 불가시 필터
                    if (productData.localizedPriceString == string.Empty)
                        continue;

                    // 2. 구매하지 않은 내역에 대해서만 표시
                    if (productData.hasReceipt == true)
                        continue;
                }

                // Sections are created on first use and only then get the buy callback; SetInfo
                // runs again for every row added.
                UIShopContents shopContents = (UIShopContents)GetItem(nCurItemSort);
                if (shopContents == null)
                {
                    shopContents = (UIShopContents)CreateItem(shopData.m_ShopCategoryType.ToString(), ref nCurItemSort, ref fPosGab_X, ref fPosGab_Y);
                    shopContents.Init(OnShopItemBuyEvent);
                }

                shopContents.SetInfo(shopData.m_ShopCategoryType, m_getPlayerGameInfo);
                shopContents.AddShopItem(shopData, productData);
            }
        }
        
        // 액티브가 다 꺼졌으면 타이틀도 꺼주자
        nItemCount = m_listItem.Count;
        // A section is hidden when none of its rows stayed active, so an empty category shows no
        // title either.
        for (int i = 0; i < nItemCount; i++)
        {
                UIShopContents shopContents = (UIShopContents)m_listItem[i];
                RUITools.SetActive(shopContents, (shopContents.GetActiveShopItemCount() > 0));
        }

        // Order matters: level locks only reach sections still active after the pass above, and
        // positions and the scroll view are set last.
        CheckNeedAcountLevel();
        
        RePosition();
        InitScrollView();
    }

    void CheckNeedAcountLevel()
    {
        int count = m_listItem.Count;
        for (int i = 0; i < count; i++)
        {
            UIShopContents shopContents = (UIShopContents)m_listItem[i];

            if (RUITools.GetActive(shopContents) == false)
                continue;

            shopContents.CheckNeedAcountLevel(m_getPlayerGameInfo.GetPlayerLevel());
        }
    }

    /// <summary>
    /// Stacks the sections keyed 1 to 3 from the top down. A section reporting a Y gap of 0 moves
    /// the cursor down one item height. Otherwise the cursor moves by the gap minus one item
    /// height, e.g. a gap of -250 with m_nItemHeight 100 moves it by -350.
    /// </summary>
    protected override void RePosition()
    {
        float fPosGab_X = 0.0f;
        float fPosGab_Y = 0.0f;

        for (int i = 1; i < 4; i++)
        {
            UIShopContents shopContents = (UIShopContents)GetItem(i);

            if (shopContents == null)
                continue;

            shopContents.UpdatePosition();

            shopContents.SetLocalPosition(new Vector3(fPosGab_X, fPosGab_Y, 0));

            if (shopContents.GetPosGabY() == 0.0f)
            {
                fPosGab_Y -= m_nItemHeight;
            }
            else
            {
                fPosGab_Y += (shopContents.GetPosGabY() - m_nItemHeight);
            }
        }
    }

    public void RefreshInfo()
    {
        UpdateList();
    }

    /// <summary>
    /// Linear search that returns true as soon as nIndex appears in the reset info's item list.
    /// </summary>
    private bool IsResetShopItem(CShopItemInfo resetShopItemInfo, int nIndex)
    {
        int count = resetShopItemInfo.m_listShopItem.Count;
        for (int i = 0; i < count; i++)
        {
            if(resetShopItemInfo.m_listShopItem[i] == nIndex)
                return true;
        }

        return false;
    }
}
