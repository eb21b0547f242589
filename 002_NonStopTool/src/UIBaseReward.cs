/*
 * Congratulation popup that shows one reward item with its count and reports back when it is
 * closed. One of three SetInfo overloads fills the item slot and labels from a quest, an ItemInfo
 * or an item row, and SetEvent registers any of three kinds of OK callback. A reward effect is
 * spawned when the open animation finishes. Close runs the registered callbacks with the stored
 * reward, removes the effect and clears all state, so the popup has to be set up again before each
 * use.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;

public class UIBaseReward : UIPopUp
{
    public UILabel m_labelTitleName;
    public UILabel m_labelDescription;
    GameObject m_objRewardEffect;
    public UIItem m_UIItem;

    /// <summary>
    /// Only the quest and item-row overloads set this, and only the ItemInfo overload sets
    /// m_rewardItemInfo. The other one stays null, and that null is what the matching Close
    /// callback receives.
    /// </summary>
    rtDataItem m_rewardItem;
    ItemInfo m_rewardItemInfo;
    double m_dRewardCount;

    NonStopEventListener OnOKEvent;
    NonStopEventListeneItemDataDoubleParam OnOKItemDataEvent;
    NonStopEventListenerItemInfoDoubleParam OnOKItemInfoEvent;

    protected override void SetLocalize()
    {
        RUITools.SetLabelText(m_labelLocalize[0], NonStopDataManager.ToLocalize("$strKey_UI_OK"));
    }

    public override UI_ID GetPopUIID()
    {
        return UI_ID.UI_BASE_REWARD;
    }

    public void SetEvent( NonStopEventListener okEvent )
    {
        OnOKEvent = okEvent;
    }

    public void SetEvent(NonStopEventListeneItemDataDoubleParam okEvent)
    {
        OnOKItemDataEvent = okEvent;
    }

    public void SetEvent(NonStopEventListenerItemInfoDoubleParam okEvent)
    {
        OnOKItemInfoEvent = okEvent;
    }

    public void SetInfo( QuestInfo questInfo )
    {
        m_UIItem.SetData(questInfo.GetQuestRewardItem());
        // The second argument is true only for goods-type items.
        m_UIItem.SetItemCount(questInfo.GetQuestRewardCount(), (questInfo.GetQuestRewardItem().m_itemType == CommDefine.ITEM_TYPE.IT_GOODS));
        m_rewardItem = questInfo.GetQuestRewardItem();
        m_dRewardCount = questInfo.GetQuestRewardCount();

        // Only challenge and achievement quests get a description. For any other assignment type
        // the shared builder stays empty and the label is blanked.
        GlobalFuntion.strLocal.Clear();

        if (questInfo.GetAssignmentType() == ASSIGNMENT_TYPE.ASST_CHALLENGE)
        {
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Quest_Reward_Description"),
                    NonStopDataManager.ToLocalize("$strKey_UI_Challenge_Name"),
                    NonStopDataManager.ToLocalize(questInfo.GetQuestRewardItem().m_strName),
                    questInfo.GetQuestRewardCount()
                );
        }

        if (questInfo.GetAssignmentType() == ASSIGNMENT_TYPE.ASST_ACHIEVEMENT)
        {
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Quest_Reward_Description"),
                    NonStopDataManager.ToLocalize("$strKey_UI_Achievement_Name"),
                    NonStopDataManager.ToLocalize(questInfo.GetQuestRewardItem().m_strName),
                    questInfo.GetQuestRewardCount()
                );
        }

        RUITools.SetLabelText(m_labelDescription, GlobalFuntion.strLocal);
        RUITools.SetLabelText(m_labelTitleName, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"));
    }

    public void SetInfo(ItemInfo itemInfo, double dCount, string strTitleName, string strDescription)
    {
        m_UIItem.SetInfo(itemInfo);
        m_UIItem.SetItemCount(dCount, (itemInfo.GetItemType() == CommDefine.ITEM_TYPE.IT_GOODS));
        m_rewardItemInfo = itemInfo;
        m_dRewardCount = dCount;

        RUITools.SetLabelText(m_labelDescription, strDescription);
        RUITools.SetLabelText(m_labelTitleName, strTitleName);

    }

    public void SetInfo(rtDataItem rewardItem, double dCount, string strTitleName, string strDescription)
    {
        m_UIItem.SetData(rewardItem);
        m_UIItem.SetItemCount(dCount, rewardItem.m_itemType == CommDefine.ITEM_TYPE.IT_GOODS);
        m_rewardItem = rewardItem;
        m_dRewardCount = dCount;

        RUITools.SetLabelText(m_labelDescription, strDescription);
        RUITools.SetLabelText(m_labelTitleName, strTitleName);
    }

    protected override void OpenAnimationComplete()
    {
        // The effect is spawned only after the open animation. If Close runs first, this is still
        // null and the release in Close is skipped.
        m_objRewardEffect = EffectManager.AddEffectInPool("FX_UI_achievement", transform);
    }

    public override void Close()
    {
        base.Close();

        // Each registered callback runs, in this order, after the base close. The reward fields
        // are still set at this point and are reset only afterwards.
        if (OnOKEvent != null)
        {
            OnOKEvent();
        }

        if (OnOKItemDataEvent != null)
        {
            OnOKItemDataEvent(m_rewardItem, m_dRewardCount);
        }

        if (OnOKItemInfoEvent != null)
        {
            OnOKItemInfoEvent(m_rewardItemInfo, m_dRewardCount);
        }
        if (m_objRewardEffect != null)
        {
            EffectManager.DelEffectInPool(m_objRewardEffect, true);
        }
        m_objRewardEffect = null;


        // Callbacks are cleared so a reused popup does not fire a previous opener's handlers, and
        // SetEvent has to be called again for every opening.
        OnOKEvent = null;
        OnOKItemDataEvent = null;
        OnOKItemInfoEvent = null;
        m_rewardItem = null;
        m_rewardItemInfo = null;
        m_dRewardCount = 0;
    }
}
