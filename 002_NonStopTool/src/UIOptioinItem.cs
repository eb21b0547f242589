/*
 * Shows one option entry's localized name and icon for a stored OptionType.
 */
using UnityEngine;

public class UIOptioinItem : MonoBehaviour
{
	// 옵션 타입
	protected OptionType		m_eOptionType;

	public UISprite				m_spriteOptionIcon;
	public UILabel				m_labelOptionItemName;



	/// <summary>
	/// Re-applying the stored type refreshes the displayed name after a language switch.
	/// </summary>
	public void OnLanguageChange()
	{
		SetOptionType(m_eOptionType);
	}

	public virtual void SetOptionType(OptionType eType)
	{
		m_eOptionType = eType;

		RUITools.SetLabelText(m_labelOptionItemName, UIFuntion.GetOptionName(eType));
		RUITools.SetSprite(m_spriteOptionIcon, UIFuntion.GetOptionIconName(eType));
	}

	public OptionType GetOptionType()
	{
		return m_eOptionType;
	}
}
