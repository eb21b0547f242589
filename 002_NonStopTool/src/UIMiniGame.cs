/*
 * Hosts the mini-game pop-up, which holds a game list and one panel per game type. Init stores the
 * start, reward and buy callbacks and returns to the list view. Choosing a game from the list
 * activates the panel whose type matches, hands it the start and reward callbacks and records it
 * as the current game. While the current game reports that it is playing, back, close,
 * return-to-list and the medal-shop button are refused with a message. Opening switches to the
 * mini-game music, and closing goes back to the track that was playing before.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;
using AvoEx;

public class UIMiniGame : UIPopUp
{
    public UIMiniGameList m_MiniGameList;
    public UIMiniGameBase[] m_MiniGame;
    public UIMiniGameBase m_CurMiniGame;
    public UILabel m_labelCurMedalCount;
    private string m_strPreBGMName;

    public override UI_ID GetPopUIID() { return UI_ID.UI_MINIGAME; }

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Name");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_MedalCurCount");
    }

    public override void OnLanguageChange()
    {
        base.OnLanguageChange();
        m_MiniGameList.OnLanguageChange();
    }

    private NonStopEventListenerMiniGameDataIntParam OnMiniGameStartEvent;
    private NonStopEventListeneItemDataDoubleParam OnMiniGameRewardEvent;
    private NonStopEventListenerShopItemDataIntParam OnShopBuyEvent;
    public void Init(NonStopEventListenerMiniGameDataIntParam miniGameStartEvent, NonStopEventListeneItemDataDoubleParam miniGameRewardEvent, NonStopEventListenerShopItemDataIntParam buyEvent)
    {
        OnMiniGameStartEvent = miniGameStartEvent;
        OnMiniGameRewardEvent = miniGameRewardEvent;
        OnShopBuyEvent = buyEvent;
        // Shows the list with every panel hidden. This is refused if a game left current from
        // earlier is still playing.
        OnClickMiniGameClose();
    }

    public void SetInfo(double dCurMedalCount)
    {
        // The list calls OnClickMiniGame with the game data when the player picks an entry.
        m_MiniGameList.SetInfo(new NonStopEventListenerMiniGameDataParam(OnClickMiniGame));
        RefreshInfo(dCurMedalCount);
        RUITools.SetActive(m_MiniGameList, true);
    }
    public void RefreshInfo(double dCurMedalCount)
    {
        RUITools.SetLabelText(m_labelCurMedalCount, TelrariaFuntion.PositionalNumber(dCurMedalCount));
        // Each panel keeps its own copy of the balance, which its betting limits read, so the copy
        // must be pushed again whenever medals change.
        for (int nCount = 0; nCount < m_MiniGame.Length; ++nCount)
        {
            m_MiniGame[nCount].RefreshInfo(dCurMedalCount);
        }
    }
    public override void UpdateAndroidKey(AndroidKeyReult keyState)
    {
        if (keyState == AndroidKeyReult.AKR_Back && false == CheckGamePlaying())
        {
            Close();
        }
    }

    public void OnClickBuyMedal()
    {
        // Buying medals is refused while the current game is playing.
        if (CheckGamePlaying())
        {
            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_ShopUse_Error_Description"), false, null);
            PopUpManager.Instance.OpenMessageBox(messageData);
            return;
        }
    }

    public override void Open()
    {
        base.Open();

        // Captured before the switch so Close can restore it. Closing while a game is playing is
        // refused before this value is used.
        m_strPreBGMName = UnitySingleton<AudioManager>.Instance.GetCurBGMName();
        UnitySingleton<AudioManager>.Instance.PlayBGM("BGM_minigame", 2f);
    }

    public override void Close()
    {
        // Refused while a game is playing: a message box is shown instead and the pop-up stays
        // open.
        if (CheckClose())
        {
            return;
        }
        base.Close();
        // If nothing was playing before, or the saved track is itself the mini-game music, the
        // music stops instead of restarting.
        if (m_strPreBGMName != string.Empty &&
            m_strPreBGMName != "BGM_minigame")
        {
            UnitySingleton<AudioManager>.Instance.PlayBGM(m_strPreBGMName, 2f);
        }
        else
        {
            UnitySingleton<AudioManager>.Instance.StopBGM(false, false);
        }
    }
    public void OnClickMiniGameClose()
    {
        if (CheckClose())
        {
            return;
        }
        for (int nCount = 0; nCount < m_MiniGame.Length; ++nCount)
        {
            RUITools.SetActive(m_MiniGame[nCount], false);
        }
        RUITools.SetActive(m_MiniGameList, true);
        m_CurMiniGame = null;
    }

    public void OnClickMiniGame(rtDataMiniGame miniGameData)
    {
        for (int nCount = 0; nCount < m_MiniGame.Length; ++nCount)
        {
            // The first panel with a matching type wins. With no match nothing changes and the
            // list stays shown.
            if (m_MiniGame[nCount].GetMiniGameType() == miniGameData.m_MiniGameType)
            {
                RUITools.SetActive(m_MiniGame[nCount], true);
                // The panel's Init resets its multiplier to 1 and calls its Open, which starts a
                // fresh round state.
                m_MiniGame[nCount].Init(miniGameData, m_PopupCamera, OnMiniGameStartEvent, OnMiniGameRewardEvent);
                m_CurMiniGame = m_MiniGame[nCount];
                RUITools.SetActive(m_MiniGameList, false);
                break;
            }
        }
    }

    private bool CheckClose()
    {
        // With no current game there is nothing to protect, so closing is allowed.
        if (m_CurMiniGame == null)
        {
            return false;
        }
        // Returns true to mean "block the close", after telling the player why.
        if (CheckGamePlaying())
        {
            string strMSG = string.Empty;
            strMSG = NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Exit_Error_Description");
            stMessageData messageData = MessageData.CreateMessageStringData(strMSG, false, null);
            PopUpManager.Instance.OpenMessageBox(messageData);
            return true;
        }
        return false;
    }

    private bool CheckGamePlaying()
    {
        if (m_CurMiniGame == null)
        {
            return false;
        }
        return m_CurMiniGame.IsGamePlaying();
    }

    /// <summary>
    /// The four OnStart methods are where the host continues a round after the start callback. Each
    /// one finds the first panel of its type, casts it to its concrete class and forwards the call.
    /// With no panel of that type, nothing happens.
    /// </summary>
    public void OnStartRoulette(rtData rewardData, int nIndex)
    {
        for (int nCount = 0; nCount < m_MiniGame.Length; ++nCount)
        {
            if (m_MiniGame[nCount].GetMiniGameType() == MiniGameType.MGT_Roulette)
            {
                ((UIMiniGameRoulette)m_MiniGame[nCount]).OnRouletteStart(rewardData, nIndex);
                break;
            }
        }
    }

    public void OnStartDart()
    {
        for (int nCount = 0; nCount < m_MiniGame.Length; ++nCount)
        {
            if (m_MiniGame[nCount].GetMiniGameType() == MiniGameType.MGT_Dart)
            {
                ((UIMiniGameDart)m_MiniGame[nCount]).OnDartStart();
                break;
            }
        }
    }

    public void OnStartCardGame()
    {
        for (int nCount = 0; nCount < m_MiniGame.Length; ++nCount)
        {
            if (m_MiniGame[nCount].GetMiniGameType() == MiniGameType.MGT_CardGame)
            {
                ((UIMiniGameCard)m_MiniGame[nCount]).OnCardGameStart();
                break;
            }
        }
    }

    public void OnStartSlotGame()
    {
        for (int nCount = 0; nCount < m_MiniGame.Length; ++nCount)
        {
            if (m_MiniGame[nCount].GetMiniGameType() == MiniGameType.MGT_Slot)
            {
                ((UIMiniGameSlot)m_MiniGame[nCount]).OnStartSlotGame();
                break;
            }
        }
    }

}
