/*
 * Shows a list of item rows, reusing pooled entries by index and hiding any left over from a
 * longer earlier list.
 */
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System.Collections.Generic;
using UnityEngine;

public class UILevelupRewardItemList : UIListBase
{
	public void SetInfo(List<rtData> listItem)
	{
		float num = 0f;
		float num2 = 0f;
		int num3 = 0;
		int num4 = 0;
		if (listItem != null)
		{
			num4 = listItem.Count;
			for (int i = 0; i < num4; i++)
			{
				UILevelupRewardInfoItem uILevelupRewardInfoItem = null;
				uILevelupRewardInfoItem = (UILevelupRewardInfoItem)this.GetItem(num3);
				if (uILevelupRewardInfoItem == null)
				{
					// CreateItem advances num3 and the layout position through its ref arguments;
					// a reused item needs num3 advanced by hand.
					uILevelupRewardInfoItem = (UILevelupRewardInfoItem)this.CreateItem(num3.ToString(), ref num3, ref num, ref num2);
				}
				else
				{
					RUITools.SetActive(uILevelupRewardInfoItem, true);
					num3++;
				}
				uILevelupRewardInfoItem.SetInfo((rtDataItem)listItem[i]);
			}
		}
		num4 = this.m_listItem.Count;
		// With 5 pooled entries and 2 new rows, entries 2 to 4 are hidden; a null list hides all
		// of them.
		for (int j = num3; j < num4; j++)
		{
			UIListItemBase item = this.GetItem(j);
			RUITools.SetActive(item, false);
		}
	}
}
