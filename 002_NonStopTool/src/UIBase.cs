/*
 * Base window that shows or hides its GameObject on open and close, and records whether it is
 * open.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
	private bool m_bOpened = false;

	public virtual void OpenWindow()
	{
		gameObject.SetActive(true);
		m_bOpened = true;
	}

	public virtual void CloseWindow()
	{
		gameObject.SetActive(false);
		m_bOpened = false;
	}

	public bool IsOpened()
	{
		return m_bOpened;
	}
}
