/*
 * A toggle that can only be switched on by a click; once on, clicks are ignored, and only
 * SetInfo(false) turns it off again. Turning it on by a click fires the check callback with this
 * button.
 */
using UnityEngine;

public class UIRadioButton : MonoBehaviour 
{
    public UILabel      m_labelName;
    public GameObject   m_objCheck;
    private bool        m_bOn;

    NonStopEventListeneUIRadioButtonParam OnCheckEvent;

    public void Init(NonStopEventListeneUIRadioButtonParam checkEvent, string strName)
    {

        OnCheckEvent = checkEvent;
        RUITools.SetLabelText(m_labelName, strName);
    }

    public void SetInfo(bool bOn)
    {
        UpdateRadioButton(bOn);
    }


    private void UpdateRadioButton(bool bOn)
    {
        m_bOn = bOn;
        RUITools.SetActive(m_objCheck, m_bOn);
    }

	public void OnClickOnButton () 
    {
        if (m_bOn)
            return;

        UpdateRadioButton(!m_bOn);

        if (OnCheckEvent != null)
        {
            OnCheckEvent(this);
        }
	}

    public bool GetOn() { return m_bOn; }
}
