/*
 * Pools the HUD elements drawn over units: name labels, floating damage and gold text, and HP
 * gauges. Each Add method goes through CreateText, which reuses an inactive instance of the
 * requested HUD_TYPE or instantiates the matching prefab under this object. The element is then
 * configured with a FontData found by key. Update advances every live element and moves those that
 * report inactive back to the pool. Init must run first, because new instances take the cameras it
 * stores.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon;
using nonstopCommon.Data;

/// <summary>
/// Serializable so an array of these can be edited in the Unity inspector; GetFontData matches
/// m_Key exactly, and HUDText copies the look fields onto a UILabel.
/// </summary>
[System.Serializable]
public class FontData
{
	public string m_Key = "Unkown";
	public UIFont m_BitmapFont;
	public Font m_TrueFont;
	public int m_FontSize = 16;
	public Color m_DefaultColor = Color.white;
	public Vector2 m_Spacing = Vector2.zero;
	public FontStyle m_FontStyle = FontStyle.Normal;
	
	public bool m_ApplyGradient = false;
	public Color m_GradientTop = Color.white;
	public Color m_GradientBottom = Color.gray;
	
	public UILabel.Effect m_EffectStyle = UILabel.Effect.None;
	public Color m_EffectColor = Color.black;
	public Vector2 m_EffectDistance = Vector2.one;

	public UILabel.Overflow m_OverFlowMethod = UILabel.Overflow.ResizeFreely;
	
	public float m_Duration = 1.0f;
	public Vector2 m_OffsetCurveScale = Vector2.one;
	/// <summary>
	/// These default curves have both keys at time 1 with value 1, so they evaluate to 1: the
	/// offset equals m_OffsetCurveScale and the scale stays m_ScaleCurveScale.
	/// </summary>
	public AnimationCurve m_OffsetCurve = new AnimationCurve(new Keyframe(1.0f, 1.0f), new Keyframe(1.0f, 1.0f));
	
	public float m_ScaleCurveScale = 1.0f;
	public AnimationCurve m_ScaleCurve = new AnimationCurve(new Keyframe(1.0f, 1.0f), new Keyframe(1.0f, 1.0f));
	
	public AnimationCurve m_AlphaCurve = new AnimationCurve(new Keyframe(1.0f, 1.0f), new Keyframe(1.0f, 1.0f));
}

public class HUDManager : MonoBehaviour
{
	public GameObject m_HUDTextNamePrefabs;
	public GameObject m_HUDTextDamagePrefabs;
	public GameObject m_HpGagePrefabs;
	public GameObject m_HUDTextGoldPrefabs;

	private Camera m_GameCamera;
	private Camera m_UICamera;

	public FontData[] m_Fonts;

	/// <summary>
	/// m_listText holds the HUDs updated each frame, and m_listUnusedText holds deactivated ones
	/// waiting to be reused by type. m_listUnitGage only grows, because gauges are added when
	/// instantiated and stay listed while pooled.
	/// </summary>
	private List<HUD> m_listText = new List<HUD>();
	private List<HUD> m_listUnusedText = new List<HUD>();
	private List<HUDViewUnitGage> m_listUnitGage = new List<HUDViewUnitGage>();
	
	public void Init(Camera gameCamera, Camera uiCamera)
	{
		m_GameCamera = gameCamera;
		m_UICamera = uiCamera;

		// Entries without a bitmap font get the shared true-type font, which replaces any font set
		// in the inspector.
		for (int i = 0; i < m_Fonts.Length; ++i)
		{
			if (m_Fonts[i].m_BitmapFont == null)
			{
				m_Fonts[i].m_TrueFont = NonStopDataManager.GetFont();
			}
		}
	}

	private HUD CreateText(Unit unit, HUD_TYPE eHudType)
	{
		// A pooled instance's wait time is computed before it rejoins m_listText, and a new one's
		// before it is added, so no text delays itself.
		int nUnusedTextCount = m_listUnusedText.Count;
		for (int i = 0; i < nUnusedTextCount; ++i)
		{
			HUD text = m_listUnusedText[i];
			if (text.GetHUDType() == eHudType)
			{
				text.SetActive(true);
				text.SetWaitTime(CalWaitTime(unit));
				m_listUnusedText.Remove(text);
				m_listText.Add(text);
				
				return text;
			}
		}

		HUD newText = null;
		if (eHudType == HUD_TYPE.HUD_NAME)
		{
			Transform newTrans = (Transform)Instantiate(m_HUDTextNamePrefabs.transform);
			// Assigning parent keeps the world transform, so local position and scale are reset to
			// put the instance at this object's origin at unit scale.
			newTrans.parent = transform;
			newTrans.localPosition = Vector3.zero;
			newTrans.localScale = Vector3.one;
			
			newText = newTrans.GetComponent<HUDTextViewUnitName>();
		}
		else if (eHudType == HUD_TYPE.HUD_DAMAGE)
		{
			Transform newTrans = (Transform)Instantiate(m_HUDTextDamagePrefabs.transform);
			newTrans.parent = transform;
			newTrans.localPosition = Vector3.zero;
			newTrans.localScale = Vector3.one;
			
			newText = newTrans.GetComponent<HUDTextDamage>();
		}
		else if (eHudType == HUD_TYPE.HUD_GAGE)
		{
			Transform newTrans = (Transform)Instantiate(m_HpGagePrefabs.transform);
			newTrans.parent = transform;
			newTrans.localPosition = Vector3.zero;
			newTrans.localScale = Vector3.one;
			
			newText = newTrans.GetComponent<HUDViewUnitGage>();
			m_listUnitGage.Add((HUDViewUnitGage)newText);
		}
		else if (eHudType == HUD_TYPE.HUD_GOLD)
		{
			Transform newTrans = (Transform)Instantiate(m_HUDTextGoldPrefabs.transform);
			newTrans.parent = transform;
			newTrans.localPosition = Vector3.zero;
			newTrans.localScale = Vector3.one;
			
			newText = newTrans.GetComponent<HUDTextGold>();
		}

		newText.Init(m_GameCamera, m_UICamera);
		newText.SetWaitTime(CalWaitTime(unit));
		m_listText.Add(newText);
		
		return newText;
	}

	public void AddText(Unit unit, string strKey, string strText, Vector3 vTargetPos, HUD_TYPE hudType)
	{
		// hudType must be HUD_DAMAGE or HUD_GOLD, since the result is cast to HUDTextDamage, and
		// strKey must match a FontData key, since its default color is read.
		HUDTextDamage text = (HUDTextDamage)CreateText(unit, hudType);
		FontData fontData = GetFontData(strKey);
		text.SetInfo(unit, strText, fontData, vTargetPos, fontData.m_DefaultColor, false);
	}

	public void AddText(Unit unit, string strKey, string strText, Vector3 vTargetPos, HUD_TYPE hudType, Color color)
	{
		HUDTextDamage text = (HUDTextDamage)CreateText(unit, hudType);
		text.SetInfo(unit, strText, GetFontData(strKey), vTargetPos, color, false);
	}

	public void AddViewName(Unit unit, string strKey, Color colorName)
	{
		AddViewName(unit, unit.GetUnitInfo().GetUnitViewName(), strKey, colorName);
	}

	public void AddViewName(Unit unit, string strViewName, string strKey, Color colorName)
	{
		HUDTextViewUnitName text = (HUDTextViewUnitName)CreateText(unit, HUD_TYPE.HUD_NAME);
		// Units of type UT_PK are always shown in red, whatever colorName is.
		if (unit.GetUnitType() == UNIT_TYPE.UT_PK)
		{
			colorName = Color.red;
		}

		text.SetInfo(unit, strViewName, GetFontData(strKey), Vector3.zero, colorName, true);
	}

	public void AddUnitGage(Unit unit)
	{
		HUD textGage = CreateText(unit, HUD_TYPE.HUD_GAGE);
		textGage.SetInfo(unit, Vector3.zero, true);
	}

	void Update()
	{
		UpdateText();
	}

	void UpdateText()
	{
		// Iterating backwards means removing the current entry does not shift entries still to be
		// visited.
		for (int i = m_listText.Count - 1; i >= 0; i--)
		{
			HUD text = m_listText[i];
			text.OnUpdate();

			if (text.IsActive() == false)
			{
				text.SetActive(false);
				m_listText.Remove(text);
				m_listUnusedText.Add(text);
			}
		}
	}

	/// <summary>
	/// Returns the first entry whose m_Key equals strKey, or null when no entry matches.
	/// </summary>
	FontData GetFontData(string strKey)
	{
		for (int i = 0; i < m_Fonts.Length; ++i)
		{
			if (m_Fonts[i].m_Key == strKey)
			{
				return m_Fonts[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Staggers text for one unit. It looks at that unit's damage and gold texts whose elapsed time
	/// is at most 0.1 s, which includes any still waiting. It returns the largest wait time among
	/// them plus 0.1, or 0 when none qualify. Example: recent texts waiting 0 and 0.1 give 0.2, so
	/// a third hit shows 0.1 s after the second.
	/// </summary>
	float CalWaitTime(Unit unit)
	{
		float fWaitTime = 0.0f;
		float fMaxWatiTime = -1.0f;

		int nCount = m_listText.Count;
		for (int i = 0; i < nCount; ++i)
		{
			if (m_listText[i].GetUnit() == unit)
			{
				// 데미지와 골드만 데루이에 대한 딜레이를 줌.
				if (m_listText[i].GetHUDType() == HUD_TYPE.HUD_DAMAGE ||
				    m_listText[i].GetHUDType() == HUD_TYPE.HUD_GOLD)
				{
					HUDTextDamage text = (HUDTextDamage)m_listText[i];
					if (text.GetElapsedTime() <= 0.1f)
					{
						if (text.GetWaitTime() > fMaxWatiTime)
						{
							fMaxWatiTime = m_listText[i].GetWaitTime();
							fWaitTime = fMaxWatiTime + 0.1f;
						}
					}
				}
			}
		}

		return fWaitTime;
	}

	public void OnLanguageChangeMode()
	{
		// Only live HUDs are relocalized here; pooled text gets relocalized by HUDText.SetInfo
		// when it is reused.
		for(int i = m_listText.Count-1; i >= 0; --i)
		{
			HUD text = m_listText[i];
			text.OnLanguageChangeMode();
		}
	}

	public void SetHpGage(Unit unit, float fHpRate)
	{
		// Updates the first gauge registered for the unit and does nothing when the unit has none.
		int nCount = m_listUnitGage.Count;
		for (int i = 0; i < nCount; ++i)
		{
			if (m_listUnitGage[i].GetUnit() == unit)
			{
				m_listUnitGage[i].SetHpGage(fHpRate);
				break;
			}
		}
	}
}
