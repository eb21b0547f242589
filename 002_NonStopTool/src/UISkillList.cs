/*
 * Builds and manages the scrolling list of skill rows. SetItemData walks the PlayerSkill table,
 * reuses rows by position or creates new ones, and gives each row the player's learn record and
 * level. It passes its own handlers to every row, so opening one row's rune list closes the others
 * and scrolls to that row. Once all rune lists are closed, the scroll bounds are reset. Init must
 * come before SetItemData, because new rows copy the callbacks when they are created.
 */
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISkillList : UIListBase
{
    Transform m_Tran;
    
    // 선택 이벤트.
    NonStopEventListenerIntParam OnSelectEquipSkillEvent;
    NonStopEventListenerIntIntParam OnSelectRuneEvent;
    NonStopEventListenerCheckGoods OnCheckGoodsEvent;
    NonStopEventListenerIntIntParam OnLearnRuneEvent;

    private void Start()
    {
        // Cached in Start and used as the scroll target in OnClickRuneList.
        m_Tran = transform;
    }

    public void Init(NonStopEventListenerIntParam selectEquipSkillEvent,
        NonStopEventListenerIntIntParam selectRuneEvent, NonStopEventListenerIntIntParam learnRuneEvent,
        NonStopEventListenerCheckGoods checkGoodsEvent)
    {
        OnSelectEquipSkillEvent = selectEquipSkillEvent;
        OnSelectRuneEvent = selectRuneEvent;
        OnCheckGoodsEvent = checkGoodsEvent;
        OnLearnRuneEvent = learnRuneEvent;
    }

    public void SetItemData(PlayerGameInfo gameInfo)
    {
        float fItemWidth = 0f;
        float fItemHeight = 0f;
        int nCount = 0;

        Dictionary<int, rtData> skillDic = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.PlayerSkill);
        foreach (KeyValuePair<int, rtData> element in skillDic)
        {
            rtDataPlayerSkill data = (rtDataPlayerSkill)element.Value;

            UISkillItem item = null;
            // Rows are matched to table entries by position. A reused row is reactivated and
            // counted here, while CreateItem advances nCount and the size values through its ref
            // arguments.
            item = (UISkillItem)GetItem(nCount);
            if (item == null)
            {
                item = (UISkillItem)CreateItem(data.Index.ToString(), ref nCount, ref fItemWidth, ref fItemHeight);
                // Callbacks are bound only when a row is created; reused rows keep the ones from
                // their first Init.
                item.Init(OnSelectEquipSkillEvent, OnSelectRuneEvent, OnClickRuneList, OnLearnRuneEvent, OnCloseRuneList, OnCheckGoodsEvent);
            }
            else
            {
                RUITools.SetActive(item, true);
                nCount++;
            }

            PlayerSkillInfo learnInfo = gameInfo.GetLearnSkillInfo(data.Index);
            item.SetInfo(data, learnInfo, gameInfo.GetPlayerLevel());
        }
    }

    // 룬 리스트 열었을 경우에만 자동 스크롤.
    private void OnClickRuneList(UISkillItem uiSkillItem)
    {
        int nCount = m_listItem.Count;
        for (int i = 0; i < nCount; i++)
        {
            UISkillItem element = (UISkillItem)m_listItem[i];
            if (element != uiSkillItem)
            {
                element.OnCloseRune();
            }
            else
            {
                // The position is passed one-based, as i + 1, together with the total row count.
                TelrariaFuntion.AutoScroll(m_Tran, m_ScrollView.panel, m_nItemHeight, i + 1, nCount, 322f);
            }
        }
    }

    public void InitRuneList()
    {
        int nCount = m_listItem.Count;
        for (int i = 0; i < nCount; i++)
        {
            UISkillItem element = (UISkillItem)m_listItem[i];
            element.OnCloseRune();
        }
    }

    private void OnCloseRuneList()
    {
        bool bScrollReset = true;
        int nCount = m_listItem.Count;
        for (int i = 0; i < nCount; i++)
        {
            UISkillItem element = (UISkillItem)m_listItem[i];
            // The scroll view is reset only when no row still has its rune list open.
            if (element.IsCloseRune() == false)
                bScrollReset = false;
        }

        if (bScrollReset)
        {
            m_ScrollView.UpdateScrollbars();
            m_ScrollView.RestrictWithinBounds(false);
        }
    }

    /// <summary>
    /// Only turns equipped marks on; marks are cleared when SetInfo refreshes each row.
    /// </summary>
    public void SetSkillEquip(int nIndex)
    {
        int nCount = m_listItem.Count;
        for (int i = 0; i < nCount; i++)
        {
            UISkillItem element = (UISkillItem)m_listItem[i];
            if (element.GetSkillIndex() == nIndex)
                element.SetSkillEquiped(true);
        }
    }
}
