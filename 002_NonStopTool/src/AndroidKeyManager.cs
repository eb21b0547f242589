/*
 * Maps Android hardware keys to a result code and shows a yes/no quit prompt. The prompt's confirm
 * callback records the rest-bonus play time and then quits the application. The quit box is tagged
 * through SetAndroidKey, so repeated key handling does not open a second prompt over it.
 */
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;

public static class AndroidKeyManager
{
	static NonStopEventListenerUIMessageBoxParam OnAndroidKey;

	/// <summary>
	/// Checks run in a fixed order, so if Home and Back are both held, Home wins; on any other
	/// platform the result is always AKR_None.
	/// </summary>
	public static AndroidKeyReult CheckKey()
	{
		if(UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
			return AndroidKeyReult.AKR_None;
		if(UnityEngine.Input.GetKey(UnityEngine.KeyCode.Home))
			return AndroidKeyReult.AKR_Home;
		if(UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape))
			return AndroidKeyReult.AKR_Back;
		if(UnityEngine.Input.GetKey(UnityEngine.KeyCode.Menu))
			return AndroidKeyReult.AKR_Menu;

		return AndroidKeyReult.AKR_None;
	}

	public static void MessageApplicationQuit()
	{
		if(PopUpManager.Instance == null)
			return;

		UIMessageBox uiQuit	= PopUpManager.Instance.GetPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO) as UIMessageBox;
		if(uiQuit != null && uiQuit.IsOpened() == true)
		{
			if(uiQuit.GetAndroidKey() == true)
				return;
		}

		uiQuit	= PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO) as UIMessageBox;
		uiQuit.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Message_Application_Quit_Name"),
		               NonStopDataManager.ToLocalize("$strKey_UI_Message_Application_Quit_Question"),
		               string.Empty,
		               OnApplicationQuit,
		               null);
		
		uiQuit.SetAndroidKey(true);
	}

	static void OnApplicationQuit(UIMessageBox box)
	{
		PlayerGameInfo.Instance.SetRestBonusLastPlayTime();
		UnityEngine.Application.Quit();
	}
}
