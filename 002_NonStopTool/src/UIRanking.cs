/*
 * Popup showing a leaderboard with three top slots, a scrolling list and the player's own row.
 * SetInfo asks SocialManager for leaderboard scores with SetRankInfo as the callback, and also
 * calls SetRankInfo at once so the popup shows the data SocialManager already holds. SetRankInfo
 * fills the top slots from the first entries, passes the whole list to UIRankingList, and then
 * works out the player's rank.
 */
using UnityEngine;

public class UIRanking : UIPopUp 
{
	//UI	>>>>>>>>>>>>>>>>>>>>>>>	
    public UIRankingBaseItem[] m_Top3;	            //탑3정보 
	public UIRankingBaseItem	m_MyRank;				//내 랭킹 정보;	
	public UIRankingList		m_UIRankingList;		//랭킹 리스트
	//UI	<<<<<<<<<<<<<<<<<<<<<<<

	//Abstract Function	>>>>>>>>>>>>>>>>>>>>>>>
	public override UI_ID GetPopUIID()				{return UI_ID.UI_RANKING;											}	//팝업 UI ID 구하기
	//Abstract Function	<<<<<<<<<<<<<<<<<<<<<<<

	protected override void Awake()
	{
		base.Awake();
		// The list's Init sets up its scroll view before its Start sizes the bounds.
		m_UIRankingList.Init( );
	}
	
	//로컬라이즈 =============================================================
	protected override void SetLocalize( )
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Ranking_Name");
	}

	//Event Callback	>>>>>>>>>>>>>>>>>>>>>>>	

	//정보 셋팅 ==============================================================
	public void	SetInfo()
	{
		//정보 요청
        UnitySingleton<SocialManager>.Instance.GetLeaderBoardScore(new NonStopEventListener(SetRankInfo));

		SetRankInfo();
	}

    private void SetRankInfo()
    {
        System.Collections.Generic.List<stLeaderBoardInfo> listRankInfo = UnitySingleton<SocialManager>.Instance.GetLeaderBoardInfo();
        int nCount = listRankInfo.Count;
        // Fills at most three top slots; with two entries only m_Top3[0] and m_Top3[1] are set and
        // the third keeps its earlier text.
        for ( int i = 0; i < ( (nCount >= 3)? 3 : listRankInfo.Count ); ++i )
        {
            m_Top3[i].SetRank( ( i + 1 ) );
            m_Top3[i].SetInfo( listRankInfo[i] );
        }		
		
		m_UIRankingList.SetInfo( listRankInfo, UnitySingleton<SocialManager>.Instance.GetMyScore( ) );

        m_MyRank.SetInfo(UnitySingleton<SocialManager>.Instance.GetMyProfile(), UnitySingleton<SocialManager>.Instance.GetMyScore());
        bool MyRank = false;
        // The player's rank is their 1-based position when their userID is found in the list;
        // otherwise the rank in their own score is used, and with no score the rank label is left
        // unchanged.
        for ( int i = 0; i < nCount; ++i )
        {
            if ( UnitySingleton<SocialManager>.Instance.GetMyScore() != null && listRankInfo[i].score.userID == UnitySingleton<SocialManager>.Instance.GetMyScore().userID)
            {
                m_MyRank.SetRank( ( i + 1 ) );
                MyRank = true;
                break;
            }
        }
        if ( MyRank == false && UnitySingleton<SocialManager>.Instance.GetMyScore( ) != null )
            m_MyRank.SetRank( UnitySingleton<SocialManager>.Instance.GetMyScore().rank );		
    }
}
