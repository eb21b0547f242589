/*
 * Shows a medal count on the menu button, formatted by UIFuntion.GetMeasureString.
 */
using UnityEngine;

public class UIMenuMiniGame : UIBaseMenu
{
	public UILabel m_labelCount;
	
	public void SetMedalCount(double dCount)
	{
		RUITools.SetLabelText(m_labelCount, UIFuntion.GetMeasureString(dCount));
	}
}
