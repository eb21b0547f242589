/*
 * Displays one buff as an icon with a timer bar. SetInfo keeps a live Buff and picks the icon
 * sprites from it: the icon name plus "_on" for the front sprite, plus "_off" for the back sprite,
 * and a separate line sprite. SetData builds the same sprites from an rtDataBuff but keeps no
 * buff. Update drains the progress bar only for a buff kept by SetInfo, and only while that buff
 * is active. UIBuffManager places the widget through SetPosition and matches buffs through
 * GetBuffIndex.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIBuff : MonoBehaviour {
	/// <summary>
	/// Cached in Awake so that SetPosition can reuse it.
	/// </summary>
	Transform		m_tran = null;
	/// <summary>
	/// Only SetInfo assigns this. It stays null after SetData, so Update does nothing and
	/// GetBuffIndex has no buff to read.
	/// </summary>
	Buff			m_Buff = null;

	public UISprite			m_spriteBuffIcon = null;
	public UISprite			m_spriteBuffIconB = null;
	public UISprite			m_spriteBuffLine = null;
	public UIProgressBar	m_progressBuff = null;
	public UIPanel			m_panelIcon = null;

	//=========================================================================================
	// Mono Function
	//=========================================================================================
	void Awake()
	{
		m_tran = transform;
	}

	public void SetInfo(Buff buff)
	{
		m_Buff = buff;

		// strLocal is a shared builder, so it is cleared before each name. Otherwise the previous
		// text would prefix this one.
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(buff.GetBuffIconName());
		GlobalFuntion.strLocal.Append("_on");
		RUITools.SetSprite(m_spriteBuffIcon, GlobalFuntion.strLocal.ToString());

		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(buff.GetBuffIconName());
		GlobalFuntion.strLocal.Append("_off");
		RUITools.SetSprite(m_spriteBuffIconB, GlobalFuntion.strLocal.ToString());

		RUITools.SetSprite(m_spriteBuffLine, buff.GetBuffLineName());
	}

	/// <summary>
	/// Shows the same three sprites from a data record without keeping it, so no timer runs for
	/// this widget.
	/// </summary>
	public void SetData(rtDataBuff buff)
	{
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(buff.m_strIconName);
		GlobalFuntion.strLocal.Append("_on");
		RUITools.SetSprite(m_spriteBuffIcon, GlobalFuntion.strLocal.ToString());

		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(buff.m_strIconName);
		GlobalFuntion.strLocal.Append("_off");
		RUITools.SetSprite(m_spriteBuffIconB, GlobalFuntion.strLocal.ToString());

		RUITools.SetSprite(m_spriteBuffLine, UIFuntion.GetBuffLine(buff));
	}

	void Update()
	{
		if(null == m_Buff)
			return;

		if(false == m_Buff.IsActive())
			return;

		// Remaining time over total time, so 3 s left of a 10 s buff gives 0.3, and the bar
		// empties as the buff runs out.
		m_progressBuff.value = m_Buff.GetRemainTime() / m_Buff.GetBuffTime();
	}

	//=========================================================================================
	// 편의 함수.
	//=========================================================================================
	public int GetBuffIndex()
	{
		// Needs SetInfo to have been called first. UIBuffManager compares this index to find a
		// widget's buff.
		return m_Buff.GetBuffIndex();
	}

	public void SetPosition(Vector3 vLocal)
	{
		m_tran.localPosition = vLocal;
	}

	public void SetPanelDepth(int nDepth)
	{
		// The depth of the icon's panel sets its draw order among the other panels.
		m_panelIcon.depth = nDepth;
	}
}
