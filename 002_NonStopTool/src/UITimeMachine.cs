/*
 * Popup that lists day jumps for survival mode and starts the chosen one. Clicking a list entry
 * stores its day and cost and opens UITimeMachineInfoBox, whose two buttons call back into
 * StartTimeMachine or the ad path. StartTimeMachine closes the popup and raises the SetEvent
 * callback only when ContentsManager accepts the jump; the ad path zeroes the cost first.
 */
using static nonstopCommon.CommDefine;

public class UITimeMachine : UIPopUp
{
    private PlayerGameInfo m_getPlayerGameInfo = null;
    
    public UITimeMachineList m_ListTimeMachine;

    private int m_nJumpDay = 0;
    private double m_dTimeMachineCost = 0.0d;

    private NonStopEventListener OnGoTimeMachineEvent = null;

    public override UI_ID GetPopUIID() { return UI_ID.UI_TIME_MACHINE; }

    protected override void SetLocalize()
    {
        RUITools.SetLabelText(m_labelLocalize[0], NonStopDataManager.ToLocalize("$strKey_UI_TimeMachine_Name"));
    }

    public void SetEvent(NonStopEventListener goTimeMachineEvent)
    {
        OnGoTimeMachineEvent = goTimeMachineEvent;
    }

    public void SetInfo(PlayerGameInfo gameInfo)
    {
        m_getPlayerGameInfo = gameInfo;

        // These defaults hold until an entry is clicked.
        m_nJumpDay = 1;
        m_dTimeMachineCost = 1.0d;

        // The league point is used as the best day, falling back to the survival best day when it
        // is 0; GetJumpStepCount turns it into the last unlocked step for the list.
        int nPlayerBestDay = m_getPlayerGameInfo.GetJoinLeaguePoint(); 

        if(nPlayerBestDay == 0)
            nPlayerBestDay = m_getPlayerGameInfo.GetSurvivalModeBestLiveDay();

        m_ListTimeMachine.SetInfo(m_getPlayerGameInfo.GetSurvivalModeLiveDay(), GlobalFuntion.GetJumpStepCount(1, nPlayerBestDay), OnClickStart);
    }

    public void OnClickStart(UIListItemBase selectItem)
    {
        UITimeMachineItem item = (UITimeMachineItem)selectItem;
        m_nJumpDay = item.GetJumpDay();
        m_dTimeMachineCost = item.GetCost();

        UITimeMachineInfoBox timeMachineInfoBox = (UITimeMachineInfoBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_TIME_MACHINEINFOBOX , bTopDepth : false);
        timeMachineInfoBox.SetEvent(StartTimeMachine , StartTimeMachineADS);
        timeMachineInfoBox.SetInfo(m_getPlayerGameInfo.GetSurvivalModeLiveDay(), m_nJumpDay, m_dTimeMachineCost);
    }

    private void StartTimeMachine()
    {
        // A refused jump leaves the popup open and does not raise the callback.
        if(UnitySingleton<ContentsManager>.Instance.OnStartTimeMachine(m_nJumpDay, m_dTimeMachineCost) == false)
            return;

        Close();

        if (OnGoTimeMachineEvent != null)
            OnGoTimeMachineEvent();
    }

    private void StartTimeMachineADS()
    {
        // A shown ad makes the jump free; AdsFinish zeroes the cost again before starting, so the
        // jump is free once the ad finishes.
        if (UnitySingleton<AdsManager>.Instance.ShowAds(null, AdsFinish) == true)
            m_dTimeMachineCost = 0.0d;
    }

    private void AdsFinish(nonstopCommon.Data.rtDataShop rewardItem , int nCount)
    {
        m_dTimeMachineCost = 0.0d;
        StartTimeMachine();
    }
}
