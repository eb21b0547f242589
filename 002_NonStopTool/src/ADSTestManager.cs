/*
 * Drives an ad-reward test panel: each frame Update shows the panel only while an ad can be shown
 * and passes it the next reward time. OpenADSReward plays an ad for the shop's reward item, and
 * AdsFinish then records the reward time.
 */
using UnityEngine;
using System;
using nonstopCommon.Data;

public class ADSTestManager : MonoBehaviour
{
    public UIMenuADS m_UIADS;
    private DateTime m_NextADSRewardTime = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    void Start()
    {
    }

    protected void Update()
    {
        UpdateADSReward();
    }

    public void OpenADSReward()
    {
        // Does nothing while the panel still reports a waiting period.
        if (m_UIADS.IsADSWaitTime() == true)
            return;

        UnitySingleton<AdsManager>.Instance.ShowAds(UnitySingleton<ShopManager>.Instance.GetADSRewardItem(), new NonStopEventListenerShopItemDataIntParam(AdsFinish));
    }

    public void UpdateADSReward()
    {
        m_UIADS.SetActive(UnitySingleton<AdsManager>.Instance.IsShowableAds());
        m_UIADS.UpdateRewardRemainTime(UnitySingleton<PlayerGameInfo>.Instance.GetADSNexADSRewardTime());
    }

    void AdsFinish(rtDataShop rewardItem, int nCount)
    {
        // Only the reward time is recorded; the item and count passed in are not used.
        UnitySingleton<PlayerGameInfo>.Instance.SetADSRewardTime();
    }
}
