/*
 * Runs two separate fades: a full-screen sprite fading between alpha 0 and 1, and a stage-name
 * message fading in and out. Update advances each running fader and copies its value to the alpha.
 * On the frame a fader stops, Update calls the callback for the current phase: start-done or
 * end-done for the screen, and the per-call callback or stage-notify-end for the message. Init
 * must supply the three stored callbacks before any fade ends.
 */
using UnityEngine;
using System;

public class UIScreenFade : MonoBehaviour
{
    public GameObject   m_objBlockScreen;
    public UISprite     m_spriteScreen;
    public UIWidget     m_widgetMessage;
    public UILabel      m_labelMainName;
    public UILabel      m_labelSubName;

    private NonStopEventListener OnStartDoneEvent = null;
    private NonStopEventListener OnEndDoneEvent = null;
    private NonStopEventListener OnStageNotifyEndDoneEvent = null;
    private Action      OnStageNotifyStartDoneEvent = null;

    /// <summary>
    /// Both phases begin at SFP_End. Each is set when a fade starts and read when that fade ends.
    /// </summary>
    private ScreenFadePhase m_eScreenPhase = ScreenFadePhase.SFP_End;
    private ScreenFadePhase m_eNotifyPhase = ScreenFadePhase.SFP_End;

    private Fader       m_faderScreen = new Fader();
    private Fader       m_faderMessage = new Fader();

    private enum ScreenFadePhase
    {
        SFP_Start,
        SFP_End,
    }

    void Awake()
    {
        m_spriteScreen.alpha = 0.0f;
        m_widgetMessage.alpha = 0.0f;
        
        RUITools.SetLabelText(m_labelMainName, string.Empty);
        RUITools.SetLabelText(m_labelSubName, string.Empty);

        RUITools.SetActive(m_spriteScreen, false);
        RUITools.SetActive(m_widgetMessage, false);
    }

    public void Init(NonStopEventListener startDonevent, NonStopEventListener endDoneEvent, NonStopEventListener stageNotifyEndDoneEvent)
    {
        OnStartDoneEvent = startDonevent;
        OnEndDoneEvent = endDoneEvent;
        OnStageNotifyEndDoneEvent = stageNotifyEndDoneEvent;
    }

    void Update()
    {
        if(m_faderScreen.IsDoing() == true)
        {
            m_faderScreen.Update(Time.deltaTime);
            m_spriteScreen.alpha = m_faderScreen.GetCurValue();
            
            // Tested again after Update so each callback fires once, on the frame the fade
            // completes.
            if(m_faderScreen.IsDoing() == false)
            {
                if(m_eScreenPhase == ScreenFadePhase.SFP_Start)
                {
                    OnStartDoneEvent();
                }
                else if(m_eScreenPhase == ScreenFadePhase.SFP_End)
                {
                    OnEndDoneEvent();
                }
            }
        }

        if(m_faderMessage.IsDoing() == true)
        {
            m_faderMessage.Update(Time.deltaTime);
            m_widgetMessage.alpha = m_faderMessage.GetCurValue();

            if(m_faderMessage.IsDoing() == false)
            {
                if(m_eNotifyPhase == ScreenFadePhase.SFP_Start)
                {
                    OnStageNotifyStartDoneEvent();
                }
                else if(m_eNotifyPhase == ScreenFadePhase.SFP_End)
                {
                    OnStageNotifyEndDoneEvent();
                }
            }
        }
    }

    public void ScreenBlock(bool bBlock)
    {
        RUITools.SetActive(m_objBlockScreen, bBlock);
    }

    public void StartFade(float fFadeTime)
    {
        RUITools.SetActive(m_spriteScreen, true);
        // Fades in from 0. EndFade always starts from 1, so calling it while this fade is running
        // jumps to full alpha first.
        m_faderScreen.Start(0.0f, 1.0f, fFadeTime);
        m_eScreenPhase = ScreenFadePhase.SFP_Start;
    }

    public void EndFade(float fFadeTime)
    {
        m_faderScreen.Start(1.0f, 0.0f, fFadeTime);
        m_eScreenPhase = ScreenFadePhase.SFP_End;
    }

    public void ShowNextStageName(string strStageName, string strStageSubName, Color color, Action callback)
    {
        // While a message is showing (phase SFP_Start), or when the name is empty, the callback
        // runs at once and the message is left as it is.
        if(m_eNotifyPhase == ScreenFadePhase.SFP_Start ||
            strStageName == string.Empty)
        {
            callback();
            return;
        }

        // The colour goes to the screen sprite, not the message, so it tints the screen fade.
        m_spriteScreen.color = color;
        OnStageNotifyStartDoneEvent = callback;
        RUITools.SetActive(m_widgetMessage, true);
        RUITools.SetLabelText(m_labelMainName, strStageName);
        RUITools.SetLabelText(m_labelSubName, strStageSubName);
        m_faderMessage.Start(0.0f, 1.0f, 0.5f);
        // Alpha is set right away so the first frame shows the fader's starting value.
        m_widgetMessage.alpha = m_faderMessage.GetCurValue();
        m_eNotifyPhase = ScreenFadePhase.SFP_Start;
    }

    public void HideNextStageName()
    {
        // Fades out from full alpha over 0.5 seconds. When it ends, the stage-notify-end callback
        // runs and ShowNextStageName accepts a new name again.
        m_faderMessage.Start(1.0f, 0.0f, 0.5f);
        m_eNotifyPhase = ScreenFadePhase.SFP_End;
    }
}
