/*
 * Base class for in-game panels that slide vertically: a panel sits at y -314 when closed and 314
 * when open. Update moves the panel along the fader while the fader runs. Subclasses supply the
 * menu type and localisation, and Init stores the player info plus the alarm and close callbacks
 * for their use. Open and Close snap at once when their argument is true and otherwise start an
 * eased slide.
 */
using UnityEngine;

public abstract class UIMenuInGameWindow : MonoBehaviour
{
    public Transform        m_tran;
    public UILabel[]        m_labelLocalize;

    protected PlayerGameInfo     m_getPlayerGameInfo = null;
    protected PlayerUnitInfo     m_getPlayerUnitInfo = null;

    protected NonStopEventListenerMenuInGameTypeBoolParam OnAlramEvent = null;
    protected NonStopEventListener OnCloseEvent = null;

    private Fader           m_fader = new Fader();

    public abstract MENU_INGAME_TYPE GetMenuType();
    protected abstract void SetLocalize();
    protected abstract void OnLanguageChangeWindow();

    // Use this for initialization
	protected virtual void Awake () 
    {
        m_tran = transform;
        // A near-instant fader from -314 to -314 makes the first Update place the panel in the
        // closed position.
        m_fader.Start((-314.0f), (-314.0f), 0.01f, TelrariaMath.EaseType.linear);
        SetLocalize();
	}
	
	// Update is called once per frame
	protected virtual void Update () 
    {
        if(m_fader.IsDoing() == true)
        {
            m_fader.Update(Time.deltaTime);
            Vector3 vPos = m_tran.localPosition;
            vPos.y = m_fader.GetCurValue();
            m_tran.localPosition = vPos;
        }
	}

    public void OnLanguageChange()
    {
        SetLocalize();
        OnLanguageChangeWindow();
    }

    public virtual void Init(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo, NonStopEventListenerMenuInGameTypeBoolParam alramEvent, NonStopEventListener closeEvent)
    {
        m_getPlayerGameInfo = gameInfo;
        m_getPlayerUnitInfo = unitInfo;
        OnAlramEvent = alramEvent;
        OnCloseEvent = closeEvent;
        
    }

    public virtual void SetInfo(GAME_MODE_TYPE eGameModeType)
    {

    }


    public virtual void Open(bool bOpened)
    {
        if(bOpened == true)
        {

            Vector3 vPos = m_tran.localPosition;
            vPos.y = 314.0f;
            m_tran.localPosition = vPos;
            m_fader.SetCurValue(314.0f);
        }
        else
        {
            // Slides up over 0.3 seconds from wherever the fader is now, so reopening in the
            // middle of a close continues smoothly.
            m_fader.Start(m_fader.GetCurValue(), 314.0f, 0.3f, TelrariaMath.EaseType.easeOutQuart);
        }
    }

    public void Close(bool bOpened)
    {
        if(bOpened == true)
        {
            Vector3 vPos = m_tran.localPosition;
            vPos.y = (-314.0f);
            m_tran.localPosition = vPos;
            m_fader.SetCurValue(-314.0f);
        }
        else
        {
            // The close callback fires when the slide starts, not when it ends. Snapping closed
            // does not fire it.
            m_fader.Start(m_fader.GetCurValue(), (-314.0f), 0.2f, TelrariaMath.EaseType.easeInQuart);
            if(OnCloseEvent != null) { OnCloseEvent(); }
        }
    }
}
