/*
 * Holds shop state built from the Shop table. This covers fast-buy entries for holy bullets and
 * potions, the pool and current pick of ad reward items, the in-app products for the active
 * market, and the player's purchase records. Init must run first: it stores the player info and
 * purchase list on every call but builds the tables only once, then starts in-app purchasing. The
 * other methods read that state, append purchase records, or pick a new random ad reward and save
 * its index to the player info. One also flags an item unlocked at a given account level until
 * InitNewOpenShopItem clears the flag.
 */
using System.Collections.Generic;
using System.Linq;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data.Engine;
using nonstopCommon;

public class ShopManager : UnitySingleton<ShopManager>
{
    private PlayerGameInfo m_getPlayerGameInfo;

    private CShopItemInfo               m_NewsstandItemInfo;
    private List<CShopBuyItemInfo>      m_listShopBuyItemInfo;

    private SHOP_MARKET_ID              m_eShopMarketID = SHOP_MARKET_ID.SMI_All;
    private List<rtDataShop>            m_listRandomADSReward = new List<rtDataShop>();
    private List<rtDataShop>            m_listInAppPurchaser = new List<rtDataShop>();

    private rtDataShop                  m_HolyBulletShopData;
	private rtDataShop                  m_PotionShopData;
    private rtDataShop                  m_ADSRewardItem;

    private bool                        m_bNewOpenShopItem;
    private bool                        m_bReady;

    /// <summary>
    /// Player info, purchase list, newsstand info and market are replaced on every call, but once
    /// m_bReady is set the table work is skipped. A later call with another market therefore keeps
    /// the first in-app list.
    /// </summary>
    public void Init(PlayerGameInfo gameInfo, CShopItemInfo newsstandItemInfo, List<CShopBuyItemInfo> listShopBuyItemInfo, SHOP_MARKET_ID marketID)
    {
        m_getPlayerGameInfo = gameInfo;
        m_listShopBuyItemInfo = listShopBuyItemInfo;
        m_NewsstandItemInfo = newsstandItemInfo;
        m_eShopMarketID = marketID;

        if (m_bReady)
            return;

        m_HolyBulletShopData = SetShopDataForFastBuy(GAMEITEM_TYPE.GAT_HOLYBULLET);
        m_PotionShopData = SetShopDataForFastBuy(GAMEITEM_TYPE.GAT_POTION);

        // The ad pool is filled only while it is empty, so a repeated pass cannot add duplicates.
        bool bFirstInit = (m_listRandomADSReward.Count == 0);
        m_listInAppPurchaser.Clear();

        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Shop);
        foreach (KeyValuePair<int, rtData> element in table)
        {
            rtDataShop data = (rtDataShop)element.Value;
            if(data.m_ShopCategoryType == SHOP_CATEGORY_TYPE.SCT_ADS && bFirstInit)
            {
                m_listRandomADSReward.Add(data);

                // The row matching the saved ad index becomes current; a saved index that matches
                // no ad row leaves m_ADSRewardItem null.
                if (gameInfo.GetADSRewardIndex() == data.Index)
                {
                    m_ADSRewardItem = data;
                }
            }

            if (data.m_ShopMarketID == m_eShopMarketID && data.m_ShopMarketProductID != string.Empty)
            {
                m_listInAppPurchaser.Add(data);
            }
        }


        // Index 0 means no ad reward has been saved yet, so one is picked at random and saved
        // back.
        if (gameInfo.GetADSRewardIndex() == 0)
        {
            RefreshADSRewardItem();
        }

        // Runs after the in-app list for this market has been built.
        InAppPurchaserManager.Instance.InitializePurchasing();

        m_bReady = true;
    }
    
	/// <summary>
	/// Returns the first in-game shop row, in table order, whose linked buy item is a game item of
	/// the given type, or null when there is none.
	/// </summary>
	private rtDataShop SetShopDataForFastBuy(GAMEITEM_TYPE eGameItemType)
	{
        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Shop);
        foreach (KeyValuePair<int, rtData> element in table)
        {
            rtDataShop data = (rtDataShop)element.Value;

            if (data.m_ShopCategoryType != SHOP_CATEGORY_TYPE.SCT_InGame)
                continue;

            rtDataItem item = data.linkBuyItem.GetData();
			if(item.m_itemType == ITEM_TYPE.IT_GAMEITEM)
			{
				rtDataGameItem gameitem =(rtDataGameItem)item;
                if (gameitem.m_GameItemType == eGameItemType)
                {
                    return data;
                }
            }
        }

        return null;
	}

    /// <summary>
    /// Appends a new record with count 1 and the local time rather than merging with earlier
    /// purchases; Init must have supplied the list.
    /// </summary>
    public void SetShopBuyItem(rtDataShop buyShopItem)
    {
        CShopBuyItemInfo buyItemInfo = new CShopBuyItemInfo();

        buyItemInfo.m_nShopIndex = buyShopItem.Index;
        buyItemInfo.m_nBuyCount = 1;
        buyItemInfo.m_BuyTime = System.DateTime.Now;
        m_listShopBuyItemInfo.Add(buyItemInfo);
    }

    /// <summary>
    /// Adds up the counts from every record with that shop index; returns 0 when there are none.
    /// </summary>
    public int GetShopBuyItemTotalCount(int nShopIndex)
    {
        int nBuyCount = 0;
        int nMax = m_listShopBuyItemInfo.Count;
        for(int i=0; i<nMax; ++i)
        {
            if (m_listShopBuyItemInfo[i].m_nShopIndex == nShopIndex)
                nBuyCount += m_listShopBuyItemInfo[i].m_nBuyCount;
        }

        return nBuyCount;
    }

    /// <summary>
    /// Any type other than GAT_HOLYBULLET gets the potion entry.
    /// </summary>
    public rtDataShop GetShopDataForFastBuy(GAMEITEM_TYPE eGameItemType)
    {
		if(eGameItemType==GAMEITEM_TYPE.GAT_HOLYBULLET)
			return m_HolyBulletShopData;
		else
			return m_PotionShopData;
    }

    /// <summary>
    /// Returns the first row for this market or for all markets, other than in-game and ad rows,
    /// whose required account level equals nLevel exactly. It also sets the new-item flag, which
    /// stays on until InitNewOpenShopItem. Rows needing a lower level are not returned, so only
    /// items unlocked at that exact level are reported.
    /// </summary>
    public rtDataShop UpdateShopItemNeedAcountLevel(int nLevel)
    {
        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Shop);
        foreach (KeyValuePair<int, rtData> element in table)
        {
            rtDataShop data = (rtDataShop)element.Value;

            if( data.m_ShopMarketID != SHOP_MARKET_ID.SMI_All && data.m_ShopMarketID != m_eShopMarketID )
                continue;

            if (data.m_ShopCategoryType == SHOP_CATEGORY_TYPE.SCT_InGame ||
                data.m_ShopCategoryType == SHOP_CATEGORY_TYPE.SCT_ADS ||
                (data.m_NeedAcountLevel > nLevel && data.m_ShowShopItemByNeedAcountLevel == false))
                continue;

            if (data.m_NeedAcountLevel == nLevel)
            {
                m_bNewOpenShopItem = true;
                return data;
            }
        }
        return null;
    }

    public bool IsNewOpenShopItem()
    {
        return m_bNewOpenShopItem;
    }

    public void InitNewOpenShopItem()
    {
        m_bNewOpenShopItem = false;
    }

    public rtDataShop GetADSRewardItem()
    {
        return m_ADSRewardItem;
    }

    public rtDataShop RefreshADSRewardItem()
    {
        // Needs Init first, both for the ad pool and for the player info the new index is saved
        // to.
        m_ADSRewardItem = TelrariaFuntion.Random<rtDataShop>(m_listRandomADSReward.ToArray());
        m_getPlayerGameInfo.SetADSRewardIndex(m_ADSRewardItem.Index);

        return m_ADSRewardItem;
    }

    public List<rtDataShop> GetInAppPurchaserList()
    {
        // Returns the stored list itself, not a copy.
        return m_listInAppPurchaser;
    }

}
