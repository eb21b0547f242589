/// <summary>
/// Builds stAlramData values for the alarm popups. A private base sets every field to a default: no
/// UI, the base open animation, empty strings, zero values, a 2-second close time and no events.
/// Each public factory then overrides only the fields its popup reads. The struct local is declared
/// without new, so every field must be assigned before it is returned, and any new field needs a
/// line in CreateAlramData.
/// </summary>
public static class AlramData
{
	static stAlramData CreateAlramData()
	{
		stAlramData alramData;
		alramData.m_eUIID = UI_ID.UI_NONE;
		alramData.m_eOpenType = AlramOpenAniType.AOAT_Base;
		alramData.m_rtData = null;
		alramData.m_strIconName = string.Empty;
		alramData.m_strMessage = string.Empty;
		alramData.m_strEffectName = string.Empty;
		alramData.m_strSoundName = string.Empty;
		alramData.m_nValue = 0;
		alramData.m_fValue = 0.0f;
		alramData.m_fCloseTime = 2.0f;
		alramData.OnOpenEvent = null;
		alramData.OnCloseEvent = null;

		return alramData;
	}

	public static stAlramData CreateAlramLevelUpData(int nLevel, int nRewardCount, NonStopEventListenerUIAlramParam closeEvent)
    {
		stAlramData alramData = CreateAlramData();
		alramData.m_eUIID = UI_ID.UI_LEVEL_UP;
		alramData.m_nValue = nLevel;
		alramData.m_fValue = nRewardCount;
		alramData.OnCloseEvent = closeEvent;
		
		return alramData;
	}
	
	public static stAlramData CreateAlramLineMessageData(string strMessage)
	{
		stAlramData alramData = CreateAlramData();
		alramData.m_eUIID = UI_ID.UI_ALRAM_LINE_MESSAGE;
		alramData.m_strMessage = strMessage;
		
		return alramData;
	}
}
