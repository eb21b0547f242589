/*
 * Runs the skill window. Init stores the equip and unequip callbacks and passes the skill list its
 * own OnClickSkillEquip handler, plus the rune and goods callbacks. SetInfo stores game info, and
 * RefreshInfo rebuilds the list and fills each slot from the game info's slot array. A skill click
 * either unequips the slot holding it, requests the first empty slot or shows an error. Changes
 * are only requested through callbacks; the slots are redrawn on the next RefreshInfo.
 */
using UnityEngine;

public class UISkillInfo : MonoBehaviour
{
    #region INSPECTOR PROPERTIES

    /// <summary>
    /// Set by SetInfo; RefreshInfo dereferences it, so SetInfo must come first.
    /// </summary>
    PlayerGameInfo      m_getPlayerGameInfo     = null;
    
    
    public UISkillList  m_UISkillList;
    public UISkillEquipItem[]   m_UISkillEquipItem;
    public UILabel[]            m_labelLocalize;

    #endregion	

    #region PRIVATE PROPERTIES

    NonStopEventListenerIntIntParam OnSkillEquipEvent;
    NonStopEventListenerIntParam OnSkillUnEquipEvent;

    #endregion	

    #region UNITY CALLBACKS

    void Awake()
    {
        SetLocalize();
    }
    
    #endregion	

    #region PUBLIC METHODS

    public void Init(NonStopEventListenerIntIntParam skillEquipEvent
                        , NonStopEventListenerIntParam skillUnEquipEvent
                        , NonStopEventListenerIntIntParam changeRuneEvent
                        , NonStopEventListenerIntIntParam learnRuneEvent
						, NonStopEventListenerCheckGoods checkGoodsEvent)
    {
        OnSkillEquipEvent = skillEquipEvent;
        OnSkillUnEquipEvent = skillUnEquipEvent;

        m_UISkillList.Init(new NonStopEventListenerIntParam(OnClickSkillEquip), changeRuneEvent, learnRuneEvent, checkGoodsEvent);
    }

    protected void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Skill_Name");
    }

    public void OnLanguageChange()
    {
        SetLocalize();

        m_UISkillList.OnLanguageChange();
    }

    public void SetInfo(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo)
    {
        m_getPlayerGameInfo = gameInfo;
        RefreshInfo();
    }

    public void RefreshInfo()
    {
        m_UISkillList.SetItemData(m_getPlayerGameInfo);

        CSkillSlotInfo[] arraySkillSlotInfo = m_getPlayerGameInfo.GetSlotSkillInfo();

        // Slot array entry i drives m_UISkillEquipItem[i], so that array must be at least as long.
        // An index above zero that maps to a learned skill fills the slot; anything else empties
        // it.
        for (int i = 0; i < arraySkillSlotInfo.Length; i++)
        {
            if (arraySkillSlotInfo[i].m_nSkillIndex > 0)
            {
                PlayerSkillInfo skillInfo = m_getPlayerGameInfo.GetLearnSkillInfo(arraySkillSlotInfo[i].m_nSkillIndex);

                if (skillInfo != null)
                {
                    m_UISkillEquipItem[i].Equip(skillInfo);

                    m_UISkillList.SetSkillEquip(arraySkillSlotInfo[i].m_nSkillIndex);
                }
                else
                {
                    m_UISkillEquipItem[i].UnEquip();
                }
            }
            else
            {
                m_UISkillEquipItem[i].UnEquip();
            }
        }
    }

    public void InitWindow()
    {
        m_UISkillList.InitScrollView();
        m_UISkillList.InitRuneList();
    }

    void OnClickSkillEquip(int nSkillIndex)
    {
        // Matches on the parent skill index, so clicking the base skill of an equipped skill
        // unequips that slot.
        for (int i = 0; i < m_UISkillEquipItem.Length; i++)
        {
            if (m_UISkillEquipItem[i].GetSkillInfo() != null && m_UISkillEquipItem[i].GetSkillInfo().GetParentSkillIndex() == nSkillIndex)
            {
                OnClickSkillUnEquip(m_UISkillEquipItem[i]);
                return;
            }
        }

        // Picks the first empty slot in array order: with slots 0 and 1 filled, slot 2's
        // m_nSlotIndex is sent.
        for (int i = 0; i < m_UISkillEquipItem.Length; i++)
        {
            if (m_UISkillEquipItem[i].GetSkillInfo() == null)
            {
                if (OnSkillEquipEvent != null)
                    OnSkillEquipEvent(nSkillIndex, m_UISkillEquipItem[i].m_nSlotIndex);

                return;
            }
        }

        // Reached only when every slot is full.
        stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_Skill_Equip_NotEmpty_Error"), false, null);
        PopUpManager.Instance.OpenMessageBox(messageData);
    }

    public void OnClickSkillUnEquip(UISkillEquipItem uiEquipSkillItem)
    {
        // An empty slot click shows a message and fires no callback.
        if (uiEquipSkillItem.GetSkillInfo() == null)
        {
            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_Skill_EmptySlot_Click"), false, null);
            PopUpManager.Instance.OpenMessageBox(messageData);
            return;
        }

        if (OnSkillUnEquipEvent != null)
            OnSkillUnEquipEvent(uiEquipSkillItem.m_nSlotIndex);
    }

    #endregion	

    #region PRIVATE METHODS
    #endregion	
}
