/*
 * Scrolling list of leaderboard rows that starts after the top three, so list index 3 is shown as
 * rank 4. SetInfo stores the entries and the player's score, resets the scroll view and fills
 * rows, and drags refill rows from a new start index. Init has to run before Start so the scroll
 * view cast is ready when the bounds are sized.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class UIRankingList : UIListBase
{
    private List<stLeaderBoardInfo>     m_listRankingInfo;		//전체 리스트 정보
	private IScore						m_MyScore;				//내 스코어 정보
	
	
	
	
	//기준이 되는 스크롤뷰		
	private UIScrollViewOptimize	m_ScrollViewOptimize;
	public override void Init()
	{
		base.Init();
		m_ScrollViewOptimize = (UIScrollViewOptimize)m_ScrollView;
	}

	private void Start()
	{
		// The bounds are fixed at 22 rows, matching ranks 4 to 25 below, whatever the data count.
		SetScrollViewBounds( m_ScrollViewOptimize, 22 );
	}
	
    
    

    
    public void SetInfo( List<stLeaderBoardInfo> listRankInfo, IScore myScore )
	{
        
        m_listRankingInfo = listRankInfo;
        m_MyScore = myScore;

		InitScrollView( );
		
		CreateRankingItem( 0, 0.0f, 0.0f );
	}

	//스크롤바가 움직일때 실행되는 함수들	>>>>>>>>>>>>>>>>>>>>>>>		
	protected override void UpdateDragList( int nStartIndex )
	{
		//updat list item
		CreateRankingItem( nStartIndex, 0.0f, nStartIndex * m_nItemHeight * -1 );
	}

	private void CreateRankingItem( int nStartIndex, float fPosGab_X, float fPosGab_Y )
	{
		int nListPos = 0;
        int nMaxCount = m_listRankingInfo.Count;
		// Example: start index 0 with 8 visible rows covers list indices 3 to 10, shown as ranks 4
		// to 11; the break at 25 makes rank 25 the last.
		for( int i = 3; i < m_nShowFullCount + 3; i++ )
		{
			int nIndex = nStartIndex + i;
			if( nIndex >= 25 )
				break;
			
			UIRankingItem pItem = null;
			pItem = (UIRankingItem)GetItem( nListPos );
			if( pItem == null )
			{
				//생성
				pItem = (UIRankingItem)CreateItem( nListPos.ToString( ), ref nListPos, ref fPosGab_X, ref fPosGab_Y );
			}
			else
			{
				RUITools.SetActive( pItem, true );
				RePosition( pItem, ref fPosGab_X, ref fPosGab_Y );
				++nListPos;
			}

			pItem.SetRank( nIndex + 1 );
            pItem.SetInit();
            // Rank slots past the end of the data keep their number but show placeholder name and
            // points.
            if( nMaxCount > nIndex )
            {
				//정보 셋팅
				pItem.SetInfo( m_listRankingInfo[nIndex] );
                // The row is highlighted when its entry's userID matches the player's score; with
                // no player score nothing is highlighted.
                pItem.SetMyRank( (m_MyScore != null && m_listRankingInfo[nIndex].score.userID == m_MyScore.userID) );
			}
		}

		//미사용 목록 비활성
		for( int i = nListPos; i < m_nShowFullCount; i++ )
		{
			UIListItemBase pItem = GetItem( i );
			RUITools.SetActive( pItem, false );
		}
	}
}
