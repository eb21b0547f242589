/*
 * Floating text animated by FontData curves. Each OnUpdate keeps it hidden while the HUD wait time
 * runs. After that it advances the elapsed time and drives offset, font size and alpha from the
 * curves. Once m_Duration is exceeded it marks itself inactive so HUDManager can pool it.
 */
using UnityEngine;
using nonstopCommon;

public class HUDTextDamage : HUDText
{
	protected float m_fElapsedTime;
	private Color m_Color;
	
	public override HUD_TYPE GetHUDType()
	{
		return HUD_TYPE.HUD_DAMAGE;
	}

	public override void SetInfo(Unit unit, string strText, FontData fontData, Vector3 vStartPos, Color color, bool bFollow)
	{
		// Resetting elapsed time lets a pooled instance replay its animation;
		// HUDManager.CalWaitTime reads this value to find recently started text.
		m_fElapsedTime = 0.0f;
		m_Color = color;
		
		base.SetInfo(unit, strText, fontData, vStartPos, color, bFollow);
	}
	
	public override void OnUpdate()
	{
		// Returning before elapsed time advances means a wait from CalWaitTime postpones the whole
		// animation.
		if (UpdateWaitTime() == false)
		{
			RUITools.SetActive(this, false);
			return;
		}
		else
		{
			RUITools.SetActive(this, true);
			UpdateFollowVisible();
		}
		
		m_fElapsedTime += Time.deltaTime;

		float fOffsetTime = m_FontData.m_OffsetCurve.Evaluate(m_fElapsedTime);
		float fOffsetX = fOffsetTime * m_FontData.m_OffsetCurveScale.x;
		float fOffsetY = fOffsetTime * m_FontData.m_OffsetCurveScale.y;
		
		float fScaleTime = m_FontData.m_ScaleCurve.Evaluate(m_fElapsedTime);
		float fScale = fScaleTime * m_FontData.m_ScaleCurveScale;
		
		float fAlpha = m_FontData.m_AlphaCurve.Evaluate(m_fElapsedTime);

		if (m_bFollow)
		{
			m_transform.localPosition = CalcFollowPosition(m_transform, GetFollowUnitPosition()) + new Vector3(fOffsetX, fOffsetY);
		}
		else
		{
			m_transform.localPosition = m_vStartPosition + new Vector3(fOffsetX, fOffsetY);
		}

		// Applies the color passed to SetInfo each frame before the curve alpha.
		m_UILabel.color = m_Color;
		m_UILabel.alpha = fAlpha;
		// Example: base size 16 with scale curve value 0.9 and m_ScaleCurveScale 1 gives 14.4,
		// which is truncated to 14.
		m_UILabel.fontSize = (int)(m_fOrgFontSize * fScale);
		
		if (m_fElapsedTime > m_FontData.m_Duration)
		{
			m_bActive = false;
		}
	}

	public float GetElapsedTime()
	{
		return m_fElapsedTime;
	}
}
