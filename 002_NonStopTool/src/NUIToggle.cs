/*
 * Shows m_objSelect and hides m_objNonSelect when selected, and does the reverse otherwise.
 */
using UnityEngine;

public class NUIToggle : MonoBehaviour
{
	public GameObject		m_objSelect;
	public GameObject		m_objNonSelect;

	public virtual void ChangeToggle(bool bSelect)
	{
		if( bSelect )
		{
			RUITools.SetActive(m_objSelect, true);
			RUITools.SetActive(m_objNonSelect, false);
		}
		else
		{
			RUITools.SetActive(m_objSelect, false);
			RUITools.SetActive(m_objNonSelect, true);
		}
	}
}
