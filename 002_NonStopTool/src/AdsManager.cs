/*
 * Shows rewarded video ads from either Unity Ads or Vungle and routes each result to the callbacks
 * given to ShowAds. Init must run first: it hooks the Unity Ads result callback and initialises
 * both networks. Vungle's readiness event and a 60-second poll in Update keep the cached ready
 * flags current. ShowAds picks a network and marks an ad as showing; the matching result handler
 * then fires the finished, skipped or failed callback and clears that mark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using nonstopCommon.Data;

public class AdsManager : UnitySingleton<AdsManager>
{
    /// <summary>
    /// The callbacks and reward item belong to the most recent ShowAds call. A new call replaces
    /// them, so only one pending ad is tracked at a time.
    /// </summary>
    private NonStopEventListenerShopItemDataIntParam    OnFinishedEvent = null;
    private NonStopEventListener                        OnSkippedEvent = null;
    private NonStopEventListener                        OnFailedEvent = null;
    private string                                      m_strZoneID = "rewardedVideo";
    private rtDataShop                                  m_adsRewardItem = null;
    private bool                                        m_bVungleReady = false;
    private bool                                        m_bVungleInit = false;

    private ShowOptions                                 m_ShowOptions = new ShowOptions();
    private Dictionary<string, object>                  m_dicVungleOptions = new Dictionary<string, object>();

    public AdsManager()
    { }

    // UnityADS에서 Vungle을 옵션설정에서 추가해서 로딩하지만 이 방식에서는 Vungle에 대한 설정을 보낼 방법이 없음.
    // 유니티ADS가 함께 로드 해버리기 때문에 문제가. 따라서 Vungle를 직접 초기화 한다.
    public void Init()
    {
        m_ShowOptions.resultCallback = AdsResult;

        InitUnityADS();
        InitVungle();
    }

    private float m_fCheckReadyTime;

    void Update()
    {
        m_fCheckReadyTime += Time.unscaledDeltaTime;

        // Unscaled time keeps the poll at its pace even when the game's time scale is 0.
        if (m_fCheckReadyTime > 60f)
        {
            CheckAdsReady();
            CheckVungleReady();

            m_fCheckReadyTime = 0f;
        }
    }

    private bool m_bADSReady = true;
    private bool m_bShowADS = false;

    public bool ShowAds(rtDataShop rewardItem, NonStopEventListenerShopItemDataIntParam finishedEvent, NonStopEventListener skippedEvent = null, NonStopEventListener failedEvent = null)
    {
        OnFinishedEvent = finishedEvent;
        OnSkippedEvent = skippedEvent;
        OnFailedEvent = failedEvent;
        m_adsRewardItem = rewardItem;

        bool bByUnityADS = true;

        // Random.Range with ints excludes 100, so the values 0 to 50 (51 of the 100 possible) pick
        // Unity Ads when both networks are ready.
        if (m_bADSReady && IsAdsReady() && m_bVungleReady) // 둘 다 재생 가능하다면 50% 확률로 광고를 보여줌
        {
            bByUnityADS = Random.Range(0, 100) <= 50;
        }

        // Unity Ads readiness is checked live here because the cached flag can be up to a minute
        // old. If it is not ready, Vungle is the fallback.
        if (bByUnityADS && m_bADSReady && IsAdsReady())
        {
            Advertisement.Show(m_strZoneID, m_ShowOptions);
        }
        else
        {
            if (m_bVungleReady)
            {
                Vungle.playAdWithOptions(m_dicVungleOptions);
            }
            else
            {
                // Neither network can play, so no ad starts and the showing flag is left
                // unchanged.
                return false;
            }
        }

        m_bShowADS = true;

        return true;
    }

    public bool IsShowableAds()
    {
        // Reads the cached flags only, so the answer can lag until the next poll or a
        // ForceCheckAds call.
        return m_bADSReady || m_bVungleReady;
    }

    public void ForceCheckAds()
    {
        CheckAdsReady();
        CheckVungleReady();
    }

    public bool IsShowADS()
    {
        return m_bShowADS;
    }

    private void InitUnityADS()
    {
        if (Advertisement.isInitialized)
            return;

        string gameID = "YOUR_UNITY_ADS_GAME_ID";
        Advertisement.Initialize(gameID, false);
        // Initialisation completes asynchronously, so readiness is read once it finishes.
        StartCoroutine(ReadyAds());
    }

    private IEnumerator ReadyAds()
    {
        while (!Advertisement.isInitialized)
        {
            yield return null;
        }

        CheckAdsReady();
    }

    private void AdsResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (OnFinishedEvent != null)
                {
                    // Both networks report a finished ad this way: they pass the reward item
                    // stored by ShowAds and 0 as the second argument.
                    OnFinishedEvent(m_adsRewardItem, 0);
                }
                break;
            case ShowResult.Skipped:
                if (OnSkippedEvent != null)
                {
                    OnSkippedEvent();
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("Ads ERROR!!");
                if (OnFailedEvent != null)
                {
                    OnFailedEvent();
                }
                break;
        }
        CheckAdsReady();
        m_bShowADS = false;
    }

    private void CheckAdsReady()
    {
        m_bADSReady = IsAdsReady();
    }

    private bool IsAdsReady()
    {
        if (!Advertisement.isInitialized)
        {
            return false;
        }

        return Advertisement.IsReady(m_strZoneID);
    }
    
    private void InitVungle()
    {
        // This guard keeps the events from being subscribed twice. It also prevents a second
        // Dictionary.Add of the same key, which would throw.
        if (m_bVungleInit)
            return;

        m_bVungleInit = true;

        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty);
        Vungle.adPlayableEvent += CheckVungleReady; // 광고 가능 여부를 체크할 때 호출됨
        Vungle.onAdFinishedEvent += VungleResult;

        m_dicVungleOptions.Add("incentivized", true); // 영상 끝까지 보면 보상을 주는 광고
    }

    private void CheckVungleReady()
    {
        if (!m_bVungleInit)
            return;

        CheckVungleReady(Vungle.isAdvertAvailable());
    }

    private void CheckVungleReady(bool bReady)
    {
        m_bVungleReady = bReady;
    }

    private void VungleResult(AdFinishedEventArgs result)
    {
        if (result.IsCompletedView)
        {
            if (OnFinishedEvent != null)
            {
                OnFinishedEvent(m_adsRewardItem, 0);
            }
        }
        else
        {
            if (OnSkippedEvent != null)
            {
                OnSkippedEvent();
            }
        }

        CheckVungleReady(Vungle.isAdvertAvailable());
        m_bShowADS = false;
    }
}
