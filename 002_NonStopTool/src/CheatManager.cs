/*
 * Accumulates cheat unlock flags in one integer bit mask. A typed key is looked up in the data
 * table; unknown keys show a warning box, and known keys set the flag given by their table value.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class CheatManager : UnitySingleton<CheatManager> 
{
	int m_nOpenCheatType = 0;
	string m_strAdministatorEmail = string.Empty;

	public void CheatKey(string strKey)
	{
		rtDataKeyValue keyValue = NonStopDataManager.GetMethod().GetKeyValue(strKey);
		if(keyValue == null)
		{
			UIMessageBoxOK messageBox = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSE) as UIMessageBoxOK;	
			messageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Warning"),
				"잘못 입력하셨습니다.",
				NonStopDataManager.ToLocalize("$strKey_UI_OK"),
				null,
				null);
			return;
		}
		// Flags only accumulate here; nothing in this class clears them.
		BitwiseOperation.SetBitSet(ref m_nOpenCheatType, (int)keyValue.m_dValue);
	}

	public bool IsOpenCheat(CHEAT_TYPE type)
	{
		return BitwiseOperation.CheckBitSet(m_nOpenCheatType, (byte)type);
	}
}
