/*
 * Grid of every guardian in the Guardian data table, laid out in pages side by side. UpdateList
 * creates or reuses one row per table entry and gives each its guardian data, then attaches soul
 * stone info to the matching rows by guardian index. Selecting a row that is not already selected
 * forwards it to the selection callback set by Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIGuardianList : UIListBase
{
    private List<SoulStoneItemInfo> m_listSoulStoneInfo;

    //가디언 선택 이벤트
    private NonStopEventListenerUIGuardianListItemParam OnSelectGuardianInfoEvent;

    public void Init(NonStopEventListenerUIGuardianListItemParam selectEvent)
    {
        OnSelectGuardianInfoEvent = selectEvent;
    }

    public void SetItemData(List<SoulStoneItemInfo> listSoulStone, List<SoulStoneItemInfo> listSelectSoulStoneInfo)
    {
        m_listSoulStoneInfo = listSoulStone;

        UpdateList();
    }

    public void UpdateList()
    {
        float fPosGab_X = 0.0f, fPosGab_Y = 0.0f;

        int showIndex = 0;

        // Clears the remembered selection, so the next SelectItemByIndex is not skipped as a
        // repeat.
        m_nSelectItemIndex = -1;

        // Item Create
        Dictionary<int, rtData> mapRtData = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Guardian);
        // Rows follow the table's enumeration order; new rows are named with the guardian's index,
        // and existing rows are reused by position.
        Dictionary<int, rtData>.Enumerator enumerator = mapRtData.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, rtData> pair = enumerator.Current;

            rtDataGuardian guardianData = (rtDataGuardian)pair.Value;

            UIGuardianListItem item = null;

            item = (UIGuardianListItem)GetItem(showIndex);
            if (item == null)
            {
                item = (UIGuardianListItem)CreateItem(guardianData.Index.ToString(), ref showIndex, ref fPosGab_X, ref fPosGab_Y);
            }
            else
            {
                RUITools.SetActive(item, true);
                showIndex++;
            }

            item.SetData(guardianData);

            // For Debug: Item Name
            item.name = NonStopDataManager.ToLocalize(guardianData.m_strName);
        }

        //가디언 수량정보 처리 추가
        int cnt = m_listSoulStoneInfo.Count;
        // Only guardians with a soul stone entry receive SetInfo; the others keep the grayed icon
        // from SetData.
        for (int i = 0; i < cnt; i++)
        {
            UIGuardianListItem item = GetGuardianItem(m_listSoulStoneInfo[i].GetGuardianIndex());
            item.SetInfo(m_listSoulStoneInfo[i]);
        }
    }

    /// <summary>
    /// Lays out pages of horizontal by vertical cells side by side. E.g. 3x2 at width 100: when row
    /// 2 is filled the next item goes to x 300, y 0, starting the second page.
    /// </summary>
    protected override void CalNextItemPosition(ref float fPosGab_X, ref float fPosGab_Y, int nWidth, int nHeight, int nIndex)
    {
        // nIndex counts the items placed so far, so the item just placed is nIndex - 1.
        int nSide = ((nIndex - 1) / (m_nHorizontalCount * m_nVerticalCount)) + 1;

        fPosGab_X += nWidth;
        // A row wrap returns x to the current page's left edge, width × columns × (page − 1); with
        // 3 columns of 100 on page 2 that is 300.
        if (fPosGab_X >= nWidth * m_nHorizontalCount * nSide)
        {
            fPosGab_X = nWidth * m_nHorizontalCount * (nSide - 1);
            fPosGab_Y -= nHeight;

            // A page is full once y has dropped by rows × height; with 2 rows of height 50 that is
            // -100.
            if (fPosGab_Y <= -nHeight * m_nVerticalCount)
            {
                fPosGab_Y = 0.0f;
                fPosGab_X = nWidth * m_nHorizontalCount * nSide;
            }
        }
    }

    /// <summary>
    /// Linear search by guardian index; returns null when no row holds that index.
    /// </summary>
    private UIGuardianListItem GetGuardianItem(int nIndex)
    {
        int nCount = m_listItem.Count;
        for (int i = 0; i < nCount; i++)
        {
            UIGuardianListItem item = (UIGuardianListItem)m_listItem[i];
            if (item.GetIndex() == nIndex)
                return item;
        }

        return null;
    }

    public override UIListItemBase SelectItemByIndex(int nIndex)
    {
        // Selecting the index that is already selected returns null and raises no event.
        if (m_nSelectItemIndex == nIndex)
            return null;

        UIGuardianListItem item = (UIGuardianListItem)base.SelectItemByIndex(nIndex);

        if (OnSelectGuardianInfoEvent != null)
            OnSelectGuardianInfoEvent(item);
        
        return item; 
    }
}
