/*
 * Shows a list of quests in a scroll view that reuses a fixed pool of row items instead of one
 * object per quest. SetItemData stores the list and calls UpdateList, which fills rows from index
 * 0, sizes the scroll bounds to the quest count and resets the scroll view. While dragging,
 * UpdateDragList refills the same pool from the first visible index. Init(rewardEvent) has to run
 * before rows are first created, because a row takes the reward callback only at creation.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon.Data;

public class UIQuestList : UIListBase 
{
	//Listview	>>>>>>>>>>>>>>>>>>>>>>>	
	public List<QuestInfo>			m_listQuest;			//전체 리스트 정보	
	//Listview	<<<<<<<<<<<<<<<<<<<<<<<

	//Event	>>>>>>>>>>>>>>>>>>>>>>>
	private NonStopEventListenertQuestInfoParam OnQuestRewardEvent;
	//Event	<<<<<<<<<<<<<<<<<<<<<<<

	
	protected UIScrollViewOptimize	m_ScrollViewOptimize;
	public override void Init()
	{
		base.Init();
		// The cast expects the assigned scroll view to be a UIScrollViewOptimize; any other type
		// throws InvalidCastException here.
		m_ScrollViewOptimize = (UIScrollViewOptimize)m_ScrollView;
	}

	public void Init( NonStopEventListenertQuestInfoParam rewardEvent  )
	{
		OnQuestRewardEvent = rewardEvent;
	}

	public void SetItemData( List<QuestInfo> listQuest ) 
	{
		m_listQuest = listQuest;

		UpdateList();
	}

	public virtual void UpdateList()
	{
		CreateQuestItem( 0, 0.0f, 0.0f );

		SetScrollViewBounds( m_ScrollViewOptimize, m_listQuest.Count );
		
		InitScrollView();
	}

	protected override void UpdateDragList( int nStartIndex )
	{
		//updat list item
		CreateQuestItem( nStartIndex, 0.0f, nStartIndex * m_nItemHeight * -1 );
	}

	private void CreateQuestItem( int nStartIndex, float fPosGab_X, float fPosGab_Y )
	{
		int nListPos = 0;
		int nMaxCount = m_listQuest.Count;
		// At most m_nShowFullCount rows are filled; example: start 10, 8 visible rows and 12
		// quests fill indices 10 and 11, then break, and the second loop hides the six remaining
		// slots.
		for( int i = 0; i < m_nShowFullCount; i++ )
		{
			int nIndex = nStartIndex + i;
			if( nIndex >= nMaxCount )
				break;

			UIQuestListItem pItem = null;
			// A reused row keeps the callback it got when created, so a later Init(rewardEvent)
			// does not reach rows already in the pool.
			pItem = (UIQuestListItem)GetItem( nListPos );
			if( pItem == null )
			{
				//생성
				pItem = (UIQuestListItem)CreateItem( m_listQuest[nIndex].GetQuestType().ToString( ), ref nListPos, ref fPosGab_X, ref fPosGab_Y );
				//이벤트 등록
				pItem.Init( OnQuestRewardEvent );
			}
			else
			{
				RUITools.SetActive( pItem, true );
				RePosition( pItem, ref fPosGab_X, ref fPosGab_Y );
				++nListPos;
			}
			//정보 셋팅
			pItem.SetInfo( m_listQuest[nIndex] );
		}

		//미사용 목록 비활성
		for( int i = nListPos; i < m_nShowFullCount; i++ )
		{
			UIListItemBase pItem = GetItem( i );
			RUITools.SetActive( pItem, false );
		}
	}
}
