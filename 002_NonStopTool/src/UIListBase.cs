/*
 * A scrollable list that builds its rows from a prefab and lays them out on a grid. The grid grows
 * along the scroll view's direction, and the list tracks a single selected row by its m_Index.
 * CreateItem gives each new row a running index and wires the row's click callbacks back to
 * SelectItemByIndex and SelectItem. While a drag is in progress, Update works out which row index
 * sits at the visible edge and passes it to UpdateDragList, a hook that subclasses fill in. Init
 * has to run first so the drag callbacks are hooked and m_nShowFullCount is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIListBase : UIBase
{
    public GameObject       m_ListBox;

    public UIScrollView     m_ScrollView;
    public GameObject       m_ScrollViewItems;

    public GameObject       m_ItemPrefab;
    public int              m_nItemHeight = 40;
    public int              m_nItemWidth = 40;
    /// <summary>
    /// Rows per column for horizontal scrolling; at the default of 0, each new item moves straight
    /// to a new column.
    /// </summary>
    public int              m_nVerticalCount;
    public int              m_nHorizontalCount = 1;

    public UILabel          m_SelectItemLabel;

    /// <summary>
    /// -1 means nothing is selected; this value is compared against each row's m_Index, not its
    /// position in m_listItem.
    /// </summary>
    protected int           m_nSelectItemIndex = -1;
    /// <summary>
    /// The number of rows that fit in the clip height, plus 3; for example, a 200-pixel clip with
    /// 40-pixel rows gives 5 + 3 = 8. It is meant for subclasses that recycle rows.
    /// </summary>
    protected int           m_nShowFullCount;
    protected bool          m_bShowListBox;
    /// <summary>
    /// Set when a drag starts and cleared when the scroll view stops moving, so UpdateDrag also
    /// keeps running through the momentum after release.
    /// </summary>
    protected bool          m_bDrag;
    protected List<UIListItemBase> m_listItem = new List<UIListItemBase>();


    public virtual void Init()
    {
        m_bShowListBox = false;
        RUITools.SetActive(m_ListBox, m_bShowListBox);

        if (m_ScrollView != null)
        {
            m_ScrollView.onDragStarted = OnDragStart;
			m_ScrollView.onStoppedMoving = OnDragFinish;

			UIPanel panel = m_ScrollView.panel;
			if (panel == null)
				panel = m_ScrollView.gameObject.GetComponent<UIPanel>();
			// Uses the scroll view's panel, or the panel component on the same object if the
			// scroll view has none.
			m_nShowFullCount = (int)(panel.finalClipRegion.w/m_nItemHeight) + 3;
		}
    }

    public void OnLanguageChange()
    {
        int nCount = m_listItem.Count;
        for (int n = 0; n < nCount; n++)
		{
			m_listItem[n].OnLanguageChange();
		}
    }

    public UIListItemBase CreateItem(string strName, ref int nIndex, ref float fPosGab_X, ref float fPosGab_Y)
    {
        return CreateItem(m_ItemPrefab, strName, ref nIndex, ref fPosGab_X, ref fPosGab_Y, m_nItemWidth, m_nItemHeight);
    }

    public UIListItemBase CreateItem(GameObject prefab, string strName, ref int nIndex, ref float fPosGab_X, ref float fPosGab_Y, int nWidth, int nHeight)
    {
        GameObject item = (GameObject)GameObject.Instantiate(prefab);
        item.transform.parent = m_ScrollViewItems.transform;
        item.transform.localPosition = new Vector3(fPosGab_X, fPosGab_Y, 0);
        item.transform.localScale = Vector3.one;
        
        UIListItemBase itemBase = item.GetComponent<UIListItemBase>();
        // The caller's index is post-incremented, so a run of CreateItem calls numbers rows 0, 1,
        // 2 and so on. A click then reaches SelectItemByIndex and a double click reaches
        // SelectItem.
        itemBase.SetInfo(nIndex++, strName, SelectItemByIndex, SelectItem);
        // Every new row starts unhighlighted; any existing selection is not changed.
        itemBase.NonSelectItem();
        m_listItem.Add(itemBase);

        // 다음 아이템 위치 잡기
        CalNextItemPosition(ref fPosGab_X, ref fPosGab_Y, nWidth, nHeight, nIndex);

        return itemBase;
    }

    /// <summary>
    /// For vertical scrolling, items fill a row across m_nHorizontalCount columns and then drop one
    /// row: with a width of 40 and 3 columns, x goes 0, 40, 80, then wraps to 0 while y drops by
    /// the height. For horizontal scrolling, items fill a column down and then move right. For
    /// Custom movement the position does not change.
    /// </summary>
    protected virtual void CalNextItemPosition(ref float fPosGab_X, ref float fPosGab_Y, int nWidth, int nHeight, int nIndex)
    {
        UIScrollView.Movement movement = GetScrollViewMovement();
        if (movement == UIScrollView.Movement.Vertical)
        {
            fPosGab_X += nWidth;
            if (fPosGab_X >= nWidth * m_nHorizontalCount)
            {
                fPosGab_X = 0f;
                fPosGab_Y -= nHeight;
            }
        }
        else if (movement == UIScrollView.Movement.Horizontal)
        {
            fPosGab_Y -= nHeight;
            if (fPosGab_Y <= -nHeight * m_nVerticalCount)
            {
                fPosGab_Y = 0f;
                fPosGab_X += nWidth;
            }
        }
    }

    /// <summary>
    /// Sets fixed content bounds from the item count so that scrolling works without measuring
    /// every child. Vertically, 10 rows of 40 give a height of 400, centred 200 below the clip's
    /// top edge. Horizontally, the content width is centred half its size to the right of the
    /// clip's left edge.
    /// </summary>
    protected void SetScrollViewBounds(UIScrollViewOptimize scrollViewOptimize, int nListFullCount)
    {
        UIScrollView.Movement movement = GetScrollViewMovement();
        if (movement == UIScrollView.Movement.Vertical)
        {
            int nSizeY = nListFullCount * m_nItemHeight;
            scrollViewOptimize.SetBounds(new Vector3(0f, nSizeY * -0.5f + (m_ScrollView.panel.baseClipRegion.w * 0.5f + m_ScrollView.panel.baseClipRegion.y), 0f), new Vector3(m_ScrollView.panel.baseClipRegion.z, nSizeY, 0f));
        }
        else
        {
            int nSizeX = nListFullCount * m_nItemWidth;
            scrollViewOptimize.SetBounds(new Vector3(nSizeX * 0.5f - (m_ScrollView.panel.baseClipRegion.z * 0.5f - m_ScrollView.panel.baseClipRegion.x), 0f, 0f), new Vector3(nSizeX, m_ScrollView.panel.baseClipRegion.w, 0f));
        }
    }

    void Update()
    {
        UpdateDrag();
    }

    void UpdateDrag()
    {
        if (m_bDrag == false)
            return;

		int nStartIndex = 0;
        UIScrollView.Movement movement = GetScrollViewMovement();
        if (movement == UIScrollView.Movement.Vertical)
        {
			// A vertical offset is divided by the row height, truncated toward zero and then
			// negated; an offset of -130 with a height of 40 gives -3.25, then -3, then start
			// index 3.
			float fStart = (m_ScrollView.panel.clipOffset.y / m_nItemHeight);
			nStartIndex = (int)fStart * -1;
			
			if(nStartIndex < 0)
				nStartIndex = 0;
			
		}
        else
        {
			float fStart = (m_ScrollView.panel.clipOffset.x / m_nItemWidth);
			nStartIndex = (int)fStart;
			
			// Offsets on the other side of the origin would give a negative index, so the value is
			// clamped to the first row.
			if(nStartIndex < 0)
				nStartIndex = 0;
		}

        UpdateDragList(nStartIndex);
    }

    protected virtual void UpdateDragList(int nStartIndex)
    {

    }

    protected virtual UIScrollView.Movement GetScrollViewMovement()
    {
        // With no scroll view the movement is reported as Custom, which makes CalNextItemPosition
        // leave positions unchanged.
        if (m_ScrollView == null)
            return UIScrollView.Movement.Custom;

        return m_ScrollView.movement;
    }

    protected void RePosition(UIListItemBase item, ref float fPosGab_X, ref float fPosGab_Y)
    {
        item.SetLocalPosition(new Vector3(fPosGab_X, fPosGab_Y, 0));

        // The base layout ignores the index argument, so passing 0 is harmless unless a subclass's
        // override uses it.
        CalNextItemPosition(ref fPosGab_X, ref fPosGab_Y, m_nItemWidth, m_nItemHeight, 0);
    }

    /// <summary>
    /// Renumbers every row's m_Index to match its list order and lays them out again from the
    /// origin, which keeps GetItem and the selection consistent after rows are removed or
    /// reordered.
    /// </summary>
    protected virtual void RePosition()
    {
        float fPosGab_X = 0f;
        float fPosGab_Y = 0f;
        int nSetIndex = 0;

        int nItemCount = m_listItem.Count;
        for (int n = 0; n < nItemCount; n++)
        {
            UIListItemBase item = m_listItem[n];
            item.m_Index = nSetIndex++;
            item.SetLocalPosition(new Vector3(fPosGab_X, fPosGab_Y, 0));
            CalNextItemPosition(ref fPosGab_X, ref fPosGab_Y, m_nItemWidth, m_nItemHeight, nSetIndex);
        }
    }

    public virtual UIListItemBase SelectItemByIndex(int nIndex)
    {
        // 기존 beSelect UI 처리
        UIListItemBase oldItem = GetItem(m_nSelectItemIndex);
        if (oldItem != null)
        {
            oldItem.NonSelectItem();
        }

        // Passing an index that has no matching row, such as -1, clears the selection and empties
        // the label.
        m_nSelectItemIndex = nIndex;

        UIListItemBase newItem = GetItem(nIndex);
        if (newItem != null)
        {
            newItem.SelectItem();
            if (newItem.m_NameLabel != null)
            {
                RUITools.SetLabelText(m_SelectItemLabel, newItem.m_NameLabel.text);
            }

            return newItem;
        }
        else
        {
            m_nSelectItemIndex = -1;
            if (m_SelectItemLabel != null)
                m_SelectItemLabel.text = string.Empty;
        }

        return null;
    }

    public virtual void SelectItem()
    {

    }

    public void AllDelItem()
    {
        int nItemCount = m_listItem.Count;
        for (int n = 0; n < nItemCount; n++)
        {
            UIListItemBase item = m_listItem[n];
            // Unity destroys the objects at the end of the frame, but the list is cleared right
            // away, so GetItem stops finding them at once.
            GameObject.Destroy(item.gameObject);
        }

        m_listItem.Clear();
    }
    
    /// <summary>
    /// A linear search by each row's m_Index rather than by list position; it returns null when no
    /// row matches.
    /// </summary>
    public virtual UIListItemBase GetItem(int nIndex)
    {
        int nItemCount = m_listItem.Count;
        for (int n = 0; n < nItemCount; n++)
        {
            UIListItemBase item = m_listItem[n];
            if (item.m_Index == nIndex)
                return item;
        }

        return null;
    }

    public int GetItemCount() { return m_listItem.Count; }

    public void ShowListBox(bool bShow)
    {
        m_bShowListBox = bShow;
        RUITools.SetActive(m_ListBox, m_bShowListBox);
    }

    public void ShowHideListBox()
    {
        m_bShowListBox = !m_bShowListBox;
        RUITools.SetActive(m_ListBox, m_bShowListBox);
    }

    public void InitScrollView()
    {
        if (m_ScrollView != null)
            m_ScrollView.ResetPosition();
    }

    public bool IsShowListBox() { return m_bShowListBox; }

    void OnDragStart()
    {
        m_bDrag = true;
    }

    void OnDragFinish()
    {
        m_bDrag = false;
    }
}
