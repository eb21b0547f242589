/*
 * Caches the UILabel on the same object in Awake so SetInfo can set its text.
 */
using UnityEngine;

public class UICreditLabel : MonoBehaviour
{
	private UILabel m_label;

	private void Awake()
	{
		this.m_label = base.gameObject.GetComponent<UILabel>();
	}

	public void SetInfo(string str)
	{
		RUITools.SetLabelText(this.m_label, str);
	}
}
