/*
 * A yes/no pop-up that shows a title and description and sends its two buttons to handlers
 * supplied by the caller. SetInfo clears the back-key flag and fills both labels. It uses a custom
 * OK caption or falls back to the localized yes text, stores both handlers and shows the exit
 * object again. OnOk and OnCancle pass the box itself to their handler, which then decides whether
 * to close it; with no handler they close it directly. SetValue and GetValue carry an integer that
 * handlers can read back from the box they receive.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class UIMessageBox : UIPopUp
{
    public override UI_ID GetPopUIID() { return UI_ID.UI_MESSAGEBOX_YSENO; }
    public UILabel m_labelTitleName;
    public UILabel m_labelDecription;
    public GameObject m_objExit;

    private event NonStopEventListenerUIMessageBoxParam OnOKEvent;
    private event NonStopEventListenerUIMessageBoxParam OnCancleEvent;
    private int m_nValue;
    private bool m_bAndroidKey;
    protected override void SetLocalize()
    {
        RUITools.SetLabelText(m_labelLocalize[0], NonStopDataManager.ToLocalize("$strKey_UI_YES"));
        RUITools.SetLabelText(m_labelLocalize[1], NonStopDataManager.ToLocalize("$strKey_UI_NO"));
    }
    public void SetInfo(string strTitleName, string strDescription, string strOKLabel, NonStopEventListenerUIMessageBoxParam okEvent = null, NonStopEventListenerUIMessageBoxParam cancleEvent = null)
    {
        m_bAndroidKey = false;
        RUITools.SetLabelText(m_labelTitleName, strTitleName);
        RUITools.SetLabelText(m_labelDecription, strDescription);
        // An empty caption restores the localized yes text, so a box reused after a custom caption
        // does not keep the old one.
        if (strOKLabel != string.Empty)
        {
            RUITools.SetLabelText(m_labelLocalize[0], strOKLabel);
        }
        else
        {
            RUITools.SetLabelText(m_labelLocalize[0], NonStopDataManager.ToLocalize("$strKey_UI_YES"));
        }
        OnOKEvent = okEvent;
        OnCancleEvent = cancleEvent;
        // Undoes any earlier SetExitActive(false), so call SetExitActive after SetInfo to hide it.
        RUITools.SetActive(m_objExit, true);
    }

    public override void UpdateAndroidKey(AndroidKeyReult keyState)
    {
        // Back closes the box unless SetAndroidKey(true) was called after SetInfo. It goes
        // straight to Close rather than through OnCancle.
        if (keyState == AndroidKeyReult.AKR_Back && false == m_bAndroidKey)
        {
            Close();
        }
    }
    public void SetValue(int nValue)
    {
        m_nValue = nValue;
    }
    public void SetExitActive(bool bActive)
    {
        RUITools.SetActive(m_objExit, bActive);
    }
    public int GetValue()
    {
        return m_nValue;
    }
    public void SetAndroidKey(bool bKey)
    {
        m_bAndroidKey = bKey;
    }
    public bool GetAndroidKey()
    {
        return m_bAndroidKey;
    }
    public void OnOk()
    {
        if (OnOKEvent != null)
        {
            OnOKEvent(this);
        }
        else
        {
            Close();
        }
    }
    public void OnCancle()
    {
        if (OnCancleEvent != null)
        {
            OnCancleEvent(this);
        }
        else
        {
            Close();
        }
    }
}
