/*
 * One jump entry: it shows the target day and the cost and marks the entry as forward, backward or
 * locked. On click it passes itself to the callback, which reads back its stored day and cost.
 */
using UnityEngine;

public class UITimeMachineItem : UIListItemBase
{
    public GameObject m_objFuture;
    public GameObject m_objBack;

    public GameObject m_objLock;
   
    public UILabel m_labelDay;
    public UILabel m_labelCost;

    private int m_nJumpDay = 0;
    private double m_dCost = 0.0d;

    private NonStopEventListenerUIListItemBaseParam OnClickEvent = null;

    public void SetEvent(NonStopEventListenerUIListItemBaseParam clickEvent)
    {
        OnClickEvent = clickEvent;
    }

    public void SetInfo(int nCurDay , int nJumpDay , bool bLock)
    {
        m_nJumpDay = nJumpDay;
        // A computed cost of 0 or less is shown and returned as 1.
        m_dCost = GlobalFuntion.GetFutureTimeMachineCost(nCurDay, nJumpDay);

        if (m_dCost <= 0.0d)
            m_dCost = 1.0d;
        
        RUITools.SetLabelText(m_labelCost, TelrariaFuntion.PositionalNumber(m_dCost));
        
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat("{0} {1}", nJumpDay , NonStopDataManager.ToLocalize("$strKey_UI_Day"));
        RUITools.SetLabelText(m_labelDay, GlobalFuntion.strLocal);

        // A locked entry shows only the lock; an entry whose day equals the current day would show
        // neither arrow.
        RUITools.SetActive(m_objFuture, (nCurDay < nJumpDay && bLock == false));
        RUITools.SetActive(m_objBack, (nCurDay > nJumpDay && bLock == false));
        RUITools.SetActive(m_objLock, bLock);
    }

    public void OnClickTimeMachine()
    {
        if(OnClickEvent != null)
            OnClickEvent(this);
    }

    public double GetCost()
    {
        return m_dCost;
    }

    public int GetJumpDay() { return m_nJumpDay; }
}
