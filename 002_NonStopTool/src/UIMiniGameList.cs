/*
 * Fills the list with one item per row of the MiniGame table, reusing items by index and creating
 * any that are missing. Each item gets the shared play callback, and its coming-soon flag becomes
 * the closed state. The reuse branch increments nIndex itself because CreateItem advances it
 * through ref.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon.Data.Engine;
using nonstopCommon.Data;
using nonstopCommon;
using NT = nonstopCommon.Data.Engine.rtDataEnum.TABLE;

public class UIMiniGameList : UIListBase 
{
	public void SetInfo( NonStopEventListenerMiniGameDataParam playEvent )
	{
		float fX = 0;
		float fY = 0;
		int nIndex = 0;

		Dictionary<int, rtData > table = NonStopDataManager.GetMethod().GetTable( NT.MiniGame );

		foreach( var item in table )
		{
			rtDataMiniGame minigameData = (rtDataMiniGame)item.Value;

			UIMiniGameListItem spawnItem = null;
			spawnItem = (UIMiniGameListItem)GetItem( nIndex );
			if( spawnItem == null)
			{
				spawnItem = (UIMiniGameListItem)CreateItem( nIndex.ToString(), ref nIndex, ref fX, ref fY );
			}
			else
			{
				nIndex++;
			}

			spawnItem.SetInfo( minigameData, playEvent, minigameData.m_MiniGameCommingSoon );
		}
	}
}
