/*
 * Shows the stage rewards in a grid. SetInfo makes sure ten item cells exist and blanks them. A
 * coroutine then fills one cell per reward every 0.1 seconds with an effect and the item data,
 * plus the count when it is above one.
 */
using System.Collections;
using System.Collections.Generic;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;

public class UIStageRewardItemList : UIListBase
{
	public void SetInfo(List<CItemBaseInfo> listStageRewardItem)
	{
		float fPosGab_X = 0;
		float fPosGab_Y = 0;

		int nIndex = 0;

		// Only cells 0 to 9 are prepared here, and RewardEffect fills cell i with reward i.
		for(int i = 0; i < 10; i++)
		{
			UIItem uiInvenItem = null;
			uiInvenItem = (UIItem)GetItem(nIndex);

			if (uiInvenItem == null) 
			{
				uiInvenItem = (UIItem)CreateItem(nIndex.ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y);
			} 
			else
			{
				nIndex++;
			}
			
			uiInvenItem.SetData(null);
		}

		StartCoroutine(RewardEffect(listStageRewardItem));
	}

	IEnumerator RewardEffect(List<CItemBaseInfo> listStageRewardItem)
	{
		int iCount = listStageRewardItem.Count;
		
		for(int i = 0; i < iCount; i++)
		{
			CItemBaseInfo itemInfo = listStageRewardItem[i];
			UIItem invenItem = (UIItem)GetItem(i);

			EffectManager.AddEffectInPool("FX_UI_acquire_success2", invenItem.transform.position, Quaternion.identity);
			rtDataItem itemData = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, itemInfo.m_nDataIndex);

			invenItem.SetData(itemData);
			
			// A count of exactly 1 leaves the count label untouched.
			if(1 < itemInfo.m_dCount)
			{
				invenItem.SetItemCount(itemInfo.m_dCount, false, true);
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
}
