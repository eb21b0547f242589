/*
 * Confirmation popup that shows the current day, the target day and the cost, with an OK button
 * and an optional ad button. Each button runs its callback from SetEvent and then closes the
 * popup.
 */
using UnityEngine;

public class UITimeMachineInfoBox : UIPopUp
{
    public Transform m_tranOK = null;

    public GameObject m_objADS = null;

    public UILabel m_labelCurDay = null;
    public UILabel m_labelNextDay = null;
    public UILabel m_labelCost = null;
    
    private Vector3 m_vInitBtnRevivalPos = Vector3.zero;

    private NonStopEventListener OnGoBackToTheFutureEvent = null;
    private NonStopEventListener OnADSGoBackToTheFutureEvent = null;

    public override UI_ID GetPopUIID() { return UI_ID.UI_TIME_MACHINEINFOBOX; }

    protected override void Awake()
    {
        base.Awake();

        // The OK button's designed position is captured once, so each SetInfo can restore or
        // recenter it.
        m_vInitBtnRevivalPos = m_tranOK.localPosition;
    }

    protected override void SetLocalize()
    {
        RUITools.SetLabelText(m_labelLocalize[0], NonStopDataManager.ToLocalize("$strKey_UI_TimeMachine_Name"));
        RUITools.SetLabelText(m_labelLocalize[1], NonStopDataManager.ToLocalize("$strKey_UI_TimeMachine_Warning"));
        RUITools.SetLabelText(m_labelLocalize[2], NonStopDataManager.ToLocalize("$strKey_UI_TimeMachine_Name"));
    }

    public void SetEvent(NonStopEventListener goBackToTheFutureEvent, NonStopEventListener adsGoBackToTheFutureEvent)
    {
        OnGoBackToTheFutureEvent = goBackToTheFutureEvent;
        OnADSGoBackToTheFutureEvent = adsGoBackToTheFutureEvent;
    }

    public void SetInfo(int nCurDay, int nNextDay, double dCost)
    {
       // Ad availability is refreshed before IsShowableAds is checked below.
       UnitySingleton<AdsManager>.Instance.ForceCheckAds();

        RUITools.SetLabelText(m_labelCurDay, nCurDay + NonStopDataManager.ToLocalize("$strKey_UI_Day"));
        RUITools.SetLabelText(m_labelNextDay, nNextDay + NonStopDataManager.ToLocalize("$strKey_UI_Day"));
        RUITools.SetLabelText(m_labelCost, UIFuntion.GetMeasureString(dCost));

        // An ad is offered only for a backward jump while an ad can be shown, e.g. day 25 to 11; a
        // forward jump such as 11 to 21 hides the ad button.
        bool bUseADS = (nCurDay > nNextDay && UnitySingleton<AdsManager>.Instance.IsShowableAds());
        RUITools.SetActive(m_objADS, bUseADS);

        Vector3 vPos = m_vInitBtnRevivalPos;
        // Without the ad button, OK is centered at x 0; with it, OK returns to its captured x.
        if (bUseADS == false)
        {
            vPos.x = 0.0f;
        }
        m_tranOK.localPosition = vPos;
    }



    public void OnGoBackToTheFuture()
    {
        // The callback runs before Close, so it acts while this box is still open.
        if (OnGoBackToTheFutureEvent != null)
            OnGoBackToTheFutureEvent();

        Close();
    }

    public void OnADSGoBackToTheFuture()
    {
        if (OnADSGoBackToTheFutureEvent != null)
            OnADSGoBackToTheFutureEvent();

        Close();
    }
}
