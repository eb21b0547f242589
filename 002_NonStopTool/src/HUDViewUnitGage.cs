/*
 * An HP gauge HUD that follows its unit; SetHpGage writes the given rate to the progress bar.
 */
using UnityEngine;

public class HUDViewUnitGage : HUD
{
	public UIProgressBar m_HpProgress;

	public HUDViewUnitGage()
	{
		m_bFollow = true;
	}
	
	public override HUD_TYPE GetHUDType()
	{
		return HUD_TYPE.HUD_GAGE;
	}

	public void SetHpGage(float fHpRate)
	{
		m_HpProgress.value = fHpRate;
	}
}
