/*
 * Drives the campsite screen, which holds the main menus, the guardian, inventory, skill and
 * artifact panels, and the buttons that open popups such as the shop, mini-games, time machine,
 * gifts and league. InitUI wires each panel to private handlers that call ContentsManager to
 * change game state and then refresh the panel that asked. The Open* menu methods switch the menu
 * tab, move the campsite camera to a page and show or hide the campsite background together.
 * Update runs three per-frame checks: it rotates the warning text, counts down the event reward
 * and sets the league buttons' visibility. The league and event reward flows are coroutines that
 * block the screen until TimeManager has loaded the time zone.
 */
using System.Collections.Generic;

public class UICampsiteMode : UIMode
{
    /// <summary>
    /// Camera controller supplied through SetCameraMove. Every menu-switching Open* method and the
    /// back-key handler dereference it, so it must be set before any of them runs.
    /// </summary>
    private CampsiteCameraMove m_getCameraMove;
    public UILabel m_labelSurvivalDay;
    public UnityEngine.GameObject m_objCampsiteBackGround;
    public UnityEngine.GameObject m_objMenuLeft;
    public UnityEngine.GameObject m_objMenuRight;
    public UnityEngine.GameObject m_objMenuBottom;
    public UnityEngine.GameObject m_objGooglePlay;
    public UnityEngine.GameObject m_objGameCenter;
    public UnityEngine.GameObject m_objNotice;
    public UnityEngine.GameObject m_objTimeMachine;
    public UnityEngine.GameObject m_objEventReward;
    public UnityEngine.GameObject m_objAttendance;
    public UnityEngine.GameObject m_objLeague;
    public UnityEngine.GameObject m_objLeagueParticipation;
    public UIButton m_btnEventReward;
    public UILabel m_labelEventReward;
    public UIMenuCampsite m_UIMenuButton;
    public UIGuardianInfo m_UIGuardian;
    public UIInventory m_UIInventory;
    public UISkillInfo m_UISkillInfo;
    public UIArtifactInfo m_UIArtifactInfo;
    public UnityEngine.Transform m_tranLevelEffect;
    public UIMenuMiniGame m_UIMiniGame;
    public UIMenuNotice m_UINotice;
    public UIMenuGift m_UIGift;
    public UILabel m_labelWarningMessage;
    /// <summary>
    /// Localized warning texts, built in SetLocalize with exactly two entries. UpdateWarningMessage
    /// cycles through them by index and OnLanguageChangeMode picks one at random.
    /// </summary>
    private string[] m_arrayWarningMessage;
    /// <summary>
    /// Seconds left before the warning label switches to the next message. It starts at zero, so
    /// the first Update switches right away.
    /// </summary>
    private float m_fWarningMessageChangeTime;
    private int m_nWarningMessageIndex;
    /// <summary>
    /// Sets which optional buttons start visible. The event reward button appears only when the
    /// CT_EventReward cheat is open, and UpdateEventReward does nothing while it is hidden.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        RUITools.SetActive(m_objNotice, false);
        RUITools.SetActive(m_objLeague, false);
        m_UINotice.SetActiveNewIcon(false);
        RUITools.SetActive(m_objEventReward, UnitySingleton<CheatManager>.Instance.IsOpenCheat(CHEAT_TYPE.CT_EventReward));
        RUITools.SetActive(m_objGooglePlay, true);
        RUITools.SetActive(m_objGameCenter, false);
    }
    /// <summary>
    /// Fills the shared localized label slots by fixed index, so the order of m_labelLocalize in
    /// the scene must match these indices.
    /// </summary>
    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Bar_MiniGame");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_NonCheckReward_Name");
        m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Option_Name");
        m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_Achievement_Name");
        m_labelLocalize[4].text = NonStopDataManager.ToLocalize("$strKey_UI_Shop_Name");
        m_labelLocalize[5].text = NonStopDataManager.ToLocalize("$strKey_UI_Bar_BattleStart");
        m_labelLocalize[6].text = NonStopDataManager.ToLocalize("$strKey_UI_Ranking_Name");
        m_labelLocalize[7].text = NonStopDataManager.ToLocalize("$strKey_UI_GooglePlay_Name");
        m_labelLocalize[8].text = NonStopDataManager.ToLocalize("$strKey_UI_Notice_Name");
        m_labelLocalize[9].text = NonStopDataManager.ToLocalize("$strKey_UI_GameCenter_Name");
        m_labelLocalize[10].text = NonStopDataManager.ToLocalize("$strKey_UI_TimeMachine_Name");
        m_labelLocalize[11].text = NonStopDataManager.ToLocalize("$strKey_UI_EquipCompose_Name");
        m_labelLocalize[12].text = NonStopDataManager.ToLocalize("$strKey_UI_Gift_Name");
        m_labelLocalize[13].text = NonStopDataManager.ToLocalize("$strKey_UI_Attendance_Name");
        m_labelLocalize[14].text = NonStopDataManager.ToLocalize("$strKey_UI_League_Name");
        m_labelLocalize[15].text = NonStopDataManager.ToLocalize("$strKey_UI_League_Name");

        m_labelLocalize[16].text = NonStopDataManager.ToLocalize("$strKey_UI_Message_League_WarningMessage");
        // Rebuilt on every SetLocalize call, so the rotating warning label picks up the current
        // language on its next switch.
        m_arrayWarningMessage = new string[] { NonStopDataManager.ToLocalize("$strKey_UI_Message_Game_WarningMessage"), NonStopDataManager.ToLocalize("$strKey_UI_Message_Game_WarningMessage2") };
    }
    /// <summary>
    /// Refreshes the text that SetLocalize does not cover: the survival-day label, each panel's own
    /// texts, the artifact list, and a randomly chosen warning message.
    /// </summary>
    protected override void OnLanguageChangeMode()
    {
        SetSurvivalLevel();
        m_UIMenuButton.OnLanguageChange();
        m_UIGuardian.OnLanguageChange();
        m_UIInventory.OnLanguageChange();
        m_UISkillInfo.OnLanguageChange();
        m_UIArtifactInfo.OnLanguageChange();
        m_UIArtifactInfo.RefreshInfo(UnitySingleton<PlayerGameInfo>.Instance.GetArtifactBuyItemList());
        RUITools.SetLabelText(m_labelWarningMessage, TelrariaFuntion.Random<string>(m_arrayWarningMessage));
    }
    /// <summary>
    /// Registers the shop goods menu, shows goods and level, adds this mode to the manager's mode
    /// list, and then gives each panel its callbacks before its data. Everything after base.InitUI
    /// reads m_getPlayerGameInfo, so that field must already hold the player's info.
    /// </summary>
    public override void InitUI(UIManager uiManager)
    {
        base.InitUI(uiManager);
        uiManager.CreateMenuGoods(new NonStopEventListener(OpenShop));
        uiManager.UpdateGoods(m_getPlayerGameInfo);
        uiManager.UpdateLevelInfo(m_getPlayerGameInfo.GetPlayerLevel(), m_getPlayerGameInfo.GetCurExpRate(), m_getPlayerGameInfo.IsLevelMax());

        uiManager.m_listUIMode.Add(this);
        UIFuntion.CreateLevelEffectObject(m_getPlayerGameInfo.GetPlayerLevel(), m_tranLevelEffect);
        SetSurvivalLevel();

        m_UIGuardian.Init(null);
        m_UIGuardian.SetInfo(UnitySingleton<PlayerGameInfo>.Instance, m_getPlayerUnitInfo);
        // The inventory reports enchant, option change, equip or unequip, fixed-unit enchant and
        // sell actions back through these listeners, and uses ContentsManager.OnCheckGoods to test
        // whether the player can afford something.
        m_UIInventory.Init(new NonStopEventListenerItemInfoParam(OnItemEnchantStart), new NonStopEventListenerItemInfoParam(OnItemOptionChangeDone), new NonStopEventListenerItemInfoAndBoolParam(OnItemEquipUnEquip), new NonStopEventListenerCheckGoods(UnitySingleton<ContentsManager>.Instance.OnCheckGoods), new NonStopEventListener(OnUpdateExclamationEquipItemIcon), new NonStopEventListenerMainAbilityTypeDoubleParam(OnFixedUnitEnchantStart), new NonStopEventListenerItemInfoParam(OnItemSell));
        m_UIInventory.SetInfo(UnitySingleton<PlayerGameInfo>.Instance, m_getPlayerUnitInfo);

        m_UISkillInfo.Init(new NonStopEventListenerIntIntParam(OnSkillEquip), new NonStopEventListenerIntParam(OnSkillUnEquip), new NonStopEventListenerIntIntParam(OnChangeRune), new NonStopEventListenerIntIntParam(OnLearnSkillRune), new NonStopEventListenerCheckGoods(UnitySingleton<ContentsManager>.Instance.OnCheckGoods));
        m_UISkillInfo.SetInfo(UnitySingleton<PlayerGameInfo>.Instance, m_getPlayerUnitInfo);

        m_UIArtifactInfo.Init(new NonStopEventListenerUIArtifactBuyItemParam(OnArtifactBuy), new NonStopEventListenerIntParam(OnRefreshArtifactBuyProductItem));
        m_UIArtifactInfo.SetInfo(UnitySingleton<PlayerGameInfo>.Instance, m_getPlayerUnitInfo, UnitySingleton<PlayerGameInfo>.Instance.GetArtifactBuyItemList());

        // Starts a time zone refresh so later time checks, such as the event reward countdown,
        // have current data.
        UnitySingleton<TimeManager>.Instance.UpdateTimeZone();
    }
    /// <summary>
    /// The time machine button shows only when the rebirth count is above zero, so it stays hidden
    /// until the first rebirth.
    /// </summary>
    public override void InitPlayerGameInfo(PlayerGameInfo gameInfo)
    {
        base.InitPlayerGameInfo(gameInfo);
        m_UIMiniGame.SetMedalCount(gameInfo.GetMedal());
        RUITools.SetActive(m_objTimeMachine, m_getPlayerGameInfo.GetRebirthCount() > 0);
    }
    public void SetCameraMove(CampsiteCameraMove cameraMove)
    {
        m_getCameraMove = cameraMove;
    }
    /// <summary>
    /// GlobalFuntion.strLocal is a builder that other methods here also use, so it is cleared
    /// before each format. Otherwise text from an earlier message would stay in front of the
    /// survival-day text.
    /// </summary>
    private void SetSurvivalLevel()
    {
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Bar_SurvivalDay"), m_getPlayerGameInfo.GetSurvivalModeLiveDay());
        RUITools.SetLabelText(m_labelSurvivalDay, GlobalFuntion.strLocal);
    }
    /// <summary>
    /// Runs every frame. The three steps do not depend on each other.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        UpdateWarningMessage();
        UpdateEventReward();
        UpdateLeague();
    }
    /// <summary>
    /// Counts down by frame time. Once the timer goes below zero it resets to 10 seconds and moves
    /// to the next message. With two messages and a start value of zero, the first frame shows
    /// index 1, then index 0 ten seconds later, then index 1 again.
    /// </summary>
    private void UpdateWarningMessage()
    {
        m_fWarningMessageChangeTime -= UnityEngine.Time.deltaTime;
        if (m_fWarningMessageChangeTime < 0.0f)
        {
            m_fWarningMessageChangeTime = 10.0f;
            m_nWarningMessageIndex++;
            // The modulo keeps the index inside the array. With length 2, the index goes 1, then 2
            // % 2 = 0, then 1.
            m_nWarningMessageIndex = m_nWarningMessageIndex % m_arrayWarningMessage.Length;
            RUITools.SetLabelText(m_labelWarningMessage, m_arrayWarningMessage[m_nWarningMessageIndex]);
        }
    }
    /// <summary>
    /// Android back key: from any tab other than the campsite it returns to the campsite and
    /// returns true to mark the key as handled. On the campsite tab it returns false and leaves the
    /// key to the caller.
    /// </summary>
    protected override bool UpdateAndroidBackkeyMode()
    {
        if (m_UIMenuButton.GetCurMenuType() != MENU_CAMPSITE_TYPE.MCT_Campsite)
        {
            OpenCampsite();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Ignores which item changed and refreshes the guardian, inventory and artifact panels, along
    /// with the mini-game medal count.
    /// </summary>
    public override void UpdateItemInfo(nonstopCommon.Data.rtDataItem updateItem)
    {
        OnUpdateItemInfo();
        m_UIMiniGame.SetMedalCount(m_getPlayerGameInfo.GetMedal());
    }
    /// <summary>
    /// Runs only while the event reward button is visible. A negative remaining time means the
    /// reset has passed: the label shows the reward text and the button is enabled. Otherwise the
    /// label shows the countdown and the button is disabled.
    /// </summary>
    private void UpdateEventReward()
    {
        if (!RUITools.GetActive(m_objEventReward))
        {
            return;
        }

        System.TimeSpan timeReward = UnitySingleton<TimeManager>.Instance.GetResetRemainTime(ResetTimeType.RTT_CAMPSITE_EVENT);
        if(timeReward.TotalSeconds < 0)
        {
            RUITools.SetLabelText(m_labelEventReward, NonStopDataManager.ToLocalize("$strKey_UI_Reward"));
            m_btnEventReward.enabled = true;
        }
        else
        {
            RUITools.SetLabelText(m_labelEventReward, TelrariaFuntion.FormatRemainTime(timeReward, false, true, true, true, false, true, false, false, false, false, false, false));
            m_btnEventReward.enabled = false;
        }
    }
    /// <summary>
    /// Opens the mini-game popup with start, reward and shop-buy callbacks, then shows the current
    /// medal count.
    /// </summary>
    public void OpenMiniGame()
    {
        UIMiniGame uiMiniGame = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MINIGAME, false) as UIMiniGame;
        uiMiniGame.Init(new NonStopEventListenerMiniGameDataIntParam(OnMiniGameStart), new NonStopEventListeneItemDataDoubleParam(OnMiniGameReward), new NonStopEventListenerShopItemDataIntParam(UnitySingleton<ContentsManager>.Instance.OnShopItemBuy));
        uiMiniGame.SetInfo(m_getPlayerGameInfo.GetMedal());
    }
    /// <summary>
    /// Opens the shop and then calls ShopManager.InitNewOpenShopItem.
    /// </summary>
    public void OpenShop()
    {
        m_getUIManager.OpenShop(m_getPlayerGameInfo);
        UnitySingleton<ShopManager>.Instance.InitNewOpenShopItem();
    }
    public void OpenChallenge()
    {
        m_getUIManager.OpenChallenge(m_getPlayerGameInfo);
    }
    public void OpenAchievement()
    {
        m_getUIManager.OpenAchievement(m_getPlayerGameInfo);
    }
    /// <summary>
    /// Does nothing unless CheckSocialLogin returns true.
    /// </summary>
    public void OpenRank()
    {
        if (!CheckSocialLogin())
        {
            return;            
        }

        UIRanking OpenRankUI = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_RANKING, false) as UIRanking;
        OpenRankUI.SetInfo();
    }
    /// <summary>
    /// Gives the option popup CheckSocialLogin as a callback so the popup can run the same login
    /// check.
    /// </summary>
    public void OpenOption()
    {
        UIOption uiOption = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_OPTION, false) as UIOption;
        uiOption.SetEvent(new NonStopEventListenerboolReturn(CheckSocialLogin));
    }
    public void OpenGooglePlay()
    {
        if (!CheckSocialLogin())
        {
            return;
        }

        PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_GOOGLE_PLAY, false);
    }
    public void OpenGameCenter()
    {
        if (!CheckSocialLogin())
        {
            return;
        }
        PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_GOOGLE_PLAY, false);
    }
    /// <summary>
    /// Each tab method below sets the menu tab, moves the camera to a fixed page and sets the
    /// background. The pages are guardian -2, inventory -1, campsite 0, skill 1 and artifact 2, and
    /// the background shows only on the campsite page.
    /// </summary>
    public void OpenGuardian()
    {
        m_UIMenuButton.OnClickMenu(MENU_CAMPSITE_TYPE.MCT_Guardian);
        m_getCameraMove.SetPage(-2);
        RUITools.SetActive(m_objCampsiteBackGround, false);
    }
    public void OpenInventory()
    {
        m_UIMenuButton.OnClickMenu(MENU_CAMPSITE_TYPE.MCT_Inventory);
        m_getCameraMove.SetPage(-1);
        // The inventory window is re-initialized each time its tab opens. The skill tab does the
        // same below, while the guardian and artifact tabs are not re-initialized.
        m_UIInventory.InitWindow();
        RUITools.SetActive(m_objCampsiteBackGround, false);
    }
    public void OpenCampsite()
    {
        m_UIMenuButton.OnClickMenu(MENU_CAMPSITE_TYPE.MCT_Campsite);
        m_getCameraMove.SetPage(0);
        RUITools.SetActive(m_objCampsiteBackGround, true);
    }
    public void OpenSkill()
    {
        m_UIMenuButton.OnClickMenu(MENU_CAMPSITE_TYPE.MCT_Skill);
        m_getCameraMove.SetPage(1);
        m_UISkillInfo.InitWindow();
        RUITools.SetActive(m_objCampsiteBackGround, false);
    }
    public void OpenArtifact()
    {
        m_UIMenuButton.OnClickMenu(MENU_CAMPSITE_TYPE.MCT_Artifact);
        m_getCameraMove.SetPage(2);
        RUITools.SetActive(m_objCampsiteBackGround, false);
    }
    public void OpenNotice()
    {

    }
    /// <summary>
    /// OnGoTimeMachine is registered as the popup's event, so confirming the time machine leads to
    /// the start effect popup.
    /// </summary>
    public void OpenTimeMachine()
    {
        UITimeMachine uiTimeMachine = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_TIME_MACHINE, false) as UITimeMachine;
        uiTimeMachine.SetEvent(new NonStopEventListener(OnGoTimeMachine));
        uiTimeMachine.SetInfo(m_getPlayerGameInfo);
    }
    public void OpenEquipCompose()
    {
        UIEquipCompose uiEquipCompose = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_EQUIP_COMPOSE, false) as UIEquipCompose;
        uiEquipCompose.SetInfo(m_getPlayerGameInfo);
    }
    public void OpenGift()
    {
        UIGift uiGift = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_GIFT, false) as UIGift;
        uiGift.SetEvent(new NonStopEventListenerStringParam(OnRewardGift));
        uiGift.SetInfo(m_getPlayerGameInfo);
    }
    /// <summary>
    /// The league check runs as a coroutine only after CheckSocialLogin succeeds, because it must
    /// wait for the time zone to load.
    /// </summary>
    public void OpenLeague()
    {
        if (CheckSocialLogin())
        {
            StartCoroutine(CheckLeague());
        }
    }
    public void OpenAttendance()
    {
        UIAttendance uiAttendance = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_ATTENDANCE, false) as UIAttendance;
        uiAttendance.SetInfo(m_getPlayerGameInfo);
    }
    /// <summary>
    /// Sends the equip change to ContentsManager for the current unit, then refreshes the inventory
    /// with true, where the enchant and option-change handlers below pass false.
    /// </summary>
    private void OnItemEquipUnEquip(ItemInfo itemInfo, bool bEquip)
    {
        UnitySingleton<ContentsManager>.Instance.OnItemEquipUnEquip(m_getPlayerUnitInfo, itemInfo, bEquip);

        m_UIInventory.RefreshItemInfo(true);
    }
    private void OnItemEnchantStart(ItemInfo itemInfo)
    {
        UnitySingleton<ContentsManager>.Instance.OnItemEnchantStart(m_getPlayerUnitInfo, itemInfo);
        m_UIInventory.RefreshItemInfo(false);
    }
    private void OnItemOptionChangeDone(ItemInfo itemInfo)
    {
        UnitySingleton<ContentsManager>.Instance.OnItemOptionChangeDone(m_getPlayerUnitInfo, itemInfo);
        m_UIInventory.RefreshItemInfo(false);
    }
    /// <summary>
    /// Wraps the single item in a list to use the sell call that takes a list, and refreshes no
    /// panel itself.
    /// </summary>
    private void OnItemSell(ItemInfo itemInfo)
    {
        UnitySingleton<ContentsManager>.Instance.OnItemSellDone(new List<ItemInfo> { itemInfo });
    }

    /// <summary>
    /// The skill and rune handlers share one pattern: apply the change through ContentsManager,
    /// then redraw the skill panel so it shows the new state.
    /// </summary>
    private void OnSkillEquip(int nSkillIndex, int nSlotIndex)
    {
        UnitySingleton<ContentsManager>.Instance.OnSkillEquip(m_getPlayerUnitInfo, nSkillIndex, nSlotIndex);
        m_UISkillInfo.RefreshInfo();
    }
    private void OnSkillUnEquip(int nSlotIndex)
    {
        UnitySingleton<ContentsManager>.Instance.OnSkillUnEquip(m_getPlayerUnitInfo, nSlotIndex);
        m_UISkillInfo.RefreshInfo();
    }
    private void OnChangeRune(int nSkillIndex, int nRuneIndex)
    {
        UnitySingleton<ContentsManager>.Instance.OnChangeRune(m_getPlayerUnitInfo, nSkillIndex, nRuneIndex);

        m_UISkillInfo.RefreshInfo();
    }
    private void OnLearnSkillRune(int nSkillIndex, int nRuneIndex)
    {
        UnitySingleton<ContentsManager>.Instance.OnLearnSkillRune(nSkillIndex, nRuneIndex);

        m_UISkillInfo.RefreshInfo();
    }
    /// <summary>
    /// Buys the next artifact level, the current m_nLevel + 1, so an artifact at level 3 is bought
    /// at level 4. Panels refresh only on success, and the result goes back to the artifact panel.
    /// </summary>
    private bool OnArtifactBuy(UIArtifactBuyItem buyItem)
    {
        nonstopCommon.Data.rtDataArtifact selectData = buyItem.GetData();
        bool bSuccess = UnitySingleton<ContentsManager>.Instance.OnBuyArtifactItem(m_getPlayerUnitInfo, buyItem.GetData(), buyItem.GetInfo().m_nLevel + 1);
        if(bSuccess)
        {
            m_UIInventory.RefreshItemInfo(false);
            m_UIArtifactInfo.ShowUpgradeArtifactEffect(selectData);
            m_UIArtifactInfo.RefreshInfo(UnitySingleton<PlayerGameInfo>.Instance.GetArtifactBuyItemList());
        }
        return bSuccess;
    }
    /// <summary>
    /// Passes the refresh price to ContentsManager and then reloads the artifact list so the new
    /// products appear.
    /// </summary>
    private void OnRefreshArtifactBuyProductItem(int nRefreshPrice)
    {
        UnitySingleton<ContentsManager>.Instance.OnRefreshArtifactBuyItem(nRefreshPrice);
        m_UIArtifactInfo.RefreshInfo(UnitySingleton<PlayerGameInfo>.Instance.GetArtifactBuyItemList());
    }
    private void OnUpdateItemInfo()
    {
        m_UIGuardian.RefreshInfo();
        m_UIInventory.RefreshItemInfo(true);
        m_UIArtifactInfo.RefreshInfo();
    }
    /// <summary>
    /// The inventory tab shows its new icon while the player's exclamation equip item list has at
    /// least one entry.
    /// </summary>
    private void OnUpdateExclamationEquipItemIcon()
    {
        m_UIMenuButton.OnMenuNewIcon(
            MENU_CAMPSITE_TYPE.MCT_Inventory,
            UnitySingleton<PlayerGameInfo>.Instance.m_listExclamationEquipItemType.Count > 0);
    }
    /// <summary>
    /// Checks that the medal balance covers cost times bet. For example, a cost of 5 and a bet of 3
    /// needs 15 medals. If it is short, a message box names the medal item and the method returns
    /// before any deduction, save or UI update.
    /// </summary>
    private void OnMiniGameStart(nonstopCommon.Data.rtDataMiniGame miniGameData, int nBatting)
    {
        if (!UnitySingleton<ContentsManager>.Instance.OnCheckGoods(nonstopCommon.CommDefine.GOODS_TYPE.GT_MEDAL, miniGameData.m_MiniGameCost * nBatting, false))
        {
            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Shop_Buy_Error_Description"), NonStopDataManager.ToLocalize(m_getPlayerGameInfo.GetItemGoods(nonstopCommon.CommDefine.GOODS_TYPE.GT_MEDAL).GetItemName()));
            stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString(), false);
            PopUpManager.Instance.OpenMessageBox(messageData);
            return;
        }
        if (miniGameData.m_MiniGameType == nonstopCommon.CommDefine.MiniGameType.MGT_Roulette)
        {
            // The roulette, card game and slot branches subtract cost times bet in medals by
            // adding a negative count. The dart branch makes no such call.
            UnitySingleton<ContentsManager>.Instance.AddItem(UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(nonstopCommon.CommDefine.GOODS_TYPE.GT_MEDAL), -(miniGameData.m_MiniGameCost * nBatting));
            int nSum = 0;
            // Weighted pick. The first pass sums every roulette row's weight, and the second pass
            // walks the rows until the running sum passes the random value.
            var rouletteRewardTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.Roulette);
            foreach (var rouletteReward in rouletteRewardTable)
            {
                nonstopCommon.Data.rtDataRoulette rewardData = rouletteReward.Value as nonstopCommon.Data.rtDataRoulette;
                nSum += rewardData.m_RouletteItemWeight;
            }

            // Random.Range with int arguments returns 0 up to nSum - 1. With weights 1, 3 and 6,
            // nSum is 10. A roll of 2 fails row 0 because the running sum is 1, then matches row 1
            // because the running sum is 4. If every weight is zero, no row matches and no
            // roulette starts.
            int nRand = UnityEngine.Random.Range(0, nSum);
            int nRandSum = 0;
            int rewardIndex = 0;
            foreach (var rouletteReward in rouletteRewardTable)
            {
                nonstopCommon.Data.rtDataRoulette rewardData = rouletteReward.Value as nonstopCommon.Data.rtDataRoulette;
                nRandSum += rewardData.m_RouletteItemWeight;
                if (nRand < nRandSum)
                {
                    // rewardIndex is the row's position in the table's iteration order, which the
                    // mini-game popup receives together with the row.
                    OnStartRoulette(rewardData, rewardIndex);
                    break;
                }
                rewardIndex++;
            }
        }
        else if (miniGameData.m_MiniGameType == nonstopCommon.CommDefine.MiniGameType.MGT_Dart)
        {
            OnStartDart();
        }
        else if (miniGameData.m_MiniGameType == nonstopCommon.CommDefine.MiniGameType.MGT_CardGame)
        {
            UnitySingleton<ContentsManager>.Instance.AddItem(UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(nonstopCommon.CommDefine.GOODS_TYPE.GT_MEDAL), -(miniGameData.m_MiniGameCost * nBatting));
            OnStartCardGame();
        }
        else if (miniGameData.m_MiniGameType == nonstopCommon.CommDefine.MiniGameType.MGT_Slot)
        {
            UnitySingleton<ContentsManager>.Instance.AddItem(UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(nonstopCommon.CommDefine.GOODS_TYPE.GT_MEDAL), -(miniGameData.m_MiniGameCost * nBatting));
            OnStartSlotGame();
        }
        // After any branch, the goods display, quests and item info are refreshed, then the data
        // is saved locally and to the social save.
        m_getUIManager.UpdateGoods(UnitySingleton<PlayerGameInfo>.Instance);
        RefreshQuestInfo();
        UnitySingleton<ContentsManager>.Instance.UpdateItemInfo(null);

        m_getPlayerGameInfo.SaveData();
        m_getPlayerGameInfo.SaveDataToSocial(null);
    }
    /// <summary>
    /// Adds the won item, saves locally and refreshes the goods display and quests.
    /// </summary>
    private void OnMiniGameReward(nonstopCommon.Data.rtDataItem rewardItem, double dCount)
    {
        UnitySingleton<ContentsManager>.Instance.AddItem(rewardItem, dCount);
        m_getPlayerGameInfo.SaveData();
        m_getUIManager.UpdateGoods(UnitySingleton<PlayerGameInfo>.Instance);
        RefreshQuestInfo();
    }
    /// <summary>
    /// The inventory refreshes whether or not the enchant succeeded, and the result goes back to
    /// the inventory.
    /// </summary>
    private bool OnFixedUnitEnchantStart(nonstopCommon.CommDefine.MainAbilityType eAbilityType, double dCost)
    {
        bool ret = UnitySingleton<ContentsManager>.Instance.OnFixedUnitEnchantStart(m_getPlayerUnitInfo, eAbilityType, dCost);
        m_UIInventory.RefreshItemInfo(false);
        return ret;
    }
    /// <summary>
    /// Passes SetSurvivalLevel as the effect's callback so the survival-day label can be redrawn
    /// after the time machine effect.
    /// </summary>
    private void OnGoTimeMachine()
    {
        UITimeMachineStartEffect uiTimeMachineStartEffect = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_TIME_MACHINE_STARTEFFECT, false) as UITimeMachineStartEffect;
        uiTimeMachineStartEffect.SetInfo(new NonStopEventListener(SetSurvivalLevel));
    }
    /// <summary>
    /// Finds the first gift whose coupon number matches. If the item data for that gift cannot be
    /// found, it returns without rewarding or marking the coupon. If no coupon matches, nothing
    /// happens.
    /// </summary>
    private void OnRewardGift(string strCouponNumber)
    {
        List<stCouponData> listGift = m_getPlayerGameInfo.GetGiftList();
        int nCount = listGift.Count;
        for(int nIndex = 0; nIndex < nCount; nIndex++)
        {
            if(listGift[nIndex].strCouponNumber == strCouponNumber)
            {
                nonstopCommon.Data.rtDataItem rtDataItem = NonStopDataManager.GetMethod().GetData(nonstopCommon.Data.Engine.rtDataEnum.GROUP.Item, listGift[nIndex].nItemIndex) as nonstopCommon.Data.rtDataItem;
                if (rtDataItem == null)
                {
                    return;
                }

                UnitySingleton<ContentsManager>.Instance.OnRewardGiftItem(rtDataItem, listGift[nIndex].dItemCount);

                // The coupon is marked as rewarded only after the item is granted.
                m_getPlayerGameInfo.SetRewardGiftItem(strCouponNumber);
                break;
            }
        }
    }
    /// <summary>
    /// The OnStart* methods forward to the mini-game popup only while it exists and is open. If it
    /// was closed, the start is dropped silently.
    /// </summary>
    public void OnStartRoulette(nonstopCommon.Data.Engine.rtData rewardData, int nIndex)
    {
        UIMiniGame uiMiniGame = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_MINIGAME) as UIMiniGame;
        if (null != uiMiniGame && uiMiniGame.IsOpened())
        {
            uiMiniGame.OnStartRoulette(rewardData, nIndex);
        }
    }
    public void OnStartDart()
    {
        UIMiniGame uiMiniGame = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_MINIGAME) as UIMiniGame;
        if (null != uiMiniGame && uiMiniGame.IsOpened())
        {
            uiMiniGame.OnStartDart();
        }
    }
    public void OnStartCardGame()
    {
        UIMiniGame uiMiniGame = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_MINIGAME) as UIMiniGame;
        if (null != uiMiniGame && uiMiniGame.IsOpened())
        {
            uiMiniGame.OnStartCardGame();
        }
    }
    public void OnStartSlotGame()
    {
        UIMiniGame uiMiniGame = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_MINIGAME) as UIMiniGame;
        if (null != uiMiniGame && uiMiniGame.IsOpened())
        {
            uiMiniGame.OnStartSlotGame();
        }
    }
    /// <summary>
    /// League participation follows LeagueManager.IsJoinLeague. The league button shows only after
    /// the show time and until the end rule below applies, and a MinValue show time hides it.
    /// </summary>
    private void UpdateLeague()
    {
        RUITools.SetActive(m_objLeagueParticipation, UnitySingleton<LeagueManager>.Instance.IsJoinLeague(UnitySingleton<PlayerGameInfo>.Instance.GetJoinTheLeague()));

        System.DateTime dtLeagueShow = UnitySingleton<LeagueManager>.Instance.GetLeagueShowDateTime();
        if (dtLeagueShow == System.DateTime.MinValue)
        {
            RUITools.SetActive(m_objLeague, false);
            return;
        }

        System.TimeSpan timeStart = UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone() - dtLeagueShow;

        System.TimeSpan timeEnd = UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone() - UnitySingleton<LeagueManager>.Instance.GetLeagueEndDateTime();
        bool bTimeEnd = false;
        // Once the end time has passed, a player with no joined league loses the button at once,
        // and a joined player keeps it for 6 more hours. For example, 3 hours after the end it
        // still shows, and 7 hours after it is hidden.
        if (timeEnd.TotalSeconds >= 0.0f)
        {
            if (m_getPlayerGameInfo.GetJoinTheLeague().Count == 0)
            {
                bTimeEnd = true;
            }
            else
            {
                if(timeEnd.TotalHours >= 6.0d)
                {
                    bTimeEnd = true;
                }
            }
        }

        RUITools.SetActive(m_objLeague, (timeStart.TotalSeconds > 0.0f && !bTimeEnd));
    }
    /// <summary>
    /// Blocks the screen, refreshes the time zone and yields each frame until it has loaded. A
    /// failed load shows a network error message. Otherwise, before the league start time it shows
    /// a not-started message, and after it shows either the join prompt or the league rankings.
    /// </summary>
    private System.Collections.IEnumerator CheckLeague()
    {
        UIPopUp screenBlock = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);
        UnitySingleton<TimeManager>.Instance.UpdateTimeZone();

        while (!UnitySingleton<TimeManager>.Instance.IsLoadedTimeZone())
        {
            yield return null;
        }

        bool bBlockEnd = true;
        if (!UnitySingleton<TimeManager>.Instance.IsLoadTimeZoneComplete())
        {
            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_Message_Network_Error"), false);
            PopUpManager.Instance.OpenMessageBox(messageData);
        }
        else
        {
            if ((UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone() - UnitySingleton<LeagueManager>.Instance.GetLeagueStartDateTime()).TotalSeconds > 0.0f)
            {
                if (CheckSocialLogin())
                {
                    if (!UnitySingleton<LeagueManager>.Instance.IsJoinedLeague(UnitySingleton<PlayerGameInfo>.Instance.GetJoinTheLeague()))
                    {
                        UIMessageBox uiMessageBox = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO, false) as UIMessageBox;
                        uiMessageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Information"), NonStopDataManager.ToLocalize("$strKey_UI_League_Join_Description"), "", new NonStopEventListenerUIMessageBoxParam(JoinLeague));
                    }
                    else
                    {
                        OpenLeagueRank();
                        // When league data exists, OpenLeagueRank starts a ranking load, so the
                        // screen block is left open for LeagueRankingInfoLoadDone to close. If the
                        // data is missing, it is closed here.
                        bBlockEnd = UnitySingleton<LeagueManager>.Instance.GetLeagueData() == null;
                    }
                }
            }
            else
            {
                UIMessageBoxOK uiMessageBox = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSE, false) as UIMessageBoxOK;
                uiMessageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Information"), NonStopDataManager.ToLocalize("$strKey_UI_League_Start_Error"), NonStopDataManager.ToLocalize("$strKey_UI_OK"));
            }
        }

        // Reached on every path, including a failed social login, so the block only stays open
        // when a ranking load is pending.
        if (bBlockEnd)
        {
            screenBlock.Close();
        }
    }
    /// <summary>
    /// Starts the ranking load first, then opens the league popup with the data it already has,
    /// then opens the screen block. The load callback later closes the block and fills the popup
    /// with the loaded data.
    /// </summary>
    private void OpenLeagueRank()
    {
        LeagueData leagueData = UnitySingleton<LeagueManager>.Instance.GetLeagueData();
        if (leagueData == null)
        {
            return;
        }

        UnitySingleton<LeagueManager>.Instance.GetLeagueRankingInfo(new NonStopEventListenerStringParam(LeagueRankingInfoLoadDone));

        UILeague uiLeague = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_LEAGUE, false) as UILeague;
        uiLeague.SetInfo(leagueData);

        PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);
    }
    /// <summary>
    /// Closes the screen block and updates the league popup only if each is still open, so a popup
    /// closed during loading is left alone.
    /// </summary>
    private void LeagueRankingInfoLoadDone(string strLeagueID)
    {
        UIPopUp screenBlock = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);
        if (screenBlock != null && screenBlock.IsOpened())
        {
            screenBlock.Close();
        }

        UILeague uiLeague = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_LEAGUE) as UILeague;
        if (uiLeague != null && uiLeague.IsOpened())
        {
            uiLeague.SetInfo(UnitySingleton<LeagueManager>.Instance.GetLeagueData(strLeagueID));
        }
    }
    /// <summary>
    /// Joining resets progress for the league run. It records the join, creates the league from the
    /// joined entry, sets the join point to 1 and starts a rebirth. It then sets survival day 1 and
    /// stage 1001 and loads the in-game loading scene.
    /// </summary>
    private void JoinLeague(UIMessageBox box)
    {
        if (box != null)
        {
            box.Close();
        }

        LeagueData leagueData = UnitySingleton<LeagueManager>.Instance.GetLeagueData();
        m_getPlayerGameInfo.JoinLeague(leagueData);
        // The joined entry is looked up by league ID right after JoinLeague records it, so these
        // two calls must stay in this order.
        UnitySingleton<LeagueManager>.Instance.CreateLeague(m_getPlayerGameInfo.GetJoinTheLeague(leagueData.strLeagueID));

        m_getPlayerGameInfo.SetJoinLeaguePoint(1);

        m_getPlayerGameInfo.RebirthStart();
        m_getPlayerGameInfo.SetSurvivalModeLiveDay(1);
        m_getPlayerGameInfo.SetCurStageIndex(1001);

        SceneManager.LoadScene("02_Loading_InGame");
    }
    public void OnClickEventReward()
    {
        StartCoroutine(CheckEventReward());
    }
    /// <summary>
    /// Waits for the time zone like CheckLeague. If the event reset time has passed, it grants 200
    /// gems, shows the reward popup and changes the button sprite. It then stores the next reward
    /// time from RefreshResetTime so the countdown restarts.
    /// </summary>
    private System.Collections.IEnumerator CheckEventReward()
    {
        UIPopUp screenBlock = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);
        UnitySingleton<TimeManager>.Instance.UpdateTimeZone();

        while (!UnitySingleton<TimeManager>.Instance.IsLoadedTimeZone())
        {
            yield return null;
        }

        if (UnitySingleton<TimeManager>.Instance.IsResetTimePass(ResetTimeType.RTT_CAMPSITE_EVENT))
        {
            ItemInfo elmaInfo = UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(nonstopCommon.CommDefine.GOODS_TYPE.GT_GEM);
            UnitySingleton<ContentsManager>.Instance.AddItem(elmaInfo, 200);

            UIBaseReward uiRewardShow = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BASE_REWARD, false) as UIBaseReward;
            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Message_BetaTestReward"), NonStopDataManager.ToLocalize(elmaInfo.GetItemName()), 200);
            uiRewardShow.SetInfo(elmaInfo, 200, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString());

            m_btnEventReward.normalSprite = "Item_Box_03_1";

            System.DateTime dtReward = UnitySingleton<TimeManager>.Instance.RefreshResetTime(ResetTimeType.RTT_CAMPSITE_EVENT, UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone());
            m_getPlayerGameInfo.SetNextEventReward(dtReward);
        }

        // Runs whether or not a reward was given, so the screen block is always closed once the
        // time zone has loaded.
        screenBlock.Close();
    }
}
