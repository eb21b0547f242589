using UnityEngine;

using Prefs = PlayerPrefsX; 

/// <summary>
/// 시스템 펑션들은 스테틱으로 처리.
/// </summary>

public static class SystemFuntion
{
	/// <summary>
	/// Passes the value straight to Screen.sleepTimeout, so Unity's SleepTimeout constants are
	/// accepted.
	/// </summary>
	public static void	SetSleepTimeOut(int nTimeOut)
	{
		Screen.sleepTimeout = nTimeOut;
	}
	
	//	Platform Dependent Method
	//	2015.02.13	SystemFuntion으로 옮김
	public static void	PlayVibrate(short sUsable)
	{
	}
	
	public static void	PlayVibrate(bool bUsable)
	{
	}
}
