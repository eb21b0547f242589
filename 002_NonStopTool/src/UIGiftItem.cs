/*
 * A list row showing one coupon reward. SetInfo stores the coupon and fills the title,
 * description, reward icon and count. A click on the reward button passes the stored coupon number
 * to the callback given to SetEvent.
 */
using UnityEngine;
using nonstopCommon.Data.Engine;

public class UIGiftItem : UIListItemBase
{
    private stCouponData m_CouponData;

    public UILabel        m_labelTitle;
    public UILabel        m_labelDescription;
    public UISprite       m_spriteRewardIcon;
    public UILabel        m_labelRewardCount;

    private NonStopEventListenerStringParam OnGiftRewardEvent;

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Reward");
    }

    public void SetEvent(NonStopEventListenerStringParam giftRewardEvent)
    {
        OnGiftRewardEvent = giftRewardEvent;
    }

    public void SetInfo(stCouponData couponData, nonstopCommon.Data.rtDataItem itemData)
    {
        m_CouponData = couponData;

        RUITools.SetLabelText(m_labelTitle, couponData.strTitleName);
        RUITools.SetLabelText(m_labelDescription, couponData.strDescription);
        // The atlas is picked from the item's type, and the sprite name comes from the item data,
        // not the coupon.
        RUITools.SetSprite(m_spriteRewardIcon, UIFuntion.GetSpriteAtlas(m_spriteRewardIcon.atlas, itemData.m_itemType), itemData.m_strIconName);
        RUITools.SetLabelText(m_labelRewardCount, UIFuntion.GetMeasureString(couponData.dItemCount));
    }

    public void OnClickReward()
    {
        // With no callback set, the click does nothing.
        if (OnGiftRewardEvent != null)
        {
            OnGiftRewardEvent.Invoke(m_CouponData.strCouponNumber);
        }
    }
}
