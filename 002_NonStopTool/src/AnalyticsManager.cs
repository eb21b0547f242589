/*
 * Sends Unity Analytics events for purchases, best survival records and gem spending, and keeps a
 * running play-time total. The platform name and device id are read on the first log call and
 * reused afterwards. The purchase and survival logs build a user label in the shared
 * GlobalFuntion.strLocal builder, clearing it first. Play time is tracked by calling
 * StartPlayTime, then UpdatePlayTime as often as needed, then EndPlayTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using static nonstopCommon.CommDefine;

public class AnalyticsManager : UnitySingleton<AnalyticsManager>
{
    public enum GEM_USE_TYPE
    {
        GUT_BuyHollyBullet,
        GUT_BuyPotion,
        GUT_Shop,
        GUT_EquipUpgrade,
        GUT_EquipOptionChange,
        GUT_RefreshArtifact,
        GUT_Revival,
        GUT_TimeslipFuture,
        GUT_TimeslipBack,
    }

    private string      m_strPlatform;
    private string      m_strDeviceUniqueIdentifier;

    /// <summary>
    /// Running total built by UpdatePlayTime. Nothing in this class resets it.
    /// </summary>
    public TimeSpan     m_PlayTime = default(TimeSpan);
    private DateTime    m_CheckPlayTime;
    private bool        m_bInit = false;
    private bool        m_bStartCheckPlayTime = false;

    public AnalyticsManager()
    {
    
    }

    private void InitLogData()
    {
        if (m_bInit == true)
        { 
            return;
        }

        m_strPlatform = Application.platform.ToString();
        m_strDeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        m_bInit = true;
    }

    public void StartPlayTime()
    {
        // A second start before EndPlayTime is ignored, so the existing start point is kept.
        if(m_bStartCheckPlayTime)
        {
            return;
        }

        m_CheckPlayTime = DateTime.Now;
        m_bStartCheckPlayTime = true;
    }

    public void EndPlayTime()
    {
        // Only stops tracking. Time since the last UpdatePlayTime is not added, so call
        // UpdatePlayTime first to keep it.
        m_bStartCheckPlayTime = false;
    }

    /// <summary>
    /// Adds the time since start or the previous call, then moves the start point, so repeated
    /// calls do not count overlapping time. Example: calls at 10 s and 20 s add 20 s.
    /// </summary>
    public void UpdatePlayTime()
    {
        if(m_bStartCheckPlayTime == false)
        {
            return;
        }

        DateTime now = DateTime.Now;
        TimeSpan fCheckTime = now - m_CheckPlayTime;
        m_PlayTime += fCheckTime;
        m_CheckPlayTime = now;
    }

    public void Transaction(string strProductID, decimal price, string strCurrency, string strReceipt, string strSignature)
    {
        // Forwards to Unity Analytics' built-in transaction event, without the user label used by
        // the custom events.
        Analytics.Transaction(strProductID, price, strCurrency, strReceipt, strSignature);
    }

    public void InAppPurchaserLog(string strProductID, decimal price, string strCurrency)
    {
        InitLogData();
        GlobalFuntion.strLocal.Clear();
        if (UnitySingleton<SocialManager>.Instance.IsSocialAuthenticated())
        {
            // An authenticated user is labelled as Google_<id>[<user name>](<device id>); anyone
            // else is labelled with the device id alone.
            GlobalFuntion.strLocal.AppendFormat("Google_{0}[{1}]({2})", UnitySingleton<SocialManager>.Instance.GetMyProfile().id, UnitySingleton<SocialManager>.Instance.GetMyProfile().userName, m_strDeviceUniqueIdentifier);
        }
        else
        {
            GlobalFuntion.strLocal.Append(m_strDeviceUniqueIdentifier);
        }

        string strEvent = "InAppPurchaser";
        Dictionary<string, object> tempDic = new Dictionary<string, object>();
        tempDic.Add("User", GlobalFuntion.strLocal.ToString());
        tempDic.Add("UniqueID", UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID());
        tempDic.Add("Platform", m_strPlatform);
        // The product id and price share one text field, in the form "Product ID : <id>, Price :
        // <price>".
        tempDic.Add("Info", "Product ID : " + strProductID + ", Price : " + price);
        tempDic.Add("Currency", strCurrency);

        Analytics.CustomEvent(strEvent, tempDic);
    }

    public void BestSurvivalDayLog(GameData getGameData)
    {
        InitLogData();
        GlobalFuntion.strLocal.Clear();
        if (UnitySingleton<SocialManager>.Instance.IsSocialAuthenticated())
        {
            GlobalFuntion.strLocal.AppendFormat("Google_{0}[{1}]({2})", UnitySingleton<SocialManager>.Instance.GetMyProfile().id, UnitySingleton<SocialManager>.Instance.GetMyProfile().userName, m_strDeviceUniqueIdentifier);
        }
        else
        {
            GlobalFuntion.strLocal.Append(m_strDeviceUniqueIdentifier);
        }

        string strEvent = "BestSurvivalDay";
        Dictionary<string, object> tempDic = new Dictionary<string, object>();
        tempDic.Add("User", GlobalFuntion.strLocal.ToString());
        tempDic.Add("UniqueID", UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID());
        tempDic.Add("Platform", m_strPlatform);
        tempDic.Add("Best Sruvvival Day", getGameData.m_nSurvivalStageBestLiveDay);
        tempDic.Add("Rebirth Count", getGameData.m_nRebirthCount);
        // Play time is sent as fractional minutes, so 90 seconds is logged as 1.5.
        tempDic.Add("Full Play Time(Minute)", getGameData.m_GamePlayTime.TotalMinutes);

        Analytics.CustomEvent(strEvent, tempDic);
    }

    public void GemUseLog(GEM_USE_TYPE useType, int nCount, int nShopIndex = 0)
    {
        InitLogData();

        // The event name is the enum member's name, such as GUT_Shop. Only shop spending also
        // carries the shop index.
        if(useType == GEM_USE_TYPE.GUT_Shop)
        {
            string strEvent = useType.ToString();
            Dictionary<string, object> tempDic = new Dictionary<string, object>();
            tempDic.Add("Platform", m_strPlatform);
            tempDic.Add("UseCount", nCount);
            tempDic.Add("ShopIndex", nShopIndex);

            Analytics.CustomEvent(strEvent, tempDic);
        }
        else
        {
            string strEvent = useType.ToString();
            Dictionary<string, object> tempDic = new Dictionary<string, object>();
            tempDic.Add("Platform", m_strPlatform);
            tempDic.Add("UseCount", nCount);

            Analytics.CustomEvent(strEvent, tempDic);
        }
    }

    public void GemUseLog(GAMEITEM_TYPE eType, int nCount)
    {
        InitLogData();

        // Every item type other than GAT_POTION is logged as GUT_BuyHollyBullet.
        GEM_USE_TYPE useType = GEM_USE_TYPE.GUT_BuyHollyBullet;
        if (eType == GAMEITEM_TYPE.GAT_POTION)
        {
            useType = GEM_USE_TYPE.GUT_BuyPotion;
        }

        string strEvent = useType.ToString();
        Dictionary<string, object> tempDic = new Dictionary<string, object>();
        tempDic.Add("Platform", m_strPlatform);
        tempDic.Add("UseCount", nCount);

        Analytics.CustomEvent(strEvent, tempDic);
    }
}
