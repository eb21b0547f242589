/*
 * The base for popups that play a sound and an optional Animator clip when they open and close,
 * then report closing to a listener. With no Animator, Open and Close finish at once through the
 * completion methods; otherwise OnOpenAnimationComplete and OnCloseAnimationComplete are the
 * public entry points that finish the transition. The m_bClosing flag blocks repeated Close calls
 * until the next Open. Init must run before SetPosAndDepth, because it caches the transform.
 */
using UnityEngine;
using System;

public abstract class UIPopUp : UIBase
{
    protected Transform		m_trans;
    protected Animator		m_PopupAnimator;
    public Camera           m_PopupCamera;
    public Camera           m_PopupEffectCamera;
    protected event			NonStopEventListenerPopUpUIParam	OnClose;
    public UILabel[]	    m_labelLocalize;

    protected bool			m_bClosing;

    public virtual UI_ID GetPopUIID()        { return UI_ID.UI_NONE;         }

	// Use this for initialization
	protected virtual void Awake() 
    {
        SetLocalize();
	}

    public virtual void Init(NonStopEventListenerPopUpUIParam eventClose)
    {
        m_trans = transform;
        // Only the first non-null listener is kept; later Init calls do not replace it.
        if (OnClose == null)
        {
            OnClose = eventClose;
        }
        m_PopupAnimator = GetComponent<Animator>();
    }

    public virtual void OnLanguageChange()
    {
        SetLocalize();
    }

    public virtual void Open()
    {
        m_bClosing = false;

        OpenSound();
        OpenWindow();

        if (m_PopupAnimator == null)
        {
            OnOpenAnimationComplete();
            return;
        }

        // If playing the open clip throws, the error is logged and the popup stays open, with no
        // completion call.
        try
        {
            OpenAnimation();
        }
        catch (System.Exception e)
        {
            Debug.LogError("[PopupUI::OnOpen] - " + e.Message);
        }
    }
    
    public virtual void Close()
	{
		// Ignores Close while a close animation or a finished close is pending; only Open clears
		// the flag.
		if (m_bClosing)
	    {
	        return;
	    }

        CloseSound();

        if (m_PopupAnimator == null)
        {
            // Without an animator the popup finishes closing now, and CloseWindow both sets the
            // closing flag and notifies the listener.
            OnCloseAnimationComplete();
            return;
        }
            
        m_bClosing = true;
        CloseAnimation();
    }

    public virtual void UpdateAndroidKey(AndroidKeyReult keyState)
    {
        if (keyState == AndroidKeyReult.AKR_Back)
        {
            Close();
        }
    }

    protected abstract void SetLocalize();

    public override void OpenWindow()       { base.OpenWindow();    }
    /// <summary>
    /// The listener runs after the base window has closed and receives this popup.
    /// </summary>
    public override void CloseWindow()
    {
        m_bClosing = true;

        base.CloseWindow();

        if (OnClose != null)
        {
            OnClose(this);
        }
    }

    public void OnOpenAnimationComplete()   { OpenAnimationComplete();  }
    public void OnCloseAnimationComplete()  { CloseAnimationComplete(); CloseWindow(); }

    protected virtual void OpenAnimationComplete() { }
    protected virtual void CloseAnimationComplete() { }

    protected virtual void OpenAnimation()
    {
        m_PopupAnimator.Play("popup_open");
    }

    protected virtual void CloseAnimation()
    {
        m_PopupAnimator.Play("popup_close");
    }

    protected virtual void OpenSound()
    {
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_menu");
    }

    protected virtual void CloseSound()
    {
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_button_back_close");
    }

    /// <summary>
    /// The effect camera, if there is one, draws one depth above the popup camera, and the highest
    /// depth used is returned: 10 gives 11 with an effect camera, or 10 without one.
    /// </summary>
    public virtual int SetPosAndDepth(Vector3 pos, int depth)
    {
        m_trans.localPosition = pos;
        m_PopupCamera.depth = depth;

        if (m_PopupEffectCamera != null)
        {
            m_PopupEffectCamera.depth = ++depth;
        }

        return depth;
    }

    public virtual Vector3 GetUIPos()   { return m_trans.localPosition; }
    public int GetDepth()               { return (int)m_PopupCamera.depth; }
    public bool IsClosing()             { return m_bClosing; }
}
