/*
 * Fills one row of the cloud comparison list, with the client value in the left label, the cloud
 * value in the right label and an up marker on whichever side is larger. SetInfo picks the row by
 * CloudDataListType. Save time, live days and user level are shown as text with a caption in the
 * centre label through SetString. Token, gem and gold go through SetItem, which finds the goods
 * table entry of that type and reads the matching item count from each GameData. ShowDateUp is the
 * last step for every row that reaches it and sets both markers.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICloudDataItem : UIListItemBase
{
	/// <summary>
	/// 클라이언트의 계정 상태
	/// </summary>
	public UILabel m_labelClientData;
	/// <summary>
	/// 클라우드의 계정 상태
	/// </summary>
	public UILabel m_labelCloudData;
	/// <summary>
	/// 표시될 항목의 이름
	/// </summary>
	public UILabel m_labelCenter;
	/// <summary>
	/// 아이템을 표시하는 스프라이트
	/// </summary>
	public UISprite m_spriteIcon;
	/// <summary>
	/// 클라우드 보다 큰 값인 경우 표시 UI
	/// </summary>
	public GameObject m_objLeftUp;
	/// <summary>
	/// 클라이언트보다 큰 값인 경우 표시 UI
	/// </summary>
	public GameObject m_objRightUp;

	/// <summary>
	/// UI에 표시되는 정보를 설정해줍니다.
	/// </summary>
	/// <param name="clientData">클라이언트 자신의 계정 정보</param>
	/// <param name="cloudData">클라우드에 저장된 계정 정보</param>
	/// <param name="type">값의 타입</param>
	public void SetInfo(GameData clientData, GameData cloudData, CloudDataListType type)
	{
		// Both markers are cleared first because SetItem can return before ShowDateUp runs. A row
		// reused from the list must not keep the marker from its last fill.
		RUITools.SetActive(m_objLeftUp, false);
		RUITools.SetActive(m_objRightUp, false);

		if (type == CloudDataListType.CDLT_SaveTime)
		{
			// DateTime.MinValue means the client has no save time, so the left label shows the
			// no-record text. The comparison below still uses MinValue, so any real cloud time
			// counts as larger and the right marker shows.
			if (clientData.m_SaveTime == DateTime.MinValue)
			{
				SetString(NonStopDataManager.ToLocalize("$strKey_UI_CloudData_NoRecord"), cloudData.m_SaveTime.ToString() , "Save\nTime");
			}
			else
			{
				SetString(clientData.m_SaveTime.ToString(), cloudData.m_SaveTime.ToString(), "Save\nTime");

			}
			ShowDateUp((clientData.m_SaveTime > cloudData.m_SaveTime), (clientData.m_SaveTime == cloudData.m_SaveTime));
		}
		else if (type == CloudDataListType.CDLT_BestLiveDay)
		{
			SetString(TelrariaFuntion.PositionalNumber((int)clientData.m_nSurvivalStageBestLiveDay), TelrariaFuntion.PositionalNumber((int)cloudData.m_nSurvivalStageBestLiveDay), "Best\nLiveDay");
			// The comparison uses the same int cast that is formatted above, so the marker matches
			// the numbers on screen.
			ShowDateUp(((int)clientData.m_nSurvivalStageBestLiveDay > (int)cloudData.m_nSurvivalStageBestLiveDay), ((int)clientData.m_nSurvivalStageBestLiveDay == (int)cloudData.m_nSurvivalStageBestLiveDay));
		}
		else if (type == CloudDataListType.CDLT_CurLiveDay)
		{
			SetString(TelrariaFuntion.PositionalNumber((int)clientData.m_nSurvivalStageLiveDay), TelrariaFuntion.PositionalNumber((int)cloudData.m_nSurvivalStageLiveDay), "Current\nLiveDay");
			ShowDateUp(((int)clientData.m_nSurvivalStageLiveDay > (int)cloudData.m_nSurvivalStageLiveDay), ((int)clientData.m_nSurvivalStageLiveDay == (int)cloudData.m_nSurvivalStageLiveDay));
		}
		else if (type == CloudDataListType.CDLT_UserLevel)
		{
			SetString(clientData.m_PlayerInfo.m_nPlayerLevel.ToString(), cloudData.m_PlayerInfo.m_nPlayerLevel.ToString(), "User\nLevel");
			// The level is displayed through the field's own ToString but compared after an int
			// cast.
			ShowDateUp(((int)clientData.m_PlayerInfo.m_nPlayerLevel > (int)cloudData.m_PlayerInfo.m_nPlayerLevel), ((int)clientData.m_PlayerInfo.m_nPlayerLevel == (int)cloudData.m_PlayerInfo.m_nPlayerLevel));
		}
		else
		{
			// Every other type, including token, gem and gold, falls through to SetItem.
			SetItem(clientData, cloudData, type);
		}		
	}

	private void SetString(string strClient, string strCloud, string strCenter)
	{
		RUITools.SetActive(m_labelCenter, true);
		RUITools.SetActive(m_spriteIcon, false);

		RUITools.SetLabelText(m_labelClientData, strClient);
		RUITools.SetLabelText(m_labelCloudData, strCloud);
		RUITools.SetLabelText(m_labelCenter, strCenter);
	}

	private void SetItem(GameData clientData, GameData cloudData, CloudDataListType type)
	{
		RUITools.SetActive(m_labelCenter, false);
		RUITools.SetActive(m_spriteIcon,true);
		rtDataGoods goods = null;
		if (type == CloudDataListType.CDLT_Token)
		{
			goods = FindGoodsIndex(CommDefine.GOODS_TYPE.GT_TOKEN);
		}
		else if(type == CloudDataListType.CDLT_Gem)
		{
			goods = FindGoodsIndex(CommDefine.GOODS_TYPE.GT_GEM);
		}
		else if (type == CloudDataListType.CDLT_Gold)
		{
			goods = FindGoodsIndex(CommDefine.GOODS_TYPE.GT_GOLD);
		}

		// If the type is not token, gem or gold, or the Goods table has no entry of that type, the
		// method returns here. The client and cloud labels keep their earlier text and both
		// markers stay hidden.
		if (goods == null)
		{
			return;
		}

		// goods.Index is matched against each stored item's m_nDataIndex, and a missing item
		// counts as 0.
		double itemClientCount = GetItemCount(clientData, goods.Index);
		double itemCloudCount = GetItemCount(cloudData, goods.Index);

		RUITools.SetLabelText(m_labelClientData, UIFuntion.GetMeasureString(itemClientCount));
		RUITools.SetLabelText(m_labelCloudData, UIFuntion.GetMeasureString(itemCloudCount));
		RUITools.SetSprite(m_spriteIcon, goods.m_strIconName, false);

		ShowDateUp((itemClientCount > itemCloudCount), (itemClientCount == itemCloudCount));
	}

	/// <summary>
	/// Returns the first Goods table entry of the given goods type in dictionary enumeration order,
	/// or null if none matches.
	/// </summary>
	private rtDataGoods FindGoodsIndex(CommDefine.GOODS_TYPE goodsType)
	{
		// The cast below assumes every entry in the Goods table is an rtDataGoods.
		Dictionary<int, rtData> dicGoods = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Goods);
		// 1.3.7 씬에서 cs Bypass에서 문자가 사라지는 버그 처리
		using (Dictionary<int, rtData>.Enumerator it = dicGoods.GetEnumerator())
		{
			while (it.MoveNext())
			{
				rtDataGoods goods = (rtDataGoods)it.Current.Value;
				if (goods.m_GoodsType == goodsType)
				{
					return goods;
				}
			}
		}

		return null;
	}

	//	show Date Up
	private void ShowDateUp(bool bLeft, bool bEquals)
	{
		// Callers build bLeft with >, so bLeft alone cannot tell a tie from a smaller client
		// value, and bEquals hides both markers on a tie. For example, client 3 and cloud 5 give
		// bLeft false and bEquals false, so only the right marker shows.
		RUITools.SetActive(m_objLeftUp, (bLeft && !bEquals));
		RUITools.SetActive(m_objRightUp, ((bLeft == false) && !bEquals));
	}

	//	get item count
	private double GetItemCount(GameData gameData, int nIndex)
	{
		// Linear scan that returns the count of the first item with the matching data index. An
		// empty list or no match returns 0.0.
		int nCount = gameData.m_listItem.Count;
		for (int nDex = 0; nDex < nCount; nDex++)
		{
			if (gameData.m_listItem[nDex].m_nDataIndex == nIndex)
			{
				return gameData.m_listItem[nDex].m_dCount;
			}
		}
		return 0.0d;
	}
}
