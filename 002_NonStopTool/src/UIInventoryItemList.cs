/*
 * Builds and manages the scrolling grid of inventory cells for one equipment tab. SetItemData and
 * SetInventorySort store their input and call UpdateInventory, which clears new-item flags,
 * rebuilds the grid through UpdateList and then resets the scroll view. UpdateList splits the
 * tab's table list into owned items and unowned entries, places owned cells first and unowned ones
 * from a fresh row, reuses pooled cells by position and hides the leftovers. SelectItemByIndex
 * toggles the selection, auto-scrolls and reports the chosen cell through OnSelectItemEvent.
 * SortItem is a comparer that orders cells for display.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIInventoryItemList : UIListBase
{
    /// <summary>
    /// Both are set only by SetItemData. UpdateList uses game info for the table lists and
    /// ownership lookups, and uses unit info only as a gate.
    /// </summary>
    PlayerGameInfo		m_getPlayerGameInfo		= null;
    PlayerUnitInfo		m_getPlayerUnitInfo		= null;

    Transform m_Trans = null;

    /// <summary>
    /// Resized after each rebuild to cover every laid-out row.
    /// </summary>
    public BoxCollider m_colDrag;

    public ItemInfo		m_selectItem	= null;

    /// <summary>
    /// Working lists refilled on each rebuild; they are kept as fields because SelectItemByIndex
    /// uses their counts for the total row count.
    /// </summary>
    List<ItemInfo> m_listHaveEquip = new List<ItemInfo>();
    List<nonstopCommon.Data.rtDataEquip> m_listNotHaveEquip = new List<nonstopCommon.Data.rtDataEquip>();

    UIInventoryTabType eInventoryTabType = UIInventoryTabType.UITT_WEAPON;

    NonStopEventListenerUIInventoryItemParam OnEquipItemEvent;
    NonStopEventListenerUIInventoryItemParam OnShowDetailInfoEvent;
    NonStopEventListenerUIInventoryItemParam OnSelectItemEvent;

    private void Awake()
    {
        m_Trans = transform;
    }

    public void Init(NonStopEventListenerUIInventoryItemParam equipItemEvent, NonStopEventListenerUIInventoryItemParam showDetailInfoEvent, NonStopEventListenerUIInventoryItemParam selectItemEvent)
    {
        OnEquipItemEvent = equipItemEvent;
        OnShowDetailInfoEvent = showDetailInfoEvent;
        OnSelectItemEvent = selectItemEvent;
    }

    public void SetItemData(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo)
    {
        m_getPlayerGameInfo = gameInfo;
        m_getPlayerUnitInfo = unitInfo;

        UpdateInventory();
    }

    public void RefreshItemInfo(bool bAllRefresh)
    {
        if (bAllRefresh)
        {
            UpdateInventory();
            return;
        }

        UIInventoryItem uiInventoryItem = (UIInventoryItem)GetItem (m_nSelectItemIndex);
        
        if(uiInventoryItem != null)
            uiInventoryItem.RefreshInfo();
    }

    public void UpdateInventory()
    {
        // Runs before the rebuild, so items that were on screen lose their new flag on the
        // ItemInfo. A new marker therefore shows only the first time an item is drawn.
        DeActiveNewIcon ();

        UpdateList();

        base.InitScrollView();
    }

    void UpdateList()
    {
        // Without unit info, nothing is laid out or hidden, and the old selection index stays.
        if(m_getPlayerUnitInfo == null)
            return;

        // Layout cursor shared by reference with every cell placement. nCreateCount counts the
        // cells used so far and is also the pool index of the next cell to reuse.
        float fPos_X = 0.0f;
        float fPos_Y = 0.0f;
        int nCreateCount = 0;

        // 해당 탭의 타입 리스트를 얻어온다.
        List<nonstopCommon.Data.rtDataEquip> typeList = null;
        
        // The weapon tab reads the weapon list.
        if (eInventoryTabType == UIInventoryTabType.UITT_WEAPON)
        {
            // 큐브 리스트
            m_getPlayerGameInfo.m_dicInventoryEquipItemInfo.TryGetValue(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_WEAPON, out typeList);
        }
        else if (eInventoryTabType == UIInventoryTabType.UITT_HELMET)
        {
            // 투구 리스트
            m_getPlayerGameInfo.m_dicInventoryEquipItemInfo.TryGetValue(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_HELMET, out typeList);
        }
        else if (eInventoryTabType == UIInventoryTabType.UITT_ARMOR)
        {
            // 전신갑옷 리스트
            m_getPlayerGameInfo.m_dicInventoryEquipItemInfo.TryGetValue(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_ARMOR, out typeList);
        }
        else if (eInventoryTabType == UIInventoryTabType.UITT_GLOVES)
        {
            // 장갑 리스트
            m_getPlayerGameInfo.m_dicInventoryEquipItemInfo.TryGetValue(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_GLOVES, out typeList);
        }
        else if (eInventoryTabType == UIInventoryTabType.UITT_SHOES)
        {
            // 신발 리스트
            m_getPlayerGameInfo.m_dicInventoryEquipItemInfo.TryGetValue(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_SHOES, out typeList);
        }
        else if (eInventoryTabType == UIInventoryTabType.UITT_WINGS)
        {
            // 날개 리스트
            m_getPlayerGameInfo.m_dicInventoryEquipItemInfo.TryGetValue(nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_WINGS, out typeList);
        }
        else if (eInventoryTabType == UIInventoryTabType.UITT_OTHER)
        {
            // 이젠 아이템은 없다고 한다.
        }

        // typeList stays null for UITT_OTHER or for a missing dictionary key; then only the hiding
        // loop below runs, so every pooled cell is hidden.
        int nCount = 0;

        if (typeList != null)
        {
            // 착용한 리스트와 미착용한 리스트를 구분한다.
            nCount = typeList.Count;

            m_listHaveEquip.Clear();
            m_listNotHaveEquip.Clear();

            for (int i = 0; i < nCount; i++)
            {
                // A table row counts as owned when game info returns an item for its Index. Table
                // order is kept within each group.
                ItemInfo itemInfo = m_getPlayerGameInfo.GetItem(typeList[i].Index);

                if (itemInfo != null)
                    m_listHaveEquip.Add(itemInfo);
                else
                    m_listNotHaveEquip.Add(typeList[i]);
            }

            nCount = m_listHaveEquip.Count;

            for (int i = 0; i < nCount; i++)
            {
                SetListEquipItem(m_listHaveEquip[i], null, m_listHaveEquip[i].GetItemIndex(), ref nCreateCount, ref fPos_X, ref fPos_Y);
            }

            // When the owned group leaves the cursor's X above zero, the cursor drops one row plus
            // 15. X is then reset either way, so the unowned group starts at column zero.
            if(m_listHaveEquip.Count > 0)
            {
                if (fPos_X > 0f)
                    fPos_Y -= (m_nItemHeight + 15);

                fPos_X = 0;
            }

            nCount = m_listNotHaveEquip.Count;

            for (int i = 0; i < nCount; i++)
            {
                SetListEquipItem(null, m_listNotHaveEquip[i], m_listNotHaveEquip[i].Index, ref nCreateCount, ref fPos_X, ref fPos_Y);
            }

            // Height is m_nItemHeight minus the final Y: an item height of 100 and a final fPos_Y
            // of -300 give 400. Center Y is half of fPos_Y, here -150.
            m_colDrag.size = new Vector2(720f, m_nItemHeight - fPos_Y);
            m_colDrag.center = new Vector2(-m_ScrollViewItems.transform.localPosition.x, fPos_Y * 0.5f);
        }

        nCount = m_listItem.Count;

        // Cells from nCreateCount onward held entries of an earlier, longer list; they are hidden
        // rather than destroyed, so later rebuilds can reuse them.
        for (int i = nCreateCount; i < nCount; i++)
        {
            UIListItemBase uiListItemBase = GetItem(i);
            RUITools.SetActive(uiListItemBase, false);
        }

        // The selection is dropped, because a cell index may now show a different item.
        m_nSelectItemIndex = -1;
    }

    UIInventoryItem SetListEquipItem(ItemInfo itemInfo, nonstopCommon.Data.rtDataEquip itemData, int nItemIndex, ref int nIndex, ref float fPosGab_X, ref float fPosGab_Y)
    {
        UIInventoryItem uiListItem = null;

        // The pool is indexed by position. CreateItem advances nIndex and the cursor through its
        // ref arguments, and the reuse branch advances them itself. Callbacks are wired only on
        // creation and stay on reused cells.
        uiListItem = (UIInventoryItem)GetItem(nIndex);

        if (uiListItem == null)
        {
            uiListItem = (UIInventoryItem)CreateItem(nItemIndex.ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y);
            uiListItem.Init(OnEquipItemEvent, OnShowDetailInfoEvent);
        }
        else
        {
            RUITools.SetActive(uiListItem, true);
            RePosition(uiListItem, ref fPosGab_X, ref fPosGab_Y);
            nIndex++;
        }

        // Same order as UIInventoryItem.RefreshInfo: item info, then the table-data fallback, then
        // the markers.
        uiListItem.SetInfo (itemInfo);
        
        if(itemInfo == null)
            uiListItem.SetData (itemData);

        uiListItem.ShowExist (itemInfo != null);
        uiListItem.ShowEquiped ();
        uiListItem.ShowNewGetItem ();

        uiListItem.name = nItemIndex.ToString ();
        return uiListItem;
    }

    public void SetInventorySort(UIInventoryTabType tabType)
    {
        eInventoryTabType = tabType;
        UpdateInventory();
    }

    public override UIListItemBase SelectItemByIndex (int nIndex)
    {
        // Selecting the already-selected index deselects it. The scroll view bounds are
        // recomputed, the index is cleared, null is reported and null is returned.
        UIListItemBase uiListItem = GetItem (m_nSelectItemIndex);

        if (uiListItem != null)
        {
            uiListItem.NonSelectItem ();
            
            if (m_nSelectItemIndex == nIndex)
            {
                // 덮어씌우는것을 방지하기 위해 강제로 위치 재조정
                m_ScrollView.InvalidateBounds ();
                m_ScrollView.RestrictWithinBounds (false);

                m_nSelectItemIndex = -1;

                if (OnSelectItemEvent != null)
                    OnSelectItemEvent (null);

                return null;
            }
        }

        m_nSelectItemIndex = nIndex;

        UIListItemBase uiInvenItem = GetItem (nIndex);

        if (uiInvenItem != null)
        {
            uiInvenItem.SelectItem ();

            // Item Name Label
            if (uiInvenItem.m_NameLabel != null)
                RUITools.SetLabelText (m_SelectItemLabel, uiInvenItem.m_NameLabel.text);

            // Row number comes from the cell's downward Y: -250 with an item height of 100 gives
            // row 2. Group rows use (count - 1) / perRow + 1, so 7 owned items at 4 per row take 2
            // rows. An empty group gives (-1) / 4 + 1 = 1, because integer division truncates
            // toward zero.
            int nListLine = (int)uiInvenItem.GetLocalPosition().y * -1 / m_nItemHeight;
            int nEquipLine = (m_listHaveEquip.Count - 1) / m_nHorizontalCount + 1;
            int nNcntEquipLine = (m_listNotHaveEquip.Count - 1) / m_nHorizontalCount + 1;
            TelrariaFuntion.AutoScroll (m_Trans, m_ScrollView.panel, m_nItemHeight, nListLine + 1, nEquipLine + nNcntEquipLine, 100);

            if (OnSelectItemEvent != null)
                OnSelectItemEvent ((UIInventoryItem)uiInvenItem);

            return uiInvenItem;
        }

        // An index with no cell clears the selection and the label, and reports null.
        m_nSelectItemIndex = -1;

        if (m_SelectItemLabel != null)
            m_SelectItemLabel.text = string.Empty;

        if (OnSelectItemEvent != null)
            OnSelectItemEvent (null);

        return null;
    }

    void DeActiveNewIcon()
    {
        int nCount = m_listItem.Count;

        for (int i = 0; i < nCount; i++)
        {
            // The cast assumes every pooled cell is a UIInventoryItem.
            UIInventoryItem uiInvenItem = (UIInventoryItem)m_listItem[i];
            uiInvenItem.HideNewGetItem ();
        }
    }

    /// <summary>
    /// Comparer order: active owned cells first, equipment before other items, equipped before
    /// unequipped, higher grade first, then the lower detail type value first.
    /// </summary>
    public class SortItem : IComparer<UIListItemBase>, IDisposable
    {
        public void Dispose()
        {
        }

        public int Compare(UIListItemBase x, UIListItemBase y)
        {
            UIInventoryItem xitem = (UIInventoryItem)x;
            UIInventoryItem yitem = (UIInventoryItem)y;

            // Inactive and unowned cells sort last; two of them count as equal.
            if (!RUITools.GetActive (xitem) || xitem.GetItemInfo () == null)
                return (!RUITools.GetActive (yitem) || yitem.GetItemInfo () == null) ? 0 : 1;

            if (!RUITools.GetActive (yitem) || yitem.GetItemInfo () == null)
                return -1;

            // Two non-equipment items count as equal; an equipment item sorts before a
            // non-equipment one.
            bool bXEquip = xitem.GetItemInfo ().GetItemType () == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP;
            bool bYEquip = yitem.GetItemInfo ().GetItemType () == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP;
            if (!bXEquip && !bYEquip)
                return 0;

            if (!bXEquip || !bYEquip)
                return bXEquip ? -1 : 1;

            EquipItemInfo equipItemInfo1 = (EquipItemInfo)xitem.GetItemInfo ();
            EquipItemInfo equipItemInfo2 = (EquipItemInfo)yitem.GetItemInfo ();

            // 장착아이템이 우선순위가 높다.
            if (equipItemInfo1.GetEquiped () && !equipItemInfo2.GetEquiped ())
                return -1;

            if (!equipItemInfo1.GetEquiped () && equipItemInfo2.GetEquiped ())
                return 1;

            // 같은 장착 상태라면 고티어가 우선순위가 높다
            if (equipItemInfo1.GetEquipGrade () > equipItemInfo2.GetEquipGrade ())
                return -1;

            if (equipItemInfo1.GetEquipGrade () < equipItemInfo2.GetEquipGrade ())
                return 1;

            // 고티어가 같으면 투구 > 갑주 > 장갑 > 신발 > 망토 > 큐브 순으로 우선순위가 높다
            if (equipItemInfo1.GetEquipData ().m_equipDetailType < equipItemInfo2.GetEquipData ().m_equipDetailType)
                return -1;

            if (equipItemInfo1.GetEquipData ().m_equipDetailType > equipItemInfo2.GetEquipData ().m_equipDetailType)
                return 1;

            return 0;
        }
    }
}
