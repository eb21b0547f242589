/*
 * Shows one item per row of the Guardian table, reusing existing items before creating new ones
 * and hiding any left over. It forwards despawn notices and the per-frame affordability check to
 * every item.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIGuardianSpawnList : UIListBase
{
	public void SetInfo(PlayerGameInfo gameInfo, NonStopEventListeneGuardianDataParam spawnGuardianEvent, NonStopEventListenerIntParam despawnGuardianEvent)
	{
		float fOriX = 0.0f;
		float fStartY = 0.0f;
		int nCount = 0;
		
		Dictionary<int, rtData> dicUnit = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Guardian);
		foreach (KeyValuePair<int, rtData> pair in dicUnit)
		{
			rtDataGuardian guardian = (rtDataGuardian)pair.Value;

			UIGuardianSpawnListItem item = null;
			// nCount is both the next index to fill and the number of shown items; CreateItem
			// receives it by reference, while the reuse branch increments it directly.
			item = (UIGuardianSpawnListItem)GetItem(nCount);
			if (item == null)
			{
				item = (UIGuardianSpawnListItem)CreateItem(guardian.Index.ToString(), ref nCount, ref fOriX, ref fStartY);
				RUITools.ChangeLayers(item.gameObject, "UIOver1");
			}
			else
			{
				RUITools.SetActive(item, true);
				nCount++;
			}

			item.SetInfo(guardian, spawnGuardianEvent, despawnGuardianEvent);
		}
		
		int nMaxCount = m_listItem.Count;
		for (int i = nCount; i < nMaxCount; ++i)
		{
			UIListItemBase item = GetItem(i);
			RUITools.SetActive(item, false);
		}
	}

	public void OnDespawnGuardian(int nGuardianIndex)
	{
		int nMaxCount = m_listItem.Count;
		for (int i = 0; i < nMaxCount; ++i)
		{
			UIGuardianSpawnListItem item = (UIGuardianSpawnListItem)GetItem(i);
			item.OnDespawnGuardian(nGuardianIndex);
		}
	}

	public void UpdateCost(PlayerGameInfo gameInfo)
	{
		int nMaxCount = m_listItem.Count;
		for (int i = 0; i < nMaxCount; ++i)
		{
			UIGuardianSpawnListItem item = (UIGuardianSpawnListItem)GetItem(i);
			// Items costing no more than the player's gems are enabled, and hidden items are
			// checked as well.
			item.SetEnable(item.GetCost() <= gameInfo.GetGem());
		}
	}
}
