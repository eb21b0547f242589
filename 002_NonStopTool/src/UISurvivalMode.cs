/*
 * Survival-mode HUD that shows the survived day, a progress bar with a label for either the target
 * count or the remaining bonus time, and a boss auto-spawn toggle whose check image follows the
 * saved option. While a tutorial lead is active, it swallows the Android back key.
 */
using UnityEngine;

/**
* @class    UISurvivalMode
* @ingroup	KorGame
* @brief    UISurvivalMode(Stage) 조작을 위한 인터페이스
*/
public class UISurvivalMode : UIMode
{
	public UISurvivalDay m_UISurvivalDay;
	public UIProgressBar m_progressTargetCount;
	public UILabel m_labelTargetCount;

	public GameObject m_objCheckBossAutoSpawn;

	private UITutorialLead m_getUITutorialLead;

	protected override void SetLocalize()
	{
		// Assumes m_labelLocalize has at least one entry. It is filled from the base class Awake.
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Main_BossAutoSpawn");
	}

	protected override void OnLanguageChangeMode()
	{

	}

	public void SetSurvivalLiveDay(int nDay)
	{
		m_UISurvivalDay.SetInfo(nDay);

		// Refresh a check image.
		SetBossAutoSpawn( OptionManager.GetBossAutoSpawn () );
	}

	public void UpdateStageGamePoint(int nCount, int nMaxCount)
	{
		// Clamped so the bar and label never pass the target; for example, 12 of 10 shows 10/10
		// and a full bar.
		if(nCount > nMaxCount)
		{
			nCount = nMaxCount;
		}

		m_progressTargetCount.value = nCount / (float)nMaxCount;
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_SurvivalMode_TargetCount"), nCount, nMaxCount);
		RUITools.SetLabelText(m_labelTargetCount, GlobalFuntion.strLocal);
	}

	public void UpdateStageBonusTime(float fRemainTime, float fMaxTime)
	{
		m_progressTargetCount.value = fRemainTime / fMaxTime;

		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(NonStopDataManager.ToLocalize("$strKey_UI_RemainTime"));
		GlobalFuntion.strLocal.Append(" : ");
		// Shows the remaining time to one decimal; for example, 3.46 shows as 3.5.
		GlobalFuntion.strLocal.AppendFormat("{0:0.0}", fRemainTime);
		RUITools.SetLabelText(m_labelTargetCount, GlobalFuntion.strLocal);
	}
	
	public void ShowTargetCountInfo(bool bShow)
	{
		RUITools.SetActive(m_progressTargetCount, bShow);

		// Refresh a check image.
		SetBossAutoSpawn( OptionManager.GetBossAutoSpawn () );
	}

	public void SetUITutorialLead(UITutorialLead lead)
	{
		m_getUITutorialLead = lead;
	}

	protected override bool UpdateAndroidBackkeyMode()
	{
		if(m_getUITutorialLead != null && m_getUITutorialLead.IsActive() == true)
		{
			return true;
		}

		return false;
	}

	public void OnBossAutoSpawn()
	{
		// Flips the saved option, then reads it back to set the check image.
		OptionManager.SetBossAutoSpawn(!OptionManager.GetBossAutoSpawn());
		SetBossAutoSpawn(OptionManager.GetBossAutoSpawn());
	}

	private void SetBossAutoSpawn( bool bActive )
	{
		RUITools.SetActive(m_objCheckBossAutoSpawn, bActive);
	}
}
