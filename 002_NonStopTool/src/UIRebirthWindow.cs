/*
 * Runs the rebirth menu, which shows the survival clear day, the base reward, the bonus percent
 * and the total reward. Rebirth is enabled only once the clear day reaches the
 * SurvivalModeRebirthDay key value. SetSurvivalLiveDay drives all of this and raises the alarm
 * until the player has checked rebirth. Open clears the alarm and marks rebirth as checked once it
 * is enabled. A click raises the rebirth event only while enabled.
 */
using nonstopCommon;
using static nonstopCommon.CommDefine;
using UnityEngine;

public class UIRebirthWindow : UIMenuInGameWindow
{
	public UISprite m_spriteBtn;

	public UIWidget m_widgetBtn;

	public UILabel m_labelClearDay;

	public UILabel m_labelClearDayDescription;

	public UILabel m_labelBaseReward;

	public UILabel m_labelBonusReward;

	public UILabel m_labelRewardCount;

	public UIClickSound m_ClickSound;

	private int m_nClearDay;

	private bool m_bEnable;

	private NonStopEventListener OnRebirthEvent;

	public override MENU_INGAME_TYPE GetMenuType()
	{
		return MENU_INGAME_TYPE.MIT_Rebirth;
	}

	protected override void Awake()
	{
		base.Awake();
		// Rebirth stays disabled until SetSurvivalLiveDay has evaluated a clear day.
		m_bEnable = false;
	}

	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_Name");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_Button");
		m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_Reward");
		m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_BaseRewardName");
		m_labelLocalize[4].text = NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_BonusRewardName");
		m_labelLocalize[5].text = NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_ClearCount");
	}

	protected override void OnLanguageChangeWindow()
	{
		SetClearDesription();
	}

	public void Init(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo, NonStopEventListener rebirthEvent, NonStopEventListenerMenuInGameTypeBoolParam alramEvent, NonStopEventListener closeEvent)
	{
		base.Init(gameInfo, unitInfo, alramEvent, closeEvent);
		OnRebirthEvent = rebirthEvent;
	}

	public override void Open(bool bOpened)
	{
		base.Open(bOpened);
		// The checked flag lives on the PlayerGameInfo singleton, not on the instance passed to
		// Init. Because it is set once, the alarm is cleared only on the first open after rebirth
		// is enabled.
		if (m_bEnable && !UnitySingleton<PlayerGameInfo>.Instance.m_bCheckedRebirth)
		{
			if (OnAlramEvent != null)
			{
				OnAlramEvent(MENU_INGAME_TYPE.MIT_Rebirth, false);
			}
			UnitySingleton<PlayerGameInfo>.Instance.m_bCheckedRebirth = true;
		}
	}

	public void SetSurvivalLiveDay(int nClearDay)
	{
		m_nClearDay = nClearDay;
		// For example, with a key value of 10, day 9 stays disabled and day 10 enables rebirth.
		m_bEnable = (nClearDay >= NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeRebirthDay").m_dValue);
		m_widgetBtn.alpha = ((!m_bEnable) ? 0.5f : 1f);
		// The counter shows nClearDay - 1 while the description shows nClearDay, so a clear day of
		// 10 displays 9 here and 10 below.
		RUITools.SetLabelText(m_labelClearDay, nClearDay - 1);
		SetClearDesription();
		// The base reward is always computed but displayed as "0" while rebirth is disabled.
		double num = GlobalFuntion.GetRebirthRewardCount(m_nClearDay);
		RUITools.SetLabelText(m_labelBaseReward, (!m_bEnable) ? "0" : UIFuntion.GetMeasureString(num));
		if (m_getPlayerUnitInfo != null)
		{
			UIFuntion.stUIAbilityString abilityStringAndValueString = UIFuntion.GetAbilityStringAndValueString(AbilityType.AT_TOKEN_GAIN_UP, m_getPlayerUnitInfo.GetAbilityTokenGainUpValue(), true);
			GlobalFuntion.strLocal.Clear();
			GlobalFuntion.strLocal.Append("+");
			GlobalFuntion.strLocal.Append(abilityStringAndValueString.m_strValue);
			GlobalFuntion.strLocal.Append(abilityStringAndValueString.m_strMark);
			RUITools.SetLabelText(m_labelBonusReward, GlobalFuntion.strLocal);
		}
		else
		{
			RUITools.SetLabelText(m_labelBonusReward, "+0%");
		}
		if (m_getPlayerUnitInfo != null)
		{
			// Total = base × (1 + bonus), then truncated. For example, a base of 200 with a bonus
			// of 0.25 gives 250. Without unit info the total is just the truncated base.
			num *= 1f + m_getPlayerUnitInfo.GetAbilityTokenGainUpValue();
		}
		num = System.Math.Truncate(num);
		RUITools.SetSprite(m_spriteBtn, (!m_bEnable) ? "Btn_Disable" : "Btn_Blue", false);
		RUITools.SetLabelText(m_labelRewardCount, (!m_bEnable) ? "0" : UIFuntion.GetMeasureString(num));
		// Until rebirth has been checked, the alarm simply follows the enabled state. After that,
		// this method raises no alarm.
		if (!UnitySingleton<PlayerGameInfo>.Instance.m_bCheckedRebirth && OnAlramEvent != null)
		{
			OnAlramEvent(MENU_INGAME_TYPE.MIT_Rebirth, m_bEnable);
		}
		// The click sound is optional and follows the enabled state when present.
		if (m_ClickSound != null)
		{
			m_ClickSound.SetEnable(m_bEnable);
		}
	}

	private void SetClearDesription()
	{
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_ClearCount_Description"), m_nClearDay);
		RUITools.SetLabelText(m_labelClearDayDescription, GlobalFuntion.strLocal);
	}

	public void OnClickRebirthEvent()
	{
		// Clicks are ignored while the clear day is below the required value.
		if (m_bEnable && OnRebirthEvent != null)
		{
			OnRebirthEvent();
		}
	}
}
