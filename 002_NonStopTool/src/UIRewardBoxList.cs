/*
 * Lists the opened rewards, newest first. SetInfo inserts at the front, refills the visible cells
 * from the start and plays the open effect on the first cell. Only m_nShowFullCount cells exist,
 * and UpdateDragList refills them from the scrolled start index.
 */
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIRewardBoxList : UIListBase
{
	protected UIScrollViewOptimize m_ScrollViewOptimize;

	List<CItemBaseInfo> m_listRewardItem = new List<CItemBaseInfo>();

	public override void Init()
	{
		base.Init();
	
		// The scroll view must be a UIScrollViewOptimize, or this cast throws.
		m_ScrollViewOptimize = (UIScrollViewOptimize)m_ScrollView;
	}
	
	public void InitData()
	{
		m_listRewardItem.Clear();
		UpdateList();
	}

	public void SetInfo(CItemBaseInfo addItemBaseInfo)
	{
		m_listRewardItem.Insert(0, addItemBaseInfo);
		UpdateList();

		if(GetItemCount() > 0)
		{
			UIRewardBoxItem uiRewardItem = (UIRewardBoxItem) m_listItem[0];
			uiRewardItem.SetOpen();
		}
	}

	void UpdateList()
	{
		CreateRewardItem(0, 0, 0);

		SetScrollViewBounds(m_ScrollViewOptimize, m_listRewardItem.Count);
		InitScrollView();
	}

	protected override void UpdateDragList(int nStartIndex)
	{
		// Cells start at nStartIndex times the item width along x.
		CreateRewardItem(nStartIndex, nStartIndex * m_nItemWidth, 0);
	}

	void CreateRewardItem(int nStartIndex, float fPosGab_X, float fPosGab_Y)
	{
		int nIndex = 0;
		
		int nMaxCount = m_listRewardItem.Count;
		for(int i=0; i < m_nShowFullCount; i++)
		{
			int nDataIndex = nStartIndex + i;
			
			if (nDataIndex >= nMaxCount)
			{
				break;
			}
			
			UIRewardBoxItem ui = (UIRewardBoxItem)GetItem(nIndex);
			if (null == ui)
			{
				// CreateItem advances nIndex and the position through ref, and the reuse path does
				// both itself.
				ui = (UIRewardBoxItem)CreateItem(nIndex.ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y);
			}
			else
			{
				RUITools.SetActive(ui, true);
				RePosition(ui, ref fPosGab_X, ref fPosGab_Y);

				++nIndex;
			}

			ui.SetInfo(m_listRewardItem[nDataIndex]);
		}
		
		// Example: 3 rewards and 5 cells leave cells 3 and 4 hidden.
		for(int i = nIndex; i < m_nShowFullCount; i++)
		{
			UIListItemBase ui = GetItem(i);
			RUITools.SetActive(ui, false);
		}
	}
}
