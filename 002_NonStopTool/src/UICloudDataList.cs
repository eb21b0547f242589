/*
 * Builds the seven comparison rows for the cloud data popup in a fixed order. An item already at
 * an index is reused, and a new one is created when none exists there. The scroll panel's clip
 * region is then set from the state so that the side being compared is framed.
 */
using nonstopCommon;
using UnityEngine;

public class UICloudDataList : UIListBase
{
	/// <summary>
	/// UI에 표시되는 정보를 액세스 해줍니다.
	/// </summary>
	/// <param name="clientData">자신의 게임 상태 정보</param>
	/// <param name="cloudData">클라우드에 저장된 정보</param>
	public void SetInfo(GameData clientData, GameData cloudData, UICloudDataSate cloudDataState)
	{
		float fPosGab_X = 0f;
		float fPosGab_Y = 0f;
		// nIndex and the two position gaps are passed by ref to all seven calls, so each row takes
		// the next slot and position after the one before.
		int nIndex = 0;
		
		CreateCloudDataItem(clientData, cloudData, CloudDataListType.CDLT_SaveTime, ref nIndex, ref fPosGab_X, ref fPosGab_Y);
		CreateCloudDataItem(clientData, cloudData, CloudDataListType.CDLT_BestLiveDay, ref nIndex, ref fPosGab_X, ref fPosGab_Y);
		CreateCloudDataItem(clientData, cloudData, CloudDataListType.CDLT_CurLiveDay, ref nIndex, ref fPosGab_X, ref fPosGab_Y);
		CreateCloudDataItem(clientData, cloudData, CloudDataListType.CDLT_UserLevel, ref nIndex, ref fPosGab_X, ref fPosGab_Y);
		CreateCloudDataItem(clientData, cloudData, CloudDataListType.CDLT_Token, ref nIndex, ref fPosGab_X, ref fPosGab_Y);
		CreateCloudDataItem(clientData, cloudData, CloudDataListType.CDLT_Gem, ref nIndex, ref fPosGab_X, ref fPosGab_Y);
		CreateCloudDataItem(clientData, cloudData, CloudDataListType.CDLT_Gold, ref nIndex, ref fPosGab_X, ref fPosGab_Y);

		if (cloudDataState == UICloudDataSate.CDS_Upload)
		{
			// The clip region is centre x, centre y, width and height. Centre -155 with width 410
			// spans x -360 to 50. The download states mirror this around 155, and any other state
			// uses the full 720 width centred on 0.
			m_ScrollView.panel.baseClipRegion = new Vector4((-155.0f), 87f, 410f, 674f);
		}
		else if (cloudDataState == UICloudDataSate.CDS_Download || cloudDataState == UICloudDataSate.CDS_Error_ID)
		{
			m_ScrollView.panel.baseClipRegion = new Vector4((155.0f), 87f, 410f, 674f);
		}
		else
		{
			m_ScrollView.panel.baseClipRegion = new Vector4((0.0f), 87f, 720f, 674f);
		}
	}

	private void CreateCloudDataItem(GameData clientData, GameData cloudData, CloudDataListType type, ref int nIndex, ref float fPosGab_X, ref float fPosGab_Y)
	{
		UICloudDataItem item = null;

		item = (UICloudDataItem)GetItem(nIndex);

		if (item == null)
		{
			item = (UICloudDataItem)CreateItem(nIndex.ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y);
		}
		else
		{
			// A reused item is reactivated and repositioned, and nIndex is advanced here so the
			// next call looks up the next slot.
			RUITools.SetActive(item, true);

			RePosition(item, ref fPosGab_X, ref fPosGab_Y);

			nIndex++;
		}

		// The list state alone decides the row content, so a reused item is fully refilled here.
		item.SetInfo(clientData, cloudData, type);
	}
}
