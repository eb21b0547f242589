/*
 * PK toggle button. Init stores the callback and shows the off sprite with the effect hidden and
 * stopped. Each click flips the state, swaps the sprite, plays or stops the effect, and then
 * reports the new state to the callback.
 */
using UnityEngine;

public class UIPKOnOff : MonoBehaviour
{
    public UISprite             m_spritePKOnOff;
    public ManagedParticleRes   m_EffectUseItem;

    protected bool              m_bToggle = false;
    protected NonStopEventListenerBoolParam OnTogglePKOnOffEvent;

    public void Init(NonStopEventListenerBoolParam pkOnOffEvent)
    {
        OnTogglePKOnOffEvent = pkOnOffEvent;

        RUITools.SetSprite(m_spritePKOnOff, "Btn_Pk_Off");
        RUITools.SetActive(m_EffectUseItem, false);
        m_EffectUseItem.Stop(false);
    }

    public void OnClickTogglePKOnOff()
    {
        SetToggle(!m_bToggle);
        if (OnTogglePKOnOffEvent != null) { OnTogglePKOnOffEvent(m_bToggle); }
    }

    private void SetToggle(bool bToggle)
    {
        m_bToggle = bToggle;
        if (m_bToggle)
        {
            RUITools.SetSprite(m_spritePKOnOff, "Btn_Pk_On");
            RUITools.SetActive(m_EffectUseItem, true);
            m_EffectUseItem.Play();
        }
        else
        {
            RUITools.SetSprite(m_spritePKOnOff, "Btn_Pk_Off");
            // Turning off stops the effect but leaves its object active, whereas Init also hides
            // it.
            m_EffectUseItem.Stop(false);
        }
    }
}
