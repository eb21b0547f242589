/*
 * Disabling halves the widget alpha, swaps in the "Btn_Disable" sprite, and disables the button
 * and its click sound; enabling restores the normal sprite captured in Awake.
 */
using UnityEngine;

public class UIButtonEffect : MonoBehaviour
{
	public UIButton m_Btn;
	public UIWidget m_widgetBtn;
	public UIClickSound m_ClickSound;
	
	private string	m_strButtonDefaultName;
	private bool	m_bEnable;
	
	protected virtual void Awake()
	{
		m_strButtonDefaultName = m_Btn.normalSprite;
		m_bEnable= true;
	}

	public void SetEnable(bool bEnable)
	{
		m_bEnable = bEnable;

		m_widgetBtn.alpha		= bEnable ? 1.0f : 0.5f;
		m_Btn.normalSprite		= bEnable ?	m_strButtonDefaultName : "Btn_Disable";
		m_Btn.enabled			= bEnable;

		if( m_ClickSound != null )
		{
			m_ClickSound.SetEnable(bEnable);
		}
	}


	public bool IsEnable()
	{
		return m_bEnable;
	}

}
