/*
 * Shows a kill-count popup with a background animation, a kill-text animation, a kill-count label
 * and a reward label. Awake hides the root and the four parts unless SetInfo has already cached
 * the object. SetInfo activates the root, hides the parts, fills both labels from localized format
 * strings, and loads the kill-text texture and its matching background texture. It then starts a
 * coroutine that reveals the parts in stages and hides them again later.
 */
using UnityEngine;
using System.Collections;

public class UIKillCount : MonoBehaviour {
	GameObject			m_obj = null;

	public Animation	m_aniKillEffectBG = null;
	public Animation	m_aniKillText = null;

	public UITexture		m_texKillEffectBG = null;
	public UITexture		m_texKillText = null;
	public UILabel		m_labelKillCount = null;
	public UILabel		m_labelKillReward = null;

	void Awake()
	{
		// When SetInfo has already cached the object, it is being shown now and must stay active.
		if(null != m_obj)
			return;

		m_obj = gameObject;
		RUITools.SetActive(m_obj, false);

		RUITools.SetActive(m_aniKillEffectBG, false);
		RUITools.SetActive(m_aniKillText, false);
		RUITools.SetActive(m_labelKillCount, false);
		RUITools.SetActive(m_labelKillReward, false);
	}

	public void SetInfo(int nKillCount, double dReward, string strKillText)
	{		
		// Sets m_obj itself rather than depending on Awake having run.
		if(null == m_obj)
			m_obj = gameObject;

		RUITools.SetActive(m_obj, true);

		// Parts are hidden first so the coroutine reveals them from the start.
		RUITools.SetActive(m_aniKillEffectBG, false);
		RUITools.SetActive(m_aniKillText, false);
		RUITools.SetActive(m_labelKillCount, false);
		RUITools.SetActive(m_labelKillReward, false);

		GlobalFuntion.strLocal.Clear();
		// The localized format receives the kill count as its argument.
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_KillCount"), nKillCount);
		RUITools.SetLabelText(m_labelKillCount, GlobalFuntion.strLocal);

		GlobalFuntion.strLocal.Clear();
		// The reward goes through GetMeasureString before it is formatted.
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_KillCount_Reward"), UIFuntion.GetMeasureString(dReward));
		RUITools.SetLabelText(m_labelKillReward, GlobalFuntion.strLocal);

		m_texKillText.mainTexture = UnitySingleton<ResourceManager>.Instance.GetTexture(strKillText);
		// The background texture name is derived from the kill-text name.
		m_texKillEffectBG.mainTexture = UnitySingleton<ResourceManager>.Instance.GetTexture(UIFuntion.GetKillCountBGTextureName(strKillText));
		StartCoroutine(StartKillCountEffect());
	}

	void Update()
	{
	}

	//=========================================================================================
	// 편의 함수.
	//=========================================================================================
	public Vector3 GetPosition()
	{
		return transform.position;
	}

	//=========================================================================================
	// Coroutine
	//=========================================================================================
	IEnumerator StartKillCountEffect()
	{
		// Timeline: the background starts at 0 s, the text at 0.1 s, the count at 0.15 s and the
		// reward at 0.2 s. All of them are hidden at 2.2 s.
		RUITools.SetActive(m_aniKillEffectBG, true);
		m_aniKillEffectBG.Play();
		yield return new WaitForSeconds(0.1f);

		RUITools.SetActive(m_aniKillText, true);
		m_aniKillText.Play();
		yield return new WaitForSeconds(0.05f);

		RUITools.SetActive(m_labelKillCount, true);
		yield return new WaitForSeconds(0.05f);

		RUITools.SetActive(m_labelKillReward, true);
		yield return new WaitForSeconds(2f);

		// Only the parts are hidden here. The root object stays active.
		RUITools.SetActive(m_aniKillEffectBG, false);
		RUITools.SetActive(m_aniKillText, false);
		RUITools.SetActive(m_labelKillCount, false);
		RUITools.SetActive(m_labelKillReward, false);
	}
}
