/*
 * Routes player actions such as spending currency, enchanting, equipping, shop purchases, rewards,
 * composing and level-ups to the shared PlayerGameInfo singleton, then refreshes whichever UI
 * popups are open. Most spending methods call OnCheckGoods first, deduct with a private Add helper
 * (a negative amount), apply the change, then save and call UpdateItemInfo and often
 * UpdateAssignmentInfo. Shop purchases branch on the payment item type: ad rewards return through
 * AdsFinish, in-app payments through ShopItemBuyStart or ShopItemBuyFail, and item payments are
 * handled at once. Every AddItem overload starts the ShowLevelUp coroutine, which shows level-up
 * popups one at a time while PlayerGameInfo still reports a pending level-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using nonstopCommon.Data.Engine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

//*---------------------------------------------------------------------------------------
// 게임 컨텐츠간의 관계를 맺어주는 역할을 한다.
// 항상 Contents Manager를 통해서 게임 컨텐츠간의 관계를 갖도록 한다.
//*---------------------------------------------------------------------------------------
public class ContentsManager : UnitySingleton<ContentsManager>
{
    /// <summary>
    /// Pairs one gacha result with its item data and quantity so ShopItemBuyStart can hand the
    /// whole roll to the gacha popup.
    /// </summary>
    public struct stGachaItemInfo
    {
        /// <summary>
        /// Item data taken from the ItemInfo that AddItem returned for this roll, not from the raw
        /// reward entry.
        /// </summary>
        public rtDataItem m_ItemData;
        /// <summary>
        /// Quantity copied from the reward entry produced by RewardManager.CalShopGachaItem.
        /// </summary>
        public double m_dCount;
    }

    //*--------------------------
    // 재화 설정
    //*---------------------------
    void AddGold( double dCount )
    {
        // The private Add helpers only change the stored balance and do not refresh any UI;
        // callers must call UpdateItemInfo afterwards, as the public UpdateAdd methods do. A
        // negative amount is how every spending path in this class deducts.
        UnitySingleton<PlayerGameInfo>.Instance.AddGold(dCount);
    }

    void AddGem(double dCount)
    {
        UnitySingleton<PlayerGameInfo>.Instance.AddGem(dCount);
    }

    void AddToken(double dCount)
    {
        UnitySingleton<PlayerGameInfo>.Instance.AddToken(dCount);
    }

    void AddEnchantSton(double dCount)
    {
        UnitySingleton<PlayerGameInfo>.Instance.AddEnchantSton(dCount);
    }

    void AddMedal(double dCount)
    {
        UnitySingleton<PlayerGameInfo>.Instance.AddMedal(dCount);
    }

    /// <summary>
    /// Returns true when the player holds at least dCost of the given currency, and false
    /// otherwise. bEnough is set to true when the cost is greater than the balance, so it marks a
    /// shortfall. Example: with 500 gold and a cost of 800 it becomes true and the method returns
    /// false. A cost equal to the balance passes. A currency type with no matching check passes as
    /// well.
    /// </summary>
    public bool OnCheckGoods( GOODS_TYPE eGoodsType ,double dCost , bool bShowShop = true )
    {
        bool bEnough = false;
        if (eGoodsType == GOODS_TYPE.GT_GOLD && dCost > UnitySingleton<PlayerGameInfo>.Instance.GetGold())
            bEnough = true;

        if (eGoodsType == GOODS_TYPE.GT_GEM && dCost > UnitySingleton<PlayerGameInfo>.Instance.GetGem())
            bEnough = true;

        if (eGoodsType == GOODS_TYPE.GT_TOKEN && dCost > UnitySingleton<PlayerGameInfo>.Instance.GetToken())
            bEnough = true;

        if ((eGoodsType == GOODS_TYPE.GT_ENCHANTSTONE && dCost > UnitySingleton<PlayerGameInfo>.Instance.GetEnchantStone())
            || (eGoodsType == GOODS_TYPE.GT_MEDAL && dCost > UnitySingleton<PlayerGameInfo>.Instance.GetMedal()))
            bEnough = true;

        if (bEnough)
        {
            if (bShowShop)
            {
                // On a shortfall with bShowShop set, a yes/no box names the missing currency, and
                // choosing yes calls OnOpenShop. SetValue stores the currency type as an int on
                // the box.
                UIMessageBox MessageBox = (UIMessageBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO);
                // GlobalFuntion.strLocal is a shared builder, so it is cleared before each
                // formatted message and read with ToString before anything else reuses it.
                GlobalFuntion.strLocal.Clear();
                GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Alram_GoodsNotEnough"), UIFuntion.GetGoodsString(eGoodsType));
                MessageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Shop_Name"), GlobalFuntion.strLocal.ToString(),
                                                                    string.Empty, new NonStopEventListenerUIMessageBoxParam(OnOpenShop));
                MessageBox.SetValue((int)eGoodsType);
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// The public UpdateAdd methods combine a balance change with UpdateItemInfo, so the currency
    /// display stays in step for callers outside this class.
    /// </summary>
    public void UpdateAddGold( double dCount )
    {
        AddGold(dCount);
        UpdateItemInfo();
    }

    public void UpdateAddGem(double dCount)
    {
        AddGem(dCount);
        UpdateItemInfo();
    }

    public void UpdateAddToken(double dCount)
    {
        AddToken(dCount);

        UpdateItemInfo();
    }

    public void UpdateAddEnchantSton(double dCount)
    {
        AddEnchantSton(dCount);

        UpdateItemInfo();
    }

    public void UpdateAddMedal(double dCount)
    {
        AddMedal(dCount);

        UpdateItemInfo();
    }

    
    //*------------------------------------
    // 골드 교환
    //*------------------------------------
    public bool OnGoldExchnage(double dExchangeValue )
    {
        // The gem cost is read from the key-value table entry "IngameGoldExchangeCount" on each
        // call. The gold received is whatever the caller passes in.
        double dExchangeCost = NonStopDataManager.GetMethod().GetKeyValue("IngameGoldExchangeCount").m_dValue;
        if (!OnCheckGoods(GOODS_TYPE.GT_GEM, dExchangeCost))
            return false;

        // Gems are deducted before gold is added. Both happen only after OnCheckGoods passed, so
        // the exchange cannot leave the gem balance below zero.
        AddGem(-dExchangeCost);

        AddGold(dExchangeValue);

        // Records the exchange in PlayerGameInfo's exchange counter. This method does not save the
        // data to storage.
        UnitySingleton<PlayerGameInfo>.Instance.AddGoldExchangeCount();

        UpdateItemInfo();
        return true;
    }

    //*-------------------------------------
    // 유닛 캐릭터 강화
    // 골드 소모
    //*-------------------------------------
    public bool OnUnitEnchantStart( PlayerUnitInfo playerUnitInfo , MainAbilityType eAbilityType, double dCost)
    {
        // Gold-paid unit enchant. The ability level is raised in PlayerGameInfo before the unit
        // copies the enchant list, so the new level is included in the copy.
        if (!OnCheckGoods(GOODS_TYPE.GT_GOLD, dCost))
            return false;

        UnitySingleton<PlayerGameInfo>.Instance.AddUnitEnchant(eAbilityType);

        AddGold(-dCost);

        // Pushes the whole shared enchant list to the unit. Both enchant methods pass
        // m_listUnitEnchant, so the gold and token paths feed the same list.
        playerUnitInfo.SetEnchant(UnitySingleton<PlayerGameInfo>.Instance.m_listUnitEnchant);

        UpdateItemInfo();
        UpdateAssignmentInfo();
        return true;
    }

    //*-------------------------------------
    // 유닛 캐릭터 강화
    // Token 소모
    //*-------------------------------------
    public bool OnFixedUnitEnchantStart(PlayerUnitInfo playerUnitInfo, MainAbilityType eAbilityType, double dCost)
    {
        // Token-paid version of the enchant. It records through AddFixedUnitEnchant instead of
        // AddUnitEnchant but refreshes the unit from the same list.
        if (!OnCheckGoods(GOODS_TYPE.GT_TOKEN, dCost))
            return false;

        UnitySingleton<PlayerGameInfo>.Instance.AddFixedUnitEnchant(eAbilityType);
        AddToken(-dCost);

        playerUnitInfo.SetEnchant(UnitySingleton<PlayerGameInfo>.Instance.m_listUnitEnchant);
        UpdateItemInfo();
        UpdateAssignmentInfo();
        return true;
    }


    //*------------------------------
    // 스킬 장착 진행
    //*------------------------------
    public void OnSkillEquip(PlayerUnitInfo playerUnitInfo, int nSkillIndex, int nSlotIndex )
    {
        // PlayerGameInfo owns the slot layout. Afterwards the unit receives the full slot skill
        // info again instead of a single change, so its active skills always mirror the stored
        // slots.
        UnitySingleton<PlayerGameInfo>.Instance.EquipSkill(nSkillIndex, nSlotIndex);

        playerUnitInfo.SetActiveSkillInfo(UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo());
    }

    //*---------------------------
    // 스트 장착 해제
    //*---------------------------
    public void OnSkillUnEquip(PlayerUnitInfo playerUnitInfo, int nSlotIndex)
    {
        // Clears the slot in PlayerGameInfo, then rebuilds the unit's active skills from the
        // updated slot info.
        UnitySingleton<PlayerGameInfo>.Instance.UnEquipSkill(nSlotIndex);

        playerUnitInfo.SetActiveSkillInfo(UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo());
    }


    //*-----------------------------------------
    // 스킬에 해당 룬으로 변경
    //*-----------------------------------------
    public void OnChangeRune(PlayerUnitInfo playerUnitInfo, int nSkillIndex, int nRuneIndex )
    {
        // The rune change is stored first, so GetSlotSkillInfo already reflects the new rune when
        // the unit is refreshed.
        UnitySingleton<PlayerGameInfo>.Instance.ChangeRune(nSkillIndex, nRuneIndex);

        playerUnitInfo.SetActiveSkillInfo(UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo());
    }

    //*----------------------------------------
    // 룬을 배운다.
    //*----------------------------------------
    public void OnLearnSkillRune(int nSkillIndex, int nRuneIndex)
    {
        // The rune is looked up in the Skill table by nRuneIndex, and its m_SkillLearnCost is
        // taken from gems. This method calls no OnCheckGoods before the deduction.
        rtDataSkill RuneData = (rtDataSkill)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Skill, nRuneIndex);

        //룬 배우기 비용 차감
        AddGem(-RuneData.m_SkillLearnCost);

        // Saving to local data and refreshing the UI come after the confirmation message, so the
        // learned rune is already stored in PlayerGameInfo when the popup shows.
        UnitySingleton<PlayerGameInfo>.Instance.LearnRune(nSkillIndex, nRuneIndex);

        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Skill_Rune_Learn_Description"), NonStopDataManager.ToLocalize(RuneData.m_strName));

        stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString(), false, null);
        PopUpManager.Instance.OpenMessageBox(messageData);

        UnitySingleton<PlayerGameInfo>.Instance.SaveData();

        UpdateItemInfo();
    }



    //*-------------------------------------
    // 현재 보유하고 있는 아이템에 추가 
    //*-------------------------------------
    public ItemInfo AddItem(CItemBaseInfo itemInfo)
    {
        // A null argument returns null before any level-up check or refresh. Otherwise the
        // ItemInfo returned by PlayerGameInfo is passed back so gacha and compose callers can read
        // its data.
        if (itemInfo == null)
            return null;

        // Adding an item can grant experience, which is why each AddItem overload calls
        // UpdateExpLevelUp right after the add.
        ItemInfo addItem = UnitySingleton<PlayerGameInfo>.Instance.AddItem(itemInfo);

        //플레이어 레벨 증가 체크
        UpdateExpLevelUp();

        UpdateItemInfo();
        return addItem;
    }

    // nonstopCommon.Data.rtDataItem으로 아이템 추가.
    public ItemInfo AddItem(rtDataItem itemData, double dCount = 1)
    {
        // Same flow as the CItemBaseInfo overload, but keyed by table item data with an explicit
        // count that defaults to 1.
        if (itemData == null)
        {
            return null;
        }

        ItemInfo addItem = UnitySingleton<PlayerGameInfo>.Instance.AddItem(itemData, dCount);

        UpdateExpLevelUp();

        UpdateItemInfo();
        return addItem;
    }


    //*---------------------------------
    // 현재 보유하고 있는 아이템에 추가 
    //*---------------------------------
    public void AddItem( ItemInfo itemInfo, double dCount )
    {
        // Adds dCount to an item the player already holds. ShopItemBuyStart and OnShopItemFastBuy
        // pass a negative count through this path to pay with an item.
        if (itemInfo == null)
            return;

        UnitySingleton<PlayerGameInfo>.Instance.AddItem(itemInfo, dCount);

        UpdateExpLevelUp();

        UpdateItemInfo();
    }

    //*-------------------------------------
    // 아이템이 갱신 되었을때 처리
    //*-------------------------------------
    public void UpdateItemInfo( rtDataItem updateItem = null )
    {
        // Asks PopUpManager for each refreshable popup and updates only those it returns. The
        // goods bar and item list on UIManager are updated every time.
        UIShop Shop = (UIShop)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SHOP);
        if (Shop != null)
        {
            Shop.RefreshInfo();
        }

        UIMiniGame MiniGame = (UIMiniGame)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_MINIGAME);
        if (MiniGame != null)
        {
            // The mini game view is given the current medal balance, the currency that
            // OnSmithyItemMake spends.
            MiniGame.RefreshInfo(UnitySingleton<PlayerGameInfo>.Instance.GetMedal());
        }

        UITitleName TitleName = (UITitleName)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_TITLENAME);
        if (TitleName != null)
        {
            TitleName.SetInfo(UnitySingleton<PlayerGameInfo>.Instance);
        }

        UIManager.Instance.UpdateGoods(UnitySingleton<PlayerGameInfo>.Instance);
        // updateItem is null unless the caller names the changed item; ShopItemBuyStart passes the
        // bought item.
        UIManager.Instance.UpdateItemInfo(updateItem);
    }

    //*-----------------------------------
    // SCROLL 구매
    //*-----------------------------------
    public bool OnBuyArtifactItem( PlayerUnitInfo playerUnitInfo, rtDataArtifact artifactData, int nLevel)
    {
        // The price comes from m_BuyPrice at nLevel - 1, so nLevel is 1-based: level 1 reads index
        // 0. A level of 0, or one past the array length, would index out of range. The false
        // argument suppresses the shop prompt on a shortfall.
        if (!OnCheckGoods( GOODS_TYPE.GT_TOKEN, artifactData.m_BuyPrice[nLevel - 1], false))
            return false;

        AddToken( - artifactData.m_BuyPrice[nLevel - 1]) ;

        // The popup opens only when the returned artifact is above level 1 after the level-up. A
        // first purchase that leaves the artifact at level 1 shows no popup.
        ItemInfo artifactInfo = UnitySingleton<PlayerGameInfo>.Instance.ArtifactLevelUp(artifactData, nLevel);
        if( artifactInfo.GetItemLevel() > 1 )
        {
            UIArtifactLevelUp ArtifactLevelUp = (UIArtifactLevelUp)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_ARTIFACT_LEVEL_UP);
            ArtifactLevelUp.SetInfo(artifactInfo);
        }

        // The unit receives the full artifact list from PlayerGameInfo again, not only the changed
        // artifact.
        playerUnitInfo.SetArtifactItem( UnitySingleton<PlayerGameInfo>.Instance.m_listArtifact );

        //Refresh List
        List<CItemBaseInfo> listItem = UnitySingleton<ItemManager>.Instance.RefreshOneArtifactItem( 
                                                                            UnitySingleton<PlayerGameInfo>.Instance.GetArtifactBuyItemList() , artifactData.Index, UnitySingleton<PlayerGameInfo>.Instance );

        // After ItemManager rebuilds the entry for this artifact in the buy list, each listed
        // entry's level is overwritten with the level of the item the player holds, when the
        // player holds it. Entries the player does not own keep their level.
        int nCount = listItem.Count;
        for(int nIndex = 0 ; nIndex < nCount ; ++nIndex)
        {
            ItemInfo playerItem = UnitySingleton<PlayerGameInfo>.Instance.GetItem(listItem[nIndex].m_nDataIndex);
            if (playerItem != null)
            {
                listItem[nIndex].m_nLevel = playerItem.GetItemLevel();
            }
        }

        // Saves locally, then passes null to SaveDataToSocial, as every other persisting path in
        // this class does.
        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        UnitySingleton<PlayerGameInfo>.Instance.SaveDataToSocial(null);
        UpdateItemInfo();
        return true;
    }

    //*--------------------------------------
    // Refresh Artifact.
    //*--------------------------------------
    public void OnRefreshArtifactBuyItem( int nRefreshPrice)
    {
        // Checks the gem price first, but deducts it only when ItemManager returns a new list. A
        // null list shows an error message and spends nothing.
        if (!OnCheckGoods(GOODS_TYPE.GT_GEM, nRefreshPrice))
            return;

        List<CItemBaseInfo> RefreshList = UnitySingleton<ItemManager>.Instance.RefreshArtifactItemList(
                                                                                                            UnitySingleton<PlayerGameInfo>.Instance.GetArtifactBuyItemList(),
                                                                                                            UnitySingleton<PlayerGameInfo>.Instance);
        if (RefreshList != null)
        {
            AddGem(-nRefreshPrice);
            int nCount = RefreshList.Count;
            
            for (int nIndex = 0; nIndex < nCount; ++nIndex)
            {
                ItemInfo playerItem = UnitySingleton<PlayerGameInfo>.Instance.GetItem(RefreshList[nIndex].m_nDataIndex);
                if (playerItem != null)
                {
                    RefreshList[nIndex].m_nLevel = playerItem.GetItemLevel();
                }
            }


            // Persistence, the UI refresh and the analytics log all happen only inside the
            // successful refresh branch.
            UnitySingleton<PlayerGameInfo>.Instance.SaveData();
            UnitySingleton<PlayerGameInfo>.Instance.SaveDataToSocial(null);
            UpdateItemInfo();
            UnitySingleton<AnalyticsManager>.Instance.GemUseLog(AnalyticsManager.GEM_USE_TYPE.GUT_RefreshArtifact, nRefreshPrice);
        }
        else
        {
            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_Atrifact_Refresh_Error_Description"), false, null);
            PopUpManager.Instance.OpenMessageBox(messageData);
        }
    }

    //*---------------------------------------
    // 칭호 구매
    //*---------------------------------------
    public bool OnGetTitleNameItem( PlayerUnitInfo playerUnitInfo , rtDataTitleName titlenameData )
    {
        // Adds the title straight to PlayerGameInfo with a count of 1, so this AddItem call skips
        // the level-up check of this class's own AddItem overloads. The method has no failure path
        // and always returns true.
        UnitySingleton<PlayerGameInfo>.Instance.AddItem(titlenameData, 1);

        playerUnitInfo.SetTitleItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicTitleName);

        UnitySingleton<PlayerGameInfo>.Instance.SaveData();

        UpdateItemInfo();
        return true;
    }


    //*----------------------------
    // 아이템 판매 처리
    //*----------------------------
    public void OnItemSellDone(List<ItemInfo> listItemInfo)
    {
        // Gold for each item is added only when DelItem reports a removal, so an item that fails
        // to delete earns nothing. Example: three items in the list with two deletions credits the
        // sell value of those two. An empty list just refreshes the UI.
        int nCount = listItemInfo.Count;
        for (int nIndex = 0; nIndex < nCount; ++nIndex)
        {
            ItemInfo itemInfo = listItemInfo[nIndex];
            if (UnitySingleton<PlayerGameInfo>.Instance.DelItem(itemInfo))
            {
                AddGold(itemInfo.GetItemSellValue());
            }
        }

        UpdateItemInfo();
    }

    //*-------------------------------------
    // 아이템 강화 진행
    //*-------------------------------------
    public void OnItemEnchantStart( PlayerUnitInfo playerUnitInfo, ItemInfo itemInfo )
    {
        // The cast assumes itemInfo is an EquipItemInfo. The gem cost is read from the item's
        // current enchant data before ItemEnchantSuccess changes it.
        EquipItemInfo equipItemInfo = (EquipItemInfo)itemInfo;

        AddGem(-equipItemInfo.GetEquipEnchantData().m_EnchantCost);

        UnitySingleton<PlayerGameInfo>.Instance.ItemEnchantSuccess(equipItemInfo);
        // Counts one item enchant toward QT_ItemEnchant quests.
        UnitySingleton<QuestManager>.Instance.SetQuestFullFill(itemInfo, 1, QuestType.QT_ItemEnchant);

        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        UnitySingleton<PlayerGameInfo>.Instance.SaveDataToSocial(null);

        playerUnitInfo.SetEquipItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicEquipedItemInfo);

        UpdateItemInfo();
        // The analytics call reads GetEquipEnchantData again after ItemEnchantSuccess, so the
        // logged cost is taken from the enchant data at that point.
        UnitySingleton<AnalyticsManager>.Instance.GemUseLog(AnalyticsManager.GEM_USE_TYPE.GUT_EquipUpgrade, equipItemInfo.GetEquipEnchantData().m_EnchantCost);
    }

    /// <summary>
    /// Applies the stored option change, then saves and refreshes the unit's equipment. The gem
    /// amount logged is the item's m_SubAbilityChangeCost.
    /// </summary>
    public void OnItemOptionChangeDone( PlayerUnitInfo playerUnitInfo, ItemInfo itemInfo)
    {
        UnitySingleton<PlayerGameInfo>.Instance.EquipOptionChange((EquipItemInfo)itemInfo);

        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        UnitySingleton<PlayerGameInfo>.Instance.SaveDataToSocial(null);

        playerUnitInfo.SetEquipItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicEquipedItemInfo);
        UpdateItemInfo();
        UnitySingleton<AnalyticsManager>.Instance.GemUseLog(AnalyticsManager.GEM_USE_TYPE.GUT_EquipUpgrade, ((EquipItemInfo)itemInfo).GetEquipEnchantData().m_SubAbilityChangeCost);
    }

    //*-------------------------------------
    // 아이템 장착 처리
    //*-------------------------------------
    public void OnItemEquipUnEquip(PlayerUnitInfo playerUnitInfo, ItemInfo itemInfo ,bool bEquip )
    {
        // Equip looks up the slot by the item's detail type and the item by its index. Unequip
        // needs only the slot, so any item of that type clears it.
        if (bEquip)
        {
            UnitySingleton<PlayerGameInfo>.Instance.Equip(itemInfo.GetEquipDeatilType(), itemInfo.GetItemIndex() );
        }
        else
        {
            UnitySingleton<PlayerGameInfo>.Instance.UnEquip(itemInfo.GetEquipDeatilType() );
        }

        // The unit is rebuilt from the shared equipped dictionary in PlayerGameInfo after the
        // change, never from the single item passed in.
        playerUnitInfo.SetEquipItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicEquipedItemInfo);

        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        UpdateItemInfo();
    }
    #region Shop

    //*-------------------------------------
    // 상점 오픈 처리
    //*-------------------------------------
    public void OnOpenShop( UIMessageBox box )
    {
        // Called by the message box that OnCheckGoods opens. That box is closed before the shop
        // opens, and the shop gets OnShopItemBuy as its buy listener.
        box.Close();

        UIShop Shop = (UIShop)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SHOP);
        Shop.Init( new NonStopEventListenerShopItemDataIntParam(OnShopItemBuy));
        Shop.SetInfo(UnitySingleton<PlayerGameInfo>.Instance);
    }

   
    //*-------------------------------------
    // 상점 아이템 구매
    //*-------------------------------------
    public void OnShopItemBuy( rtDataShop buyShopItem, int nCount )
    {
        // A shop entry whose required account level is above the player's level only shows a
        // message naming the item and that level, and returns before any payment or refresh.
        if(buyShopItem.m_NeedAcountLevel > UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel())
        {
            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Shop_LevelLimite_Description"),
                                                NonStopDataManager.ToLocalize(buyShopItem.m_strName),
                                                buyShopItem.m_NeedAcountLevel);

            stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString(), false, null);
            PopUpManager.Instance.OpenMessageBox(messageData);
            return;
        }
        
        rtDataItem prefItemData = buyShopItem.linkPaymentItem.GetData();

        // nCount > 0 overrides the table's buy count and scales the payment. Example:
        // m_PaymentItemCount 10 and nCount 3 gives nBuyCount 3 and dPrefCount 30. With nCount 0
        // the table values are used as they are.
        int nBuyCount = buyShopItem.m_BuyItemCount;
        float dPrefCount = buyShopItem.m_PaymentItemCount;

        if (nCount > 0)
        {
            nBuyCount = nCount;
            dPrefCount = dPrefCount * nBuyCount;
        }

        //광고 보기라면.
        if ( prefItemData.m_itemType == ITEM_TYPE.IT_ADS)
        {
            // Ad payment does not use the counts above. The ad reward comes from ShopManager's
            // current ad reward item and is granted later through AdsFinish.
            UnitySingleton<AdsManager>.Instance.ShowAds(UnitySingleton<ShopManager>.Instance.GetADSRewardItem(), AdsFinish);
        }
        //인앱 결제라면.
        else if ( prefItemData.m_itemType == ITEM_TYPE.IT_CASH)
        {
            // For in-app payment the screen block popup is opened and later closed by
            // ShopItemBuyStart or ShopItemBuyFail. The purchase is started first and the success
            // and failure callbacks are registered right after it.
            if(PopUpManager.Instance != null)
                PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK);

            UnitySingleton<InAppPurchaserManager>.Instance.BuyProductID(buyShopItem.m_ShopMarketProductID);
            UnitySingleton<InAppPurchaserManager>.Instance.SetEvent(new NonStopEventListenerShopItemDataIntParam(ShopItemBuyStart)
                                                                    , new NonStopEventListener(ShopItemBuyFail));
        }
        else
        {
            // Any other payment type is taken from a held item. A missing item, or a count below
            // dPrefCount, shows an error naming that item, using the table name when the player
            // has none.
            ItemInfo prefItem = UnitySingleton<PlayerGameInfo>.Instance.GetItem(prefItemData.Index);
            if( prefItem == null || prefItem.GetItemCount() < dPrefCount)
            {
                //Notify Error ... 
                GlobalFuntion.strLocal.Clear();
                GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Shop_Buy_Error_Description"),
                                                    NonStopDataManager.ToLocalize(prefItem != null ? prefItem.GetItemName() : prefItemData.m_strName));

                stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString(), false, null);
                PopUpManager.Instance.OpenMessageBox(messageData);
            }
            else
            {
                // The payment is cast to int before it is made negative, so a fractional count is
                // truncated toward zero.
                UnitySingleton<PlayerGameInfo>.Instance.AddItem(prefItem, -(int)dPrefCount);

                ShopItemBuyStart(buyShopItem, nBuyCount);

                // The logged amount is the table's unscaled m_PaymentItemCount, so nBuyCount does
                // not multiply the value recorded here.
                UnitySingleton<AnalyticsManager>.Instance.GemUseLog(AnalyticsManager.GEM_USE_TYPE.GUT_Shop, (int)buyShopItem.m_PaymentItemCount, buyShopItem.Index);
            }
        }
        // Runs on every path that gets past the level check, including ads, in-app purchases
        // started but not finished, and failed item payments.
        UpdateAssignmentInfo();
    }

    /// <summary>
    /// Delivers a purchase. It is called directly for item payments and registered as the in-app
    /// success callback. It first marks the in-app purchase as done and closes the screen block if
    /// it is open.
    /// </summary>
    public void ShopItemBuyStart( rtDataShop buyShopItem, int nBuyCount)
    {
        UnitySingleton<InAppPurchaserManager>.Instance.SetUseInAppPurchaserDone();

        if (PopUpManager.Instance != null)
        {
            UIPopUp screenBlock = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);

            if (screenBlock != null && screenBlock.IsOpened())
            {
                screenBlock.Close();
            }
        }

        ItemInfo addItem = null;
        
        //인앱 결제인데 아이템 구성이 박스라면 박스 연출 출력
        UnitySingleton<ShopManager>.Instance.SetShopBuyItem(buyShopItem);
        if ( buyShopItem.linkBuyItem.GetData().m_itemType == ITEM_TYPE.IT_RANDOMBOX)
        {
            rtDataRandomBox randomBox = (rtDataRandomBox)buyShopItem.linkBuyItem.GetData();
            List<CItemBaseInfo> listGachaItems = new List<CItemBaseInfo>();
            List<stGachaItemInfo> listGachaItemInfos = new List<stGachaItemInfo>();
            
            RewardManager.CalShopGachaItem(randomBox, ref listGachaItems, UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel());

            int nGatchaResult = listGachaItems.Count;
            for (int nIndex = 0 ; nIndex < nGatchaResult ; ++nIndex)
            {
                CItemBaseInfo ItemInfo = listGachaItems[nIndex];
                addItem = AddItem(ItemInfo);

                stGachaItemInfo GachaItemInfo;

                GachaItemInfo.m_ItemData = addItem.GetItemData();
                GachaItemInfo.m_dCount = ItemInfo.m_dCount;
                listGachaItemInfos.Add(GachaItemInfo);
            }

            // A shop entry counts as limited when m_BuyLimitedCount is above 0. That flag and
            // nBuyCount are passed to the gacha popup together with the rolled items.
            bool bLimitedItem = buyShopItem.m_BuyLimitedCount > 0;

            if (nGatchaResult > 0)
            {
                // Reuses an already open gacha popup, or opens one, and wires OnShopItemBuy into
                // it. No popup is shown when the roll produced nothing.
                UIGacha Gacha = (UIGacha)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_GACHA);

                if (Gacha == null || !Gacha.IsOpened())
                {
                    Gacha = (UIGacha)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_GACHA);
                }

                Gacha.Init(new NonStopEventListenerShopItemDataIntParam(OnShopItemBuy));
                Gacha.SetInfo(listGachaItemInfos, buyShopItem, nBuyCount, bLimitedItem);
            }
            else
            {
                listGachaItemInfos.Clear();
            }
            
        }
        else if (buyShopItem.linkBuyItem.GetData().m_itemType == ITEM_TYPE.IT_PACKAGE)
        {
            // A package grants each linked package item with that entry's own m_ItemCount.
            // nBuyCount is not applied to package contents.
            rtDataPackage package = (rtDataPackage)buyShopItem.linkBuyItem.GetData();

            int nCount = package.linkPackageItems.GetLinkList().Count;
            for ( int nIndex = 0 ; nIndex < nCount ; ++ nIndex)
            {
                rtDataPackageItem packageItem = (rtDataPackageItem)package.linkPackageItems.GetLinkList()[nIndex];
                addItem = AddItem(packageItem.linkItem.GetData(), packageItem.m_ItemCount);
                
            }

        }
        else
        {
            // A plain item is granted nBuyCount times its unit, which is the caller's count or the
            // table's m_BuyItemCount.
            addItem = AddItem( buyShopItem.linkBuyItem.GetData(), nBuyCount );
        }

        // One QT_ShopUse progress is recorded per call, keyed by the shop entry index.
        UnitySingleton<QuestManager>.Instance.SetQuestFullFill(1, buyShopItem.Index, QuestType.QT_ShopUse);

        rtDataItem bonusItem = buyShopItem.linkBonusItem.GetData();
        // A bonus item is added with its own count. The generic "buy done" message is shown only
        // when there is no bonus and the bought item is not a random box.
        if (bonusItem != null)
        {
            ItemInfo bonusAddItem = AddItem( bonusItem, buyShopItem.m_BonusItemCount );
        }
        else if (buyShopItem.linkBuyItem.GetData().m_itemType  != ITEM_TYPE.IT_RANDOMBOX)
        {
            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Shop_Buy_Done"));

            stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString(), false, null);
            PopUpManager.Instance.OpenMessageBox(messageData);
        }
        
        // UpdateItemInfo is given the bought item so UIManager can refresh that item, and the data
        // is then saved locally and through SaveDataToSocial.
        UpdateItemInfo( buyShopItem.linkBuyItem.GetData());
        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        UnitySingleton<PlayerGameInfo>.Instance.SaveDataToSocial(null);
    }

    /// <summary>
    /// In-app failure callback: releases the purchase state and the screen block, and grants
    /// nothing.
    /// </summary>
    public void ShopItemBuyFail()
    {
        UnitySingleton<InAppPurchaserManager>.Instance.SetUseInAppPurchaserDone();

        if (PopUpManager.Instance != null)
        {
            UIPopUp screenBlock = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);

            if (screenBlock != null && screenBlock.IsOpened())
            {
                screenBlock.Close();
            }
        }
    }


    /// <summary>
    /// Ad completion callback. The detail popup is closed first. If the base reward popup is
    /// already open, the method returns right away, which also skips granting the item, refreshing
    /// the ad reward and setting the ad reward time.
    /// </summary>
    public void AdsFinish( rtDataShop rewardItem, int nCount)
    {
        UIAdsDetailInfo AdsDetailInfo = (UIAdsDetailInfo)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_ADS_REWARD_ITEM_INFO);
        if (AdsDetailInfo != null)
        {
            AdsDetailInfo.CloseWindow();
        }

        //보상 연출창으로 진입 할때, 다른 보상연출 창이 있는지 체크하고
        //다른 보상 연출 창이 열려있다면 광고를 보여주지 않습니다.
        UIBaseReward BaseReward = (UIBaseReward)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_BASE_REWARD);
        if (BaseReward != null)
        {
            if (BaseReward.IsOpened())
                return;
        }
        

        // The reward popup is set up before AddItem, and it always uses m_BuyItemCount; the nCount
        // argument is not read.
        BaseReward = (UIBaseReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BASE_REWARD);
        GlobalFuntion.strLocal.Clear();

        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Ads_RewardResult_Description"),
                                                NonStopDataManager.ToLocalize(rewardItem.linkBuyItem.GetData().m_strName ), rewardItem.m_BuyItemCount);
        BaseReward.SetInfo(rewardItem.linkBuyItem.GetData(), rewardItem.m_BuyItemCount, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString());

        AddItem(rewardItem.linkBuyItem.GetData(), rewardItem.m_BuyItemCount);

        // The ad reward item is refreshed and the reward time stamped only after the item has been
        // granted.
        UnitySingleton<ShopManager>.Instance.RefreshADSRewardItem();
        UpdateItemInfo();

        UpdateAssignmentInfo();

        UnitySingleton<PlayerGameInfo>.Instance.SetADSRewardTime();
    }

    //*------------------------------
    // Item FastBuy
    //*------------------------------
    public void OnShopItemFastBuy( rtDataShop buyShopItem )
    {
        // Fast buy uses the table's payment and buy counts with no multiplier, and returns
        // silently on a shortfall without a message or refresh.
        rtDataItem prefItemData = buyShopItem.linkPaymentItem.GetData();
        
        float dPrefCount = buyShopItem.m_PaymentItemCount;

        ItemInfo prefItem = UnitySingleton<PlayerGameInfo>.Instance.GetItem(prefItemData.Index);
        if (prefItem == null || prefItem.GetItemCount() < dPrefCount )
        {
            //Notify Error ...
            return;
        }
        else
        {
            // Both the payment (truncated to int, made negative) and the grant go through this
            // class's AddItem, so each starts a level-up check.
            AddItem(prefItem, -(int)dPrefCount);
            AddItem(buyShopItem.linkBuyItem.GetData(), buyShopItem.m_BuyItemCount);
        }
        
        UpdateItemInfo();
        UpdateAssignmentInfo();
        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
    }
    #endregion


    //*--------------------------------
    // 타임 머신
    //*--------------------------------
    public bool OnStartTimeMachine( int nStartDay, double dCost )
    {
        //gem
        if (!OnCheckGoods(GOODS_TYPE.GT_GEM, dCost))
            return false;

        // Gems are deducted before the analytics branch. The branch compares nStartDay with the
        // survival day before SetSurvivalModeLiveDay changes it. Example: live day 10 with start
        // 15 logs a future jump, while start 10 or lower logs a jump back.
        AddGem(-dCost);

        if (nStartDay > UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay())
            UnitySingleton<AnalyticsManager>.Instance.GemUseLog(AnalyticsManager.GEM_USE_TYPE.GUT_TimeslipFuture, (int)dCost);
        else
            UnitySingleton<AnalyticsManager>.Instance.GemUseLog(AnalyticsManager.GEM_USE_TYPE.GUT_TimeslipBack, (int)dCost);

        UnitySingleton<PlayerGameInfo>.Instance.SetSurvivalModeLiveDay(nStartDay);
            
        // The stage mode is set to the chosen day with the flag true, and the result is saved.
        UnitySingleton<PlayerGameInfo>.Instance.SetSurvivalStageMode(nStartDay, true );
        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        return true;
    }

    //*---------------------------------
    // 골드 던전 시작
    //*---------------------------------
    public void OnStartGoldDungeon(bool bBattleStart)
    {
        // Does nothing unless PlayerGameInfo reports the gold dungeon open. Both flags are set
        // from bBattleStart before StartGoldDungeon runs.
        if (!UnitySingleton<PlayerGameInfo>.Instance.IsGoldDungeonOpen())
            return;

        UnitySingleton<PlayerGameInfo>.Instance.m_bBattleStart = bBattleStart;
        UnitySingleton<PlayerGameInfo>.Instance.m_bStartCampsiteGoldDungeon = bBattleStart;
        UnitySingleton<PlayerGameInfo>.Instance.StartGoldDungeon();
    }

    //*---------------------------------
    // 골드 던전 인덱스를 Get
    //*---------------------------------
    public int GetGoldDungeonIndex()
    {
        // Both key values are parsed from strings into int arrays; the index array and the
        // probability array are expected to line up position by position. TelrariaFuntion.Random
        // picks one stage index from them, and nTotalProb is only passed by ref and not read
        // afterwards.
        int[] nStageIndex = TelrariaFuntion.ParsingArrayInt(NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonStageIndex").m_strValue);
        int[] nStageProb = TelrariaFuntion.ParsingArrayInt(NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonStageProb").m_strValue);

        int nTotalProb = 0;
        return TelrariaFuntion.Random<int>(nStageIndex, nStageProb, ref nTotalProb);
    }

    //*-----------------------------------------------
    // 장비 합성 시작
    //*-----------------------------------------------
    public ItemInfo OnStartEquipCompose( List<ItemInfo> listSelectEquipItem )
    {
        // An empty selection returns null. The compose rule is the first EquipCompose row, in
        // dictionary enumeration order, whose grade matches the first selected item's grade. Only
        // the first item's grade is checked.
        if (listSelectEquipItem.Count == 0)
            return null;

        rtDataEquipCompose composeData = null;
        Dictionary<int, rtData> composeTable = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.EquipCompose);
        foreach (KeyValuePair<int, rtData> pair in composeTable)
        {
            rtDataEquipCompose composeInfo = (rtDataEquipCompose)pair.Value;
            if (composeInfo.m_Grade == listSelectEquipItem[0].GetEquipGrade())
            {
                composeData = composeInfo;
                break;
            }
        }

        // The selection must hold at least m_nNeedCount items. Example: a need count of 3 with two
        // items selected returns null before any gems are checked.
        if (listSelectEquipItem.Count < composeData.m_nNeedCount)
            return null;

        if (!OnCheckGoods(GOODS_TYPE.GT_GEM, composeData.m_nCost))
            return null;
        

        ItemInfo addItem = null;

        List<CItemBaseInfo> listComposeResultItem = new List<CItemBaseInfo>();

        // Rolls the result from the compose row's random group with a count of 1. Every result
        // item is added, and the last one added is returned.
        RewardManager.CalReward(rtDataEnum.TABLE.RandomBoxItemList, composeData.m_nRandomGroupID, 1, ref listComposeResultItem);

        int composeResult = listComposeResultItem.Count;
        for (int nIndex = 0; nIndex < composeResult; ++nIndex)
        {
            CItemBaseInfo ComposeItemInfo = listComposeResultItem[nIndex];
            addItem = AddItem(ComposeItemInfo);
        }

        // The selected items are removed one each, directly through PlayerGameInfo, after the
        // results have been added and before the gem cost is taken.
        composeResult = listSelectEquipItem.Count;
        for (int nIndex = 0; nIndex < composeResult; ++nIndex)
        {
            UnitySingleton<PlayerGameInfo>.Instance.AddItem(listSelectEquipItem[nIndex], -1 );
        }

        AddGem(-composeData.m_nCost);

        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        UnitySingleton<PlayerGameInfo>.Instance.SaveDataToSocial(null);

        UpdateItemInfo();
        return addItem;
    }

    //*-------------------------------------------------
    // 출석 보상 
    //*-------------------------------------------------
    public ItemInfo OnAttendanceReward( rtDataItem itemData, double dCount = 1 )
    {
        // For a random box, the box is rolled with level 0 and the last item added is returned.
        // For any other item, the AddItem result is discarded, so the method returns null.
        ItemInfo addItem = null;

        if (itemData.m_itemType == ITEM_TYPE.IT_RANDOMBOX)
        {
            rtDataRandomBox randomBox = (rtDataRandomBox)itemData;
            List<CItemBaseInfo> listGachaItems = new List<CItemBaseInfo>();

            RewardManager.CalShopGachaItem(randomBox, ref listGachaItems, 0);

            int nGatchaResult = listGachaItems.Count;
            for (int nIndex = 0; nIndex < nGatchaResult; ++nIndex)
            {
                CItemBaseInfo ItemInfo = listGachaItems[nIndex];
                addItem = AddItem(ItemInfo);
            }
        }
        else
        {
            AddItem(itemData, dCount);
        }

        UpdateItemInfo();
        UpdateAssignmentInfo();

        return addItem;
    }

    //*----------------------------------------
    // 업적/도전 정보 갱신
    //*----------------------------------------
    public void UpdateAssignmentInfo()
    {
        // Refreshes the challenge and achievement popups, each only if PopUpManager returns it.
        UpdateChallengeInfo();
        UpdateAchievementInfo();
        
    }

    public void UpdateChallengeInfo()
    {
        UIChallenge Challenge = (UIChallenge)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_CHALLENGE);

        if (Challenge == null)
            return;

        Challenge.RefreshChallengeInfo();
    }

    public void UpdateAchievementInfo()
    {
        UIAchievement Achievement = (UIAchievement)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_ACHIEVEMENT);

        if (Achievement == null)
            return;

        Achievement.RefreshQuestInfo();
    }


    //챌린지나 도전과제의 보상을 획득할 때
    public void OnChallengeReward(QuestInfo questInfo)
    {
        // Grants the quest's reward item and count, shows the reward popup, then marks the reward
        // as taken. The challenge success count rises only for ASST_CHALLENGE quests.
        rtDataItem rewardItem = questInfo.GetQuestRewardItem();
        AddItem(rewardItem, questInfo.GetQuestRewardCount());

        UIBaseReward BaseReward = (UIBaseReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BASE_REWARD);
        BaseReward.SetInfo(questInfo);

        questInfo.SetGetedReward();
        if (questInfo.GetAssignmentType() == ASSIGNMENT_TYPE.ASST_CHALLENGE)
            UnitySingleton<PlayerGameInfo>.Instance.GetGameData().m_ChallengeInfo.AddSucessCount();

        // Achievement conditions are checked against this quest, the list is re-sorted, and the
        // result is saved before the views are refreshed.
        UnitySingleton<QuestManager>.Instance.CheckQuestConditionCount(questInfo, QuestKindType.QKT_Achievement);
        UnitySingleton<QuestManager>.Instance.SortAchievements();
        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        UpdateItemInfo();
        UpdateAssignmentInfo();
    }

    //*-----------------------------------
    // 대장간 아이템 게임 생산
    //*-----------------------------------
    public ItemInfo OnSmithyItemMake( rtDataSmithy item )
    {
        // Smithy crafting costs medals with the shop prompt suppressed. The medals are deducted
        // before the roll, and the last rolled item added is returned, or null when the roll
        // produced nothing.
        if (!OnCheckGoods(GOODS_TYPE.GT_MEDAL, item.m_PaymentCost, false))
            return null;
        
        AddMedal(-item.m_PaymentCost);

        ItemInfo addItem = null;

        List<CItemBaseInfo> listRewardItem = new List<CItemBaseInfo>();

        RewardManager.CalReward(rtDataEnum.TABLE.RandomBoxItemList, item.m_RandomGroupIndex, 1, ref listRewardItem);

        int rewardResult = listRewardItem.Count;
        for (int nIndex = 0; nIndex < rewardResult; ++nIndex)
        {
            CItemBaseInfo ComposeItemInfo = listRewardItem[nIndex];
            addItem = AddItem(ComposeItemInfo);
        }

        UpdateItemInfo();
        UpdateAssignmentInfo();

        return addItem;
    }

    #region Level Up 처리

    //*-------------------------------------
    // 경험치 업 체크
    //*-------------------------------------
    void UpdateExpLevelUp()
    {
        // Each call starts its own ShowLevelUp coroutine on this MonoBehaviour.
        StartCoroutine(ShowLevelUp());
    }

    //HACK : 경험치 획득량과는 별개로 Popup UI가 연출 할 수 있게 처리 되어 있음.
    IEnumerator ShowLevelUp()
    {
        // Loops once per pending level-up reported by CheckExpLevelUp. Each pass opens the
        // level-up popup, whose callback OnLevelUpReward opens the reward info popup.
        while (UnitySingleton<PlayerGameInfo>.Instance.CheckExpLevelUp())
        {
            UIAlramLevelUp levelUp = (UIAlramLevelUp)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_LEVEL_UP);

            //Notify Level Up

            stAlramData alramData = AlramData.CreateAlramLevelUpData(UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(), 
                0, new NonStopEventListenerUIAlramParam(OnLevelUpReward) );

            levelUp.SetAlramData(alramData);
            levelUp.OnScreenBlock();

            // If an achievement is tied to the new level, it is reported to SocialManager with a
            // value of 100.
            rtDataAchievement prelevelupAcheve = UnitySingleton<QuestManager>.Instance.GetLevelUpAchievement(UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel());
            if (prelevelupAcheve != null)
            {
                UnitySingleton<SocialManager>.Instance.SendAchievementCount(GlobalFuntion.GetAchievementIDByPlatform(prelevelupAcheve), 100);
            }

            UIManager.Instance.UpdateLevelInfo(UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(),
                UnitySingleton<PlayerGameInfo>.Instance.GetCurExpRate(), UnitySingleton<PlayerGameInfo>.Instance.IsLevelMax());

            // Waits frame by frame until the reward info popup exists and is open, then until it
            // closes, so the next level-up is not shown before the player has closed the current
            // reward.
            UIPopUp LevelupRewardInfo = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_LEVELUP_REWARD_INFO);
            while (LevelupRewardInfo == null || ((LevelupRewardInfo != null ) && LevelupRewardInfo.IsOpened() == false) )
            {
                LevelupRewardInfo = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_LEVELUP_REWARD_INFO);
                yield return null;
            }

            while( LevelupRewardInfo == null || ((LevelupRewardInfo != null) && LevelupRewardInfo.IsOpened() == true) )
            {
                LevelupRewardInfo = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_LEVELUP_REWARD_INFO);
                yield return null;
            }
            
            UpdateItemInfo();
        }

        //다음 목표 레벨업을 계산해 준다.
        UnitySingleton<QuestManager>.Instance.SetLevelUpAchievement( UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel() + 1 ,
                                                                                    UnitySingleton<PlayerGameInfo>.Instance.GetCurExpRate());

        // After the loop, the next level-up achievement is set for level + 1 and the level bar is
        // refreshed once more, which also runs when no level-up happened.
        UIManager.Instance.UpdateLevelInfo(UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(),
        UnitySingleton<PlayerGameInfo>.Instance.GetCurExpRate(), UnitySingleton<PlayerGameInfo>.Instance.IsLevelMax());
    }

    //*-------------------------------------
    // 레벨업 보상 처리
    //*-------------------------------------
    public void OnLevelUpReward( UIAlram alram)
    {
        // Fills QT_UserLevel quests with the current level, then opens the reward info popup that
        // ShowLevelUp is waiting for.
        UnitySingleton<QuestManager>.Instance.SetQuestFullFill( UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(), 0 , QuestType.QT_UserLevel);

        UILevelupRewardInfo LevelUpRewardInfo = (UILevelupRewardInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_LEVELUP_REWARD_INFO);
        LevelUpRewardInfo.SetInfo(UnitySingleton<PlayerGameInfo>.Instance.GetAccountInfo() , UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel());
    }
    #endregion 

    /// <summary>
    /// Grants a gift item through AddItem, then shows the reward popup with the localized item name
    /// and the count formatted by UIFuntion.GetMeasureString.
    /// </summary>
    public void OnRewardGiftItem(rtDataItem rewardItem, double dCount)
    {
        AddItem(rewardItem, dCount );

        UIBaseReward BaseReward = (UIBaseReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BASE_REWARD);
        GlobalFuntion.strLocal.Clear();

        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Gift_RewardResult_Description"),
            NonStopDataManager.ToLocalize(rewardItem.m_strName), UIFuntion.GetMeasureString(dCount));
        BaseReward.SetInfo(rewardItem, dCount, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString());

        UpdateItemInfo();
    }
}
