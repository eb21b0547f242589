/*
 * Runs the card mini-game as a phase machine that the card-list coroutines and fly-to item effects
 * move forward. Awake splits the card table into pick cards (group 1) and game cards (group 2).
 * Start asks the outer start callback to go ahead, and the host answers by calling
 * OnCardGameStart. A pick card is then drawn by weight, which fixes how many game cards are drawn
 * for the round, and its reveal leads to the shuffle and to the player's picks. Each revealed card
 * flies to a counter and adds gold or extra picks when it arrives. When the picks run out, the
 * rest of the cards are revealed and the gold times the multiplier is offered as the reward.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using AvoEx;

public class UIMiniGameCard : UIMiniGameBase
{
    public override MiniGameType GetMiniGameType() { return MiniGameType.MGT_CardGame; }
    /// <summary>
    /// Order matters: IsGamePlaying counts every phase from CGP_RESTART up to, but not including,
    /// CGP_END as in play, so a new phase must be placed with that in mind.
    /// </summary>
    private enum CardGamePhase
    {
        CGP_NONE,
        CGP_READY,
        CGP_RESTART_READY,
        CGP_RESTART,
        CGP_START,
        CGP_PICK,
        CGP_CARDGAMEREADY,
        CGP_CARDGAME,
        CGP_REWARD,
        CGP_END
    }

    public UIMiniGameCardList m_CardList;
    public UILabel m_labelGoldCount;
    public UILabel m_labelPickCount;
    public GameObject m_objBlock;
    public GameObject m_objStart;
    public GameObject m_objRemainPickCount;
    public UIButtonPressed m_UIButtonPlusPressed;
    public UIButtonPressed m_UIButtonMinusPressed;

    public UIGetItemManager m_UIGetItemManager;
    private rtDataCardGame m_selectPickCard;
    /// <summary>
    /// Fixed pools filled once in Awake. m_listSelectCard holds the cards drawn for the current
    /// round in reveal order, and m_listTempCard is scratch space for drawing without repeats.
    /// </summary>
    private List<rtDataCardGame> m_listPick = new List<rtDataCardGame>();
    private List<rtDataCardGame> m_listCard = new List<rtDataCardGame>();
    private List<rtDataCardGame> m_listSelectCard = new List<rtDataCardGame>();
    private List<rtDataCardGame> m_listTempCard = new List<rtDataCardGame>();
    private double m_dGetGoldCount;
    /// <summary>
    /// Picks left to the player. The field below is the index of the next drawn card to hand out.
    /// </summary>
    private int m_nPickCount;
    private int m_nSelectPickCount;
    private double m_dBaseMonsterRewardGold;
    private CardGamePhase m_eCardGamePhase;

    protected override void Awake()
    {
        base.Awake();
        Dictionary<int, rtData> tableData = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.CardGame);
        Dictionary<int, rtData>.Enumerator begin = tableData.GetEnumerator();
        while (begin.MoveNext())
        {
            KeyValuePair<int, rtData> val = begin.Current;
            rtDataCardGame cardGame = (rtDataCardGame)val.Value;
            // Rows in any other group are ignored.
            if (cardGame.m_nGroup == 1)
            {
                m_listPick.Add(cardGame);
            }
            else if (cardGame.m_nGroup == 2)
            {
                m_listCard.Add(cardGame);
            }
        }
    }

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Card");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_CardSelect_RemainCount");
    }

    protected override void Start()
    {
        m_UIButtonPlusPressed.SetEvent(OnClickBattingUp);
        m_UIButtonMinusPressed.SetEvent(OnClickBattingDown);
    }

    public override void Init(rtDataMiniGame miniGameData, Camera setCamera, NonStopEventListenerMiniGameDataIntParam miniGameStart, NonStopEventListeneItemDataDoubleParam miniGameReward)
    {
        base.Init(miniGameData, setCamera, miniGameStart, miniGameReward);
        UpdateBatting();
    }
    public override void Open()
    {
        m_eCardGamePhase = CardGamePhase.CGP_NONE;
        m_selectPickCard = null;
        m_nPickCount = 0;
        m_dGetGoldCount = 0;
        m_nSelectPickCount = 0;
        // Gold base for the round, scaled by survival days. Gold cards multiply their value by it
        // when revealed.
        m_dBaseMonsterRewardGold = GlobalFuntion.CalAbility(UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay(), NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDropGoldMinValue").m_dValue,
                                                                NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDropGoldUpValuePerLevel").m_dValue,
                                                                NonStopDataManager.GetMethod().GetKeyValue("MonsterBaseAbiliyDropGoldMinValueUpValueRatePerLevel").m_dValue);
        m_listSelectCard.Clear();
        RUITools.SetActive(m_objStart, true);
        RUITools.SetActive(m_objRemainPickCount, false);
        // Input stays blocked and the buttons stay disabled until ReadyCard finishes the card-list
        // setup.
        RUITools.SetActive(m_objBlock, true);
        m_btnEffectStart.SetEnable(false);
        m_btnEffectPlus.SetEnable(false);
        m_btnEffectMinus.SetEnable(false);
        m_btnEffectMaxBatting.SetEnable(false);
        m_btnEffectClearBatting.SetEnable(false);
        UpdateCount();
        UpdateBatting();
        StartCoroutine(ReadyCard());
    }

    private IEnumerator ReadyCard()
    {
        yield return StartCoroutine(m_CardList.SetInfo());
        RUITools.SetActive(m_objBlock, false);
        m_btnEffectStart.SetEnable(true);
        m_btnEffectPlus.SetEnable(true);
        m_btnEffectMinus.SetEnable(true);
        m_btnEffectMaxBatting.SetEnable(true);
        m_btnEffectClearBatting.SetEnable(true);
    }

    public void OnClickStart()
    {
        // Only an idle or finished game can start; clicks during any other phase are ignored. A
        // finished game goes through the restart path so the previous round's cards are cleared
        // first.
        if (m_eCardGamePhase == CardGamePhase.CGP_END)
        {
            m_eCardGamePhase = CardGamePhase.CGP_RESTART_READY;
        }
        else if (m_eCardGamePhase == CardGamePhase.CGP_NONE)
        {
            m_eCardGamePhase = CardGamePhase.CGP_READY;
        }
        else
        {
            return;
        }
        if (OnMiniGameStartEvent != null)
        {
            // The round goes on only when the host calls OnCardGameStart. Until then the phase
            // stays at a ready state that does not count as playing.
            OnMiniGameStartEvent(m_MiniGameData, m_nBattingCount);
        }
    }
    public void OnCardGameStart()
    {
        // Restart path: ShowReStart clears the old round and then calls back in with phase
        // CGP_RESTART, which takes the branch below.
        if (m_eCardGamePhase == CardGamePhase.CGP_RESTART_READY)
        {
            RUITools.SetActive(m_objStart, false);
            RUITools.SetActive(m_objRemainPickCount, true);
            m_btnEffectPlus.SetEnable(false);
            m_btnEffectMinus.SetEnable(false);
            m_btnEffectMaxBatting.SetEnable(false);
            m_btnEffectClearBatting.SetEnable(false);
            m_eCardGamePhase = CardGamePhase.CGP_RESTART;
            StartCoroutine(ShowReStart());
        }
        else if (m_eCardGamePhase == CardGamePhase.CGP_READY ||
                 m_eCardGamePhase == CardGamePhase.CGP_RESTART)
        {
            m_eCardGamePhase = CardGamePhase.CGP_START;
            RUITools.SetActive(m_objStart, false);
            RUITools.SetActive(m_objRemainPickCount, true);
            m_btnEffectPlus.SetEnable(false);
            m_btnEffectMinus.SetEnable(false);
            m_btnEffectMaxBatting.SetEnable(false);
            m_btnEffectClearBatting.SetEnable(false);
            // The pick card's value sets how many game cards are drawn up front. Extra-pick cards
            // among them add more draws.
            m_selectPickCard = GetRandomCardOne(m_listPick);
            StartCoroutine(m_CardList.StartSelectPick(OnOpenPickCard, OnOpenedPickCard));
            GetRandomCard(m_listCard, m_listSelectCard, (int)m_selectPickCard.m_dValue);
        }
        else
        {

        }
    }

    public override bool IsGamePlaying()
    {
        return m_eCardGamePhase >= CardGamePhase.CGP_RESTART && m_eCardGamePhase < CardGamePhase.CGP_END;
    }
    /// <summary>
    /// Sum of all weights, for example 3 + 2 = 5. The random draw is taken below this total.
    /// </summary>
    private int GetMaxWeight(List<rtDataCardGame> listCard)
    {
        int nMaxWeight = 0;
        int count = listCard.Count;
        for (int nCount = 0; nCount < count; ++nCount)
        {
            nMaxWeight += listCard[nCount].m_CardGameItemWeight;
        }
        return nMaxWeight;
    }
    private rtDataCardGame GetRandomCardOne(List<rtDataCardGame> listCard)
    {
        int nMaxWeight = GetMaxWeight(listCard);
        // Range(0, n) for ints excludes n: weights 3 and 2 give values 0-2 to the first card and
        // 3-4 to the second.
        int nSelectWeight = UnityEngine.Random.Range(0, nMaxWeight);
        int weight = 0;
        int count = listCard.Count;
        for (int nIndex = 0; nIndex < count; ++nIndex)
        {
            weight += listCard[nIndex].m_CardGameItemWeight;
            if (nSelectWeight < weight)
            {
                return listCard[nIndex];
            }
        }
        // Reached only when the list is empty or every weight is zero; a null here makes the
        // caller's m_dValue read fail.
        return null;
    }

    private void GetRandomCard(List<rtDataCardGame> listCard, List<rtDataCardGame> listSelectCard, int nCount)
    {
        // Draws without repeats. Each chosen card leaves the scratch copy, so the next draw is
        // weighted over what remains.
        listSelectCard.Clear();
        m_listTempCard.Clear();
        int count = listCard.Count;
        for (int nIndex = 0; nIndex < count; ++nIndex)
        {
            m_listTempCard.Add(listCard[nIndex]);
        }
        // The bound grows inside the loop. Asked for 2 cards, drawing an extra-pick card of value
        // 1 raises it to 3.
        for (int nCurCount = 0; nCurCount < nCount; ++nCurCount)
        {

            int nMaxWeight = GetMaxWeight(m_listTempCard);
            int nSelectWeight = UnityEngine.Random.Range(0, nMaxWeight);
            int weight = 0;
            count = m_listTempCard.Count;
            for (int nIndex = 0; nIndex < count; ++nIndex)
            {
                weight += m_listTempCard[nIndex].m_CardGameItemWeight;
                if (nSelectWeight < weight)
                {
                    listSelectCard.Add(m_listTempCard[nIndex]);
                    if (m_listTempCard[nIndex].m_ItemType == CardGameItemType.CGIT_Pick)
                    {
                        nCount += (int)(m_listTempCard[nIndex].m_dValue);
                    }
                    m_listTempCard.Remove(m_listTempCard[nIndex]);
                    break;
                }
            }
        }
    }

    private void OnOpenPickCard(UICardItem openCard)
    {
        UIMiniGameCardItem miniGameCardItem = (UIMiniGameCardItem)openCard;
        // The pick card is shown with a multiplier of 1, while game cards use the round's gold
        // base.
        miniGameCardItem.SetSelectCardData(m_selectPickCard, 1, true);
        RUITools.SetActive(m_objBlock, true);
    }

    private void OnOpenedPickCard(UICardItem openedCard)
    {
        m_eCardGamePhase = CardGamePhase.CGP_PICK;
        // Phase CGP_PICK makes the pick card's arriving effect start the shuffle in
        // OnAddItemCount.
        StartCoroutine(m_CardList.OpenNonSelectPickCard(openedCard, m_selectPickCard, m_listPick, ShowGetItem));
    }

    private void OnOpenCard(UICardItem openCard)
    {
        UIMiniGameCardItem miniGameCardItem = (UIMiniGameCardItem)openCard;
        // Drawn cards are handed out in draw order, whichever slot is tapped. The count of picks
        // left drops at once, before the effect arrives.
        miniGameCardItem.SetSelectCardData(m_listSelectCard[m_nSelectPickCount++], m_dBaseMonsterRewardGold, true);
        --m_nPickCount;
        UpdateCount();
        RUITools.SetActive(m_objBlock, true);
    }
    private void OnOpenedCard(UICardItem openedCard)
    {
        RUITools.SetActive(m_objBlock, false);
        ShowGetItem(openedCard);
        UIMiniGameCardItem miniGameCardItem = (UIMiniGameCardItem)openedCard;
        // Ends only when no picks remain and the card just opened gave none. An extra-pick card's
        // count arrives later with its effect, so the round must not end on that card.
        if ((m_nPickCount == 0) && miniGameCardItem.GetCardData().m_ItemType != CardGameItemType.CGIT_Pick)
        {
            m_eCardGamePhase = CardGamePhase.CGP_REWARD;
            RUITools.SetActive(m_objBlock, true);
            StartCoroutine(m_CardList.OpenNonSelectCardGame(m_listSelectCard, m_listCard, m_dBaseMonsterRewardGold, OnAllOpenedCard));
        }
        else
        {
            RUITools.SetActive(m_objBlock, false);
        }
    }

    private void OnAddItemCount(CItemBaseInfo itemInfo)
    {
        // A positive data index means gold. ShowGetItem sets index 0 for pick cards, so their
        // count adds picks instead.
        if (itemInfo.m_nDataIndex > 0)
        {
            m_dGetGoldCount += itemInfo.m_dCount;
        }
        else
        {
            m_nPickCount += (int)itemInfo.m_dCount;
        }
        UpdateCount();
        // Only the pick card's arrival starts the shuffle. The phase change stops later arrivals
        // from starting it again.
        if (m_eCardGamePhase == CardGamePhase.CGP_PICK)
        {
            m_eCardGamePhase = CardGamePhase.CGP_CARDGAMEREADY;
            StartCoroutine(m_CardList.StartCardGame(OnShuffleDone, OnOpenCard, OnOpenedCard));
        }
    }

    private void OnShuffleDone()
    {
        m_eCardGamePhase = CardGamePhase.CGP_CARDGAME;
        RUITools.SetActive(m_objBlock, false);
    }

    private void OnAllOpenedCard()
    {
        UIMiniGameReward popup = (UIMiniGameReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MINIGAME_REWARD, false);
        popup.SetEvent(StartGetReward);
        ItemInfo itemGoodsInfo = UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(GOODS_TYPE.GT_GOLD);
        rtDataItem itemData = itemGoodsInfo.GetItemData();
        Extentions.Clear(GlobalFuntion.strLocal);
        // The amount shown and paid is gold collected times the multiplier: 120 gold at multiplier
        // 3 pays 360.
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Reward_Description"), m_dGetGoldCount * m_nBattingCount);
        popup.SetInfo(itemData, m_dGetGoldCount * m_nBattingCount, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString());
        // CGP_END takes the game out of play for the host, and the next Start takes the restart
        // path.
        m_eCardGamePhase = CardGamePhase.CGP_END;
    }
    void StartGetReward()
    {
        ItemInfo itemGoodsInfo = UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(GOODS_TYPE.GT_GOLD);

        // The reward is paid only when the reward pop-up calls back. The controls are then enabled
        // again and the multiplier goes back to 1.
        if (OnMiniGameRewardEvent != null)
        {
            OnMiniGameRewardEvent(itemGoodsInfo.GetItemData(), m_dGetGoldCount * m_nBattingCount);
        }
        RUITools.SetActive(m_objBlock, false);
        RUITools.SetActive(m_objStart, true);
        RUITools.SetActive(m_objRemainPickCount, false);
        m_btnEffectStart.SetEnable(true);
        m_btnEffectPlus.SetEnable(true);
        m_btnEffectMinus.SetEnable(true);
        m_btnEffectMaxBatting.SetEnable(true);
        m_btnEffectClearBatting.SetEnable(true);
        m_nBattingCount = 1;
        UpdateBatting();
    }

    private void ShowGetItem(UICardItem cardData)
    {
        rtDataCardGame rtCard = ((UIMiniGameCardItem)cardData).GetCardData();
        stGetItemEffect info = new stGetItemEffect();
        info.itemInfo = null;
        info.itemData = rtCard.linkRewardItem.GetData();
        info.strEffectName = "FX_UI_gold";
        info.strArriveSoundName = string.Empty;
        info.strArriveEffectName = "FX_UI_camp_count";
        info.nImageSizeW = 60;
        info.vEnd = m_labelPickCount.transform.position;
        info.strText = "+" + rtCard.m_dValue;
        CItemBaseInfo baseInfo = new CItemBaseInfo();
        baseInfo.m_dCount = rtCard.m_dValue;
        if (rtCard.m_ItemType == CardGameItemType.CGIT_Item)
        {
            // Gold cards pay their value times the gold base, truncated toward zero: 1.5 on a base
            // of 41 gives 61.
            baseInfo.m_dCount = Math.Truncate(rtCard.m_dValue * m_dBaseMonsterRewardGold);
            info.strArriveSoundName = "FX_getgold";
            info.vEnd = m_labelGoldCount.transform.position;
            baseInfo.m_nDataIndex = rtCard.linkRewardItem.GetDataIndex();
        }
        else
        {
            baseInfo.m_nDataIndex = 0;
        }
        // Each effect holds its own info, which the credit reads when the effect arrives.
        info.itemInfo = baseInfo;
        info.vStart = cardData.m_Icon.transform.position;
        // The start point is moved to the target's depth so the flight stays in one plane.
        info.vStart.z = info.vEnd.z;
        info.vStartDir = Vector3.forward;
        info.fMoveTime = 1.0f;
        info.fDelayTime = 0.3f;
        info.bHard = true;
        info.bEffectLayer = true;
        // OnAddItemCount runs on arrival and moves the phases forward, so the round advances at
        // the pace of the effects.
        info.OnAddGetItemEvent = OnAddItemCount;
        m_UIGetItemManager.AddGetItem(info, 1, true);
    }

    private IEnumerator ShowReStart()
    {
        // Resets the round counters before the list's restart animation, then calls
        // OnCardGameStart again, now in phase CGP_RESTART.
        m_selectPickCard = null;
        m_nPickCount = 0;
        m_dGetGoldCount = 0;
        m_nSelectPickCount = 0;
        UpdateCount();
        m_listSelectCard.Clear();
        yield return StartCoroutine(m_CardList.ReStartCardGame());
        OnCardGameStart();
    }

    private void UpdateCount()
    {
        RUITools.SetLabelText(m_labelPickCount, m_nPickCount);
        RUITools.SetLabelText(m_labelGoldCount, UIFuntion.GetMeasureString(m_dGetGoldCount));
    }

}
