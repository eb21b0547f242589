/*
 * Menu button for an ad reward. SetInfo shows the icon of the shop item's linked purchase.
 * UpdateRewardRemainTime, given the next reward time, shows either a start prompt or a countdown,
 * and records which one for IsADSWaitTime.
 */
using UnityEngine;
using System;
using nonstopCommon.Data;

public class UIMenuADS : UIBaseMenu
{
    public UISprite     m_spriteIcon;
    public UILabel      m_labelRemainTime;
    
    private bool m_bADSWaitTime = false;

    public void SetInfo(rtDataShop shopItem)
    {
        if(shopItem == null) return;
        
        RUITools.SetSprite(m_spriteIcon, shopItem.linkBuyItem.GetData().m_strIconName);
    }

    public void UpdateRewardRemainTime(DateTime nextRewardTime)
    {
        string strRemain = string.Empty;
        // The subtraction uses local time, so nextRewardTime must also be local. A result of zero
        // or less means the reward is ready.
        TimeSpan remainTimeSpan = nextRewardTime - DateTime.Now;
        if (remainTimeSpan.TotalSeconds <= 0.0)
        {
            m_bADSWaitTime = false;
            strRemain = NonStopDataManager.ToLocalize("$strKey_UI_Ads_Start");
        }
        else
        {
            m_bADSWaitTime = true;
            strRemain = TelrariaFuntion.FormatRemainTime(remainTimeSpan, false, false, true, true, false, true, false, false, false, false, false, false);
        }

        RUITools.SetLabelText(m_labelRemainTime, strRemain);
    }

    public bool IsADSWaitTime()
    {
        return m_bADSWaitTime;
    }
}
