/*
 * Shows a day number, hiding itself for days below 1 and switching between boss and normal
 * visuals.
 */
using UnityEngine;


public class UIDay : MonoBehaviour
{
	public GameObject   m_objBoss            = null;
	public GameObject   m_objNormal          = null;

	public UILabel      m_labelDay             = null;


	public void SetInfo(int nDay, bool bBoss)
	{
		// Days of zero or less hide the whole widget, leaving the children and label as they were.
		if(nDay < 1)
		{
			RUITools.SetActive(this, false);
			return;
		}

		RUITools.SetActive(this, true);

		RUITools.SetActive(m_objNormal, !bBoss);
		RUITools.SetActive(m_objBoss,    bBoss);

		RUITools.SetLabelText(m_labelDay, nDay.ToString());
	}

}
