/*
 * Popup that shows the reward of a rewarded-ad shop entry and hands the play click back to its
 * opener. The caller passes the shop row to SetInfo and a callback to SetEvent. OnClickPlay only
 * runs that callback and does not close the popup itself.
 */
using nonstopCommon.Data;
using UnityEngine;

public class UIAdsDetailInfo : UIPopUp
{
    rtDataShop m_rewardItemData;
    public UISprite m_spriteRewardItem;
    public UILabel m_labelRewardItemDescription;
    public UILabel m_labelRewardCount;

    private NonStopEventListener OnPlayADSEvent;

    public override UI_ID GetPopUIID()
    {
        return UI_ID.UI_ADS_REWARD_ITEM_INFO;
    }

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Ads_Name");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Ads_Start");
    }

    public void SetEvent( NonStopEventListener playADSEvent)
    {
        OnPlayADSEvent = playADSEvent;
    }

    public void SetInfo(rtDataShop shopItemData)
    {
        // Keeps the row, then uses the row's own icon name. If that name is null or empty, it
        // falls back to the icon of the linked buy item.
        m_rewardItemData = shopItemData;

        // 아이템 심볼
        RUITools.SetSprite(m_spriteRewardItem, shopItemData.m_strIconName == null || shopItemData.m_strIconName == string.Empty ? shopItemData.linkBuyItem.GetData().m_strIconName : shopItemData.m_strIconName, false);

        // 개수
        GlobalFuntion.strLocal.Clear();
        // The shared builder is cleared before each use. The count label reads "+" followed by the
        // count as PositionalNumber renders it.
        GlobalFuntion.strLocal.Append("+");
        GlobalFuntion.strLocal.Append(TelrariaFuntion.PositionalNumber(shopItemData.m_BuyItemCount));
        RUITools.SetLabelText(m_labelRewardCount, GlobalFuntion.strLocal);

        GlobalFuntion.strLocal.Clear();
        // The description template receives the localized linked item name as argument 0 and the
        // raw count as argument 1.
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Ads_RewardDescription"), NonStopDataManager.ToLocalize(shopItemData.linkBuyItem.GetData().m_strName), shopItemData.m_BuyItemCount);
        RUITools.SetLabelText(m_labelRewardItemDescription, GlobalFuntion.strLocal.ToString());
    }

    public void OnClickPlay()
    {
        if (OnPlayADSEvent != null)
        {
            OnPlayADSEvent();
        }
    }
}
