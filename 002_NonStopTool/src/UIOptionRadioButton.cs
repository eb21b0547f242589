/*
 * On/off option row built from two radio buttons. Each click first reports the new value to the
 * Init callback, then SetOnOff sets the two radios to opposite states.
 */
using UnityEngine;

public class UIOptionRadioButton : UIOptioinItem
{
    public UIRadioButton m_radioOn;
    public UIRadioButton m_radioOff;

    NonStopEventListenerBoolParam OnOptionRadioButtonEvent;

    public void Init(NonStopEventListenerBoolParam optionRadioButtonEvent)
    {
        // The callback may be null; clicks then only change the display.
        OnOptionRadioButtonEvent = optionRadioButtonEvent;
        m_radioOn.Init(OnClickRadioOn, "On");
        m_radioOff.Init(OnClickRadioOff, "Off");
    }

    public void SetOnOff( bool bOn )
    {
         m_radioOn.SetInfo(bOn);
         m_radioOff.SetInfo(!bOn);
    }

    void OnClickRadioOn(UIRadioButton radio)
    {
         if (OnOptionRadioButtonEvent != null )
         {
             OnOptionRadioButtonEvent(true);
         }
         SetOnOff(true);
    }

    void OnClickRadioOff(UIRadioButton radio)
    {
        if (OnOptionRadioButtonEvent != null)
        {
            OnOptionRadioButtonEvent(false);
        }
        SetOnOff(false);
    }
}
