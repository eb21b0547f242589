/*
 * Shows one leaderboard entry as rank, name and point labels. Data can come from a platform
 * profile and score, from a league score, or from a goal record with its date, and SetLocalize and
 * SetInit put placeholder text back. Point text is built in the shared GlobalFuntion.strLocal
 * builder, which is cleared before each use.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UIRankingBaseItem : UIListItemBase 
{
	//UI	>>>>>>>>>>>>>>>>>>>>>>>	
	public UILabel	m_labelRanking;			//랭킹
	public UILabel	m_labelName;			//플레이어 이름
	public UILabel	m_labelPoint;			//기록 표시
	//UI	<<<<<<<<<<<<<<<<<<<<<<<

	//로컬라이즈 =============================================================
	protected override void SetLocalize( )
	{
		RUITools.SetLabelText( m_labelRanking, "-" );		
		RUITools.SetLabelText( m_labelName, "---" );		
		RUITools.SetLabelText( m_labelPoint, "NO DATA" );		
	}
	
	//정보 셋팅 ==============================================================
	public void SetRank( int nRank )
	{
		// Two sentinel ranks: -1 shows a dash and -99 shows GOAL; any other value is shown as the
		// number.
		if( nRank == -1 )
        {
            RUITools.SetLabelText( m_labelRanking, "-" );
            return;
        }
        else if (nRank == -99)
        {
            RUITools.SetLabelText( m_labelRanking, "GOAL" );
            return;
        }

		RUITools.SetLabelText( m_labelRanking, nRank );
	}
	
	public void SetRank(string strRank)
	{		
		RUITools.SetLabelText( m_labelRanking, strRank );
	}
	
	public virtual void SetInfo( stLeaderBoardInfo rankInfo )
	{
		SetInfo(rankInfo.profile, rankInfo.score);
	}
	
	public virtual void SetInfo( IUserProfile profile, IScore score )
	{
		// A missing profile or score falls back to the same placeholders SetLocalize uses.
		RUITools.SetLabelText( m_labelName, profile != null ? profile.userName : "---" );
		
		Extentions.Clear(GlobalFuntion.strLocal);
		GlobalFuntion.strLocal.AppendFormat( "{0} {1}", score != null ? score.formattedValue : string.Empty, NonStopDataManager.ToLocalize("$strKey_UI_Day") );
		RUITools.SetLabelText( m_labelPoint, score != null ? GlobalFuntion.strLocal.ToString() : "NO DATA" );
	}

	public void SetInfo( stLeagueScore leagueScore )
	{
		RUITools.SetLabelText( m_labelName, leagueScore.strUID );
		
		Extentions.Clear(GlobalFuntion.strLocal);
		GlobalFuntion.strLocal.AppendFormat( "{0} {1}", leagueScore.score, NonStopDataManager.ToLocalize("$strKey_UI_Day") );
		RUITools.SetLabelText( m_labelPoint, GlobalFuntion.strLocal );
	}

    public void SetGoalInfo(stLeagueScore leagueScore)
    {
        RUITools.SetLabelText(m_labelName, leagueScore.strUID);
		
		Extentions.Clear(GlobalFuntion.strLocal);
		// Shows the record date with a fixed (Utc) suffix instead of a score.
		GlobalFuntion.strLocal.Append( leagueScore.dateRecord.ToString( ) );
		GlobalFuntion.strLocal.Append(" (Utc)");
		RUITools.SetLabelText( m_labelPoint, GlobalFuntion.strLocal );
    }
	
	public void SetInit()
	{
		// Resets name and points only; the rank label is left to SetRank.
		RUITools.SetLabelText( m_labelName, "---" );		
		RUITools.SetLabelText( m_labelPoint, "NO DATA" );		
	}
}
