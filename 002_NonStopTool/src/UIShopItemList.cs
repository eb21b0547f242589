/*
 * Keeps one entry widget per shop row, keyed by the row's Index, and lays out the visible ones.
 * UpdateList reuses or creates a widget and refills it. DelShopItem only deactivates a widget, so
 * a later UpdateList can bring it back. RePosition, CheckNeedAcountLevel and
 * GetActiveShopItemCount all skip inactive widgets.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIShopItemList : UIListBase
{
    public void UpdateList(rtDataShop shopItemData, stProduct productData, ref float fPosGab_X, ref float fPosGab_Y, NonStopEventListenerShopItemDataIntParam buyEvent)
    {
        // The row Index is the widget key, so a row always maps to the same widget; the buy
        // callback is set only when the widget is created.
        int nIndex = shopItemData.Index;
        UIShopItem item = (UIShopItem)GetItem(nIndex);

        if (item == null)
        {
            item = (UIShopItem)CreateItem(nIndex.ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y);
            item.SetEvent(buyEvent);
        }
        else
        {
            RUITools.SetActive(item, true);
        }

        item.SetInfo(shopItemData, productData);
    }

    public void DelShopItem(rtDataShop shopItemData)
    {
        UIListItemBase shopItem = GetItem(shopItemData.Index);

        if (shopItem == null)
            return;

        // The widget is deactivated rather than removed, so it keeps its key and can be reused.
        RUITools.SetActive(shopItem, false);
    }

    public void CheckNeedAcountLevel(int nLevel)
    {
        int count = m_listItem.Count;
        for (int i = 0; i < count; i++)
        {
            if (RUITools.GetActive(m_listItem[i]) == false)
                continue;

            UIShopItem shopItem = (UIShopItem)m_listItem[i];
            shopItem.CheckNeedAcountLevel(nLevel);
        }
    }

    /// <summary>
    /// Restarts at the origin and places the active widgets one after another, advancing with
    /// CalNextItemPosition; the final offsets are returned through the ref parameters.
    /// </summary>
    public void RePosition(ref float fPosGab_X, ref float fPosGab_Y)
    {
        fPosGab_X = 0.0f;
        fPosGab_Y = 0.0f;
        int nDepth = 0;

        int count = m_listItem.Count;
        for (int i = 0; i < count; i++)
        {
            if (RUITools.GetActive(m_listItem[i]) == false)
                continue;

            UIShopItem shopItem = (UIShopItem)m_listItem[i];
            shopItem.SetLocalPosition(new Vector3(fPosGab_X, fPosGab_Y, 0));

            if ((i + 1) < count)
            {
                CalNextItemPosition(ref fPosGab_X, ref fPosGab_Y, m_nItemWidth, m_nItemHeight, nDepth);
            }
        }
    }

    protected override UIScrollView.Movement GetScrollViewMovement()
    {
        return UIScrollView.Movement.Vertical;
    }

    /// <summary>
    /// Counts only the active widgets, so rows hidden by DelShopItem are not included.
    /// </summary>
    public int GetActiveShopItemCount()
    {
        int nActiveCount = 0;
        int count = m_listItem.Count;
        for (int i = 0; i < count; i++)
        {
            if (RUITools.GetActive(m_listItem[i]) == true)
                nActiveCount++;
        }

        return nActiveCount;
    }
}
