/*
 * A base label HUD. SetInfo copies a FontData's look onto the UILabel and keeps the untranslated
 * text and the base font size, then passes the unit, start position and follow flag to the HUD
 * base. On a language change the label is translated again from the kept text.
 */
using UnityEngine;
using nonstopCommon;

public class HUDText : HUD
{
	protected FontData m_FontData;
	public UILabel m_UILabel;

	/// <summary>
	/// The original text is kept as the localization key for OnLanguageChangeMode, and
	/// m_fOrgFontSize is the size that derived classes scale.
	/// </summary>
	protected string m_strOrgText;
	protected float m_fOrgFontSize = 1.0f;
	
	public override HUD_TYPE GetHUDType()
	{
		return HUD_TYPE.HUD_TEXT;
	}

	public virtual void SetInfo(Unit unit, string strText, FontData fontData, Vector3 vStartPos, Color color, bool bFollow)
	{
		m_FontData = fontData;
		
		m_strOrgText = strText;
		
		// strLocal is a shared builder, so it is cleared before the label name is built from the
		// font key.
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat("Label - {0}", fontData.m_Key);
		
		m_UILabel.cachedTransform.localPosition = Vector3.zero;
		m_UILabel.text = NonStopDataManager.ToLocalize(m_strOrgText);
		m_UILabel.name = GlobalFuntion.strLocal.ToString();
		// A bitmap font takes precedence; otherwise the true-type font from FontData is used.
		m_UILabel.ambigiousFont = (m_FontData.m_BitmapFont != null) ? (UnityEngine.Object)m_FontData.m_BitmapFont : m_FontData.m_TrueFont;
		m_UILabel.color = color;
		m_UILabel.fontSize = m_FontData.m_FontSize;
		m_UILabel.spacingX = (int)m_FontData.m_Spacing.x;
		m_UILabel.spacingY = (int)m_FontData.m_Spacing.y;
		m_UILabel.fontStyle = m_FontData.m_FontStyle;
		
		m_UILabel.applyGradient = m_FontData.m_ApplyGradient;
		m_UILabel.gradientTop = m_FontData.m_GradientTop;
		m_UILabel.gradientBottom = m_FontData.m_GradientBottom;
		
		m_UILabel.effectStyle = m_FontData.m_EffectStyle;
		m_UILabel.effectDistance = m_FontData.m_EffectDistance;
		m_UILabel.effectColor = m_FontData.m_EffectColor;

		m_UILabel.overflowMethod = m_FontData.m_OverFlowMethod;
		m_UILabel.depth = NGUITools.CalculateNextDepth(gameObject);
		
		m_fOrgFontSize = m_FontData.m_FontSize;

		SetInfo(unit, vStartPos, bFollow);
	}

	public override void OnLanguageChangeMode()
	{
		m_UILabel.text = NonStopDataManager.ToLocalize(m_strOrgText);
	}
}
