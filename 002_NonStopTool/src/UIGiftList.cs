/*
 * Fills the gift list with one row per coupon, reusing pooled rows before creating new ones. The
 * callback is attached only when a row is first created, so reused rows keep it. Rows left over
 * from a longer earlier list are hidden at the end.
 */
using UnityEngine;
using System.Collections.Generic;

using nonstopCommon.Data.Engine;

public class UIGiftList : UIListBase
{
    public void UpdateList(List<stCouponData> listCouponData, NonStopEventListenerStringParam giftRewardEvent)
    {
        float fPosGab_X = 0.0f;
        float fPosGab_Y = 0.0f;

        int nCreateItemIndex = 0;

        int nCount = listCouponData.Count;
        for(int i = 0; i < nCount; ++i)
        {
            UIGiftItem item = (UIGiftItem)GetItem(nCreateItemIndex);

            if (item == null)
            {
                item = (UIGiftItem)CreateItem(nCreateItemIndex.ToString(), ref nCreateItemIndex, ref fPosGab_X, ref fPosGab_Y);
                item.SetEvent(giftRewardEvent);
            }
            else
            {
                // A reused row is shown and placed at the running offset. The index is advanced by
                // hand here, while the created branch passes it to CreateItem by ref.
                RUITools.SetActive(item, true);
                RePosition(item, ref fPosGab_X, ref fPosGab_Y);
                nCreateItemIndex++;
            }

            nonstopCommon.Data.rtDataItem itemData = (nonstopCommon.Data.rtDataItem)NonStopDataManager.GetMethod().GetData((nonstopCommon.Data.Engine.rtDataEnum.GROUP.Item), listCouponData[i].nItemIndex);
            // A coupon whose item is not in the data table has its row hidden.
            if (itemData == null)
            {
                RUITools.SetActive(item, false);
                continue;
            }
            item.SetInfo(listCouponData[i], itemData);
        }

        // A coupon whose row was hidden still used an index slot, so only pooled rows past the
        // last coupon are hidden here.
        for(int i = nCreateItemIndex; i < GetItemCount(); ++i)
        {
            UIListItemBase item = GetItem(i);
            RUITools.SetActive(item, false);
        }
    }
}
