/*
 * Writes the given count into the button's label and adds nothing else.
 */
using UnityEngine;

public class UIMenuUnconfirmedRewardBox : UIBaseMenu
{
	public UILabel m_labelCount;
	
	public void SetInfo(int nCount)
	{
		RUITools.SetLabelText(m_labelCount, nCount);
	}
}
