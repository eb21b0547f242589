/*
 * Message popup driven by an stMessageData. OK and Cancel are ignored until the open animation
 * finishes. With no handler for a button, that button closes the popup. With auto-close set, the
 * popup closes itself after 2 seconds.
 */
using UnityEngine;

using static nonstopCommon.CommDefine;
using nonstopCommon.Data.Engine;

public class UIMessage : UIPopUp
{
    protected stMessageData m_MessageData;

    public UILabel              m_labelDescription;

    private float               m_fAutoCloseTime = 0.0f;
    private bool                m_bOpenAniDone = false;

    protected override void SetLocalize()
    {
    }

    public virtual void SetMessageData(stMessageData messageData)
    {
        m_MessageData = messageData;
        m_fAutoCloseTime = 0.0f;
    }

    public override void Open()
    {
        base.Open();
        m_bOpenAniDone = false;
        m_fAutoCloseTime = 0.0f;
    }

    protected override void OpenAnimationComplete()
    {
        m_bOpenAniDone = true;
        // The auto-close timer restarts here, so the 2 seconds count from the end of the open
        // animation.
        m_fAutoCloseTime = 0.0f;
    }

    void Update()
    {
        if (m_MessageData.m_bAutoClose == true)
        {
            // Unscaled time keeps the countdown running when Time.timeScale is 0 or slowed.
            m_fAutoCloseTime += Time.unscaledDeltaTime;
            if (m_fAutoCloseTime >= 2.0f)
            {
                Close();
            }
        }
    }

    public override void Close()
    {
        base.Close();

        m_fAutoCloseTime = 0.0f;
    }

    public void OnOk()
    {
        if (!m_bOpenAniDone)
        {
            return;
        }

        if (m_MessageData.OnOKEvent != null)
        {
            // The handler receives the popup itself and decides whether to close it.
            m_MessageData.OnOKEvent(this);
        }
        else
        {
            Close();
        }
    }

    public void OnCancle()
    {
        if (!m_bOpenAniDone)
        {
            return;
        }

        if (m_MessageData.OnCancleEvent != null)
        {
            m_MessageData.OnCancleEvent(this);
        }
        else
        {
            Close();
        }
    }
}
