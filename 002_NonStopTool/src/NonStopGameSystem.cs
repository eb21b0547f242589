/*
 * Keeps app-level game state across pauses: it saves and loads the player's GameData as a file
 * under persistentDataPath, keeps rest-bonus data in PlayerPrefs with a file fallback, and
 * schedules a local notification when the app goes to the background. Init must run first with the
 * game info that OnApplicationPause reads, and SetPlayerUnitInfo must be called before any
 * notification can be sent. Returning from a long enough pause sends the game back to the title
 * scene and sets the rest bonus flag.
 */
using System;
using UnityEngine;
using nonstopCommon.Data.Engine;
using nonstopCommon.Data;

public class NonStopGameSystem : UnitySingleton<NonStopGameSystem>
{
    private LocalNotificationSystem m_LocalNotificationSystem;

    private DateTime                m_SystemPauseTime;
    private PlayerGameInfo          m_getPlayerGameInfo	    = null;
    private PlayerUnitInfo          m_getPlayerUnitInfo	    = null;
    public  bool					m_bUseLocalNotification = true;

    private bool m_bPause = false;
    private bool m_bReady = false;

    public                          NonStopGameSystem()
    {
       
    }

    public void Init(PlayerGameInfo gameInfo)
    {      
        // Later calls are ignored, so the first game info passed in stays in use.
        if (m_bReady == true)
        {
            return;
        }

        m_getPlayerGameInfo = gameInfo;
        
        m_LocalNotificationSystem = new AOSLocalNotification();
       

        if( m_LocalNotificationSystem != null)
        {
            m_LocalNotificationSystem.InitLocalNotification();
            // Notifications still pending from a previous run are cancelled right after setup.
            m_LocalNotificationSystem.CancelLocalNotification();
        }

        m_bReady = true;
    }

    public void SetPlayerUnitInfo(PlayerUnitInfo unitInfo)
    {
        m_getPlayerUnitInfo = unitInfo;
    }

    public static void SavePlayerGameInfo(GameData saveData)
    {
        saveData.m_SaveTime = DateTime.Now;

        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.Append(Application.persistentDataPath);
        GlobalFuntion.strLocal.Append(GlobalFuntion.strGameDataName);

        SerializerLib.SaveToBinaryJson(GlobalFuntion.strLocal.ToString(), saveData, true);
    }

    public static GameData LoadPlayerGameInfo()
    {
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.Append(Application.persistentDataPath);
        GlobalFuntion.strLocal.Append(GlobalFuntion.strGameDataName);

        GameData locadGameData = new GameData();

        locadGameData.Init();

        // The main file is tried first, then the fallback name with the same loader; if both fail,
        // a newly initialized GameData is returned.
        if (SerializerLib.LoadToBinaryJson(GlobalFuntion.strLocal.ToString(), locadGameData, true) == false)
        {
            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.Append(Application.persistentDataPath);
            GlobalFuntion.strLocal.Append(GlobalFuntion.strGameDataJsonName);

            if (SerializerLib.LoadToBinaryJson(GlobalFuntion.strLocal.ToString(), locadGameData, true) == false)
            {
                locadGameData = null;
            }
        }

        if (locadGameData == null)
        {
            locadGameData = new GameData();
            locadGameData.Init();
        }
        else
        {
            // Rest bonus info is loaded only into data read from disk; a new default GameData
            // keeps its own.
            LoadRestBonusRewardInfo(locadGameData.m_RestBonusRewardInfo);
        }

        return locadGameData;
    }

    public static void SaveRestBonusRewardInfo(CRestBonusRewardInfo rewardInfo)
    {
        PlayerPrefs.SetString("BonusReward", rewardInfo.GetEncode());
    }

    public static void LoadRestBonusRewardInfo(CRestBonusRewardInfo rewardInfo)
    {
        string sData = PlayerPrefs.GetString("BonusReward");

        // PlayerPrefs.GetString returns an empty string for a missing key, so the file under
        // persistentDataPath is read only when no PlayerPrefs entry exists.
        if (sData != string.Empty)
        {
            rewardInfo.SetDecode(sData);
            return;
        }

        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.Append(Application.persistentDataPath);
        GlobalFuntion.strLocal.Append(GlobalFuntion.strRestBonusRewardName);

        SerializerLib.LoadToBinaryJson(GlobalFuntion.strLocal.ToString(), rewardInfo, true);
    }

    private void OnApplicationPause(bool pause)
    {
        // Pause handling is skipped on the title screen and until the training tutorial is
        // completed; m_getPlayerGameInfo must have been set by Init before this runs.
        if (m_getPlayerGameInfo.m_eGameLocation == GAME_LOCATION_TYPE.GLT_Title || 
            m_getPlayerGameInfo.GetTutorialCompleted(FirstTutorialPhase.FTP_Training) == false)
        {
            return;
        }
        
        if (pause == true) 
        {
            // Pausing while an in-app purchase or an ad is in use clears m_bPause, so the
            // following resume does not send the player back to the title.
            if (UnitySingleton<InAppPurchaserManager>.Instance.IsUseInAppPurchaser() || UnitySingleton<AdsManager>.Instance.IsShowADS())
            {
                m_bPause = false;
                return;
            }

            m_SystemPauseTime = DateTime.Now;
            m_getPlayerGameInfo.SetRestBonusLastPlayTime();
            
            UnitySingleton<AnalyticsManager>.Instance.UpdatePlayTime();
            m_getPlayerGameInfo.UpdatePlayTime(ref UnitySingleton<AnalyticsManager>.Instance.m_PlayTime);
            UnitySingleton<AnalyticsManager>.Instance.EndPlayTime();


            CancelLocalNotification();
            SendLocalNotification();
            m_bPause = true;
        }
        else 
        {
            UnitySingleton<AnalyticsManager>.Instance.StartPlayTime();

            CancelLocalNotification();

            // Example: with IngameRestBonusRewardMinTime at 600 seconds, a 15-minute pause gives
            // 900 seconds and reloads the title scene, while a 5-minute pause only sets the reset
            // flags the other way round.
            TimeSpan elapsedTick = DateTime.Now - m_SystemPauseTime;

            if(m_bPause == true && 
                elapsedTick.TotalSeconds >= NonStopDataManager.GetMethod().GetKeyValue("IngameRestBonusRewardMinTime").m_dValue)
            {
                m_bPause = false;
                UnitySingleton<AudioManager>.Instance.StopBGM(false, true);
                m_getPlayerGameInfo.SetResetBonusReward(true, false);
                // This is the project's SceneManager, which starts an asynchronous load.
                SceneManager.LoadScene("01_Title");
            }
            else
            {
                m_bPause = false;
                m_getPlayerGameInfo.SetResetBonusReward(false, true);
            }
        }
    }

    public LocalNotificationSystem	GetLocalNotification()
    {
        return m_LocalNotificationSystem;
    }
      

    // 로컬 알림.
    private void SendLocalNotification()
    {
        if (m_LocalNotificationSystem == null || m_getPlayerUnitInfo == null || m_bUseLocalNotification == false)
        {
            return;
        }

        int  nGoldReward = 0; 
        double dAdsPointReward = 0.0f;
        string strReward = string.Empty;

        // The max offline time is given in seconds; TimeSpan carries values past 59 into minutes
        // and hours, so 28800 becomes 8 hours.
        TimeSpan tsOffLineMaxTime = new TimeSpan(
            0,
            0,
            (int)NonStopDataManager.GetMethod().GetKeyValue("IngameRestBonusRewardMaxTime").m_dValue);

        RewardManager.CalRestBonusReward(
            tsOffLineMaxTime,
            m_getPlayerGameInfo.GetSurvivalModeLiveDay(),
            m_getPlayerUnitInfo,
            ref nGoldReward,
            ref dAdsPointReward,
            ref strReward);

        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat(
            NonStopDataManager.ToLocalize("$strKey_UI_Message_LocalNotification_Description"),
            nGoldReward,
            UIFuntion.GetMeasureString(dAdsPointReward));

        // The notification ID adds the language table code to 1000, and the max offline span is
        // passed along with the localized title and the formatted body.
        m_LocalNotificationSystem.SendLocalNotification(
            1000 + (int)LanguageCode.GetToTable(), 
            tsOffLineMaxTime, 
            NonStopDataManager.ToLocalize("$strKey_UI_Message_LocalNotification_Name"),
            GlobalFuntion.strLocal.ToString());
    }

    private void CancelLocalNotification()
    {
        if (m_LocalNotificationSystem != null)
        {
            m_LocalNotificationSystem.CancelLocalNotification();
        }
    }
}
