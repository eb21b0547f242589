/*
 * Ranking list row that highlights the player's own entry: SetMyRank switches between two
 * background objects and picks the colours of the name and point labels.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UIRankingItem : UIRankingBaseItem 
{
	//UI	>>>>>>>>>>>>>>>>>>>>>>>	
	public GameObject	m_objMy;
	public GameObject	m_objOther;
	//UI	<<<<<<<<<<<<<<<<<<<<<<<

	public override void SetInfo( stLeaderBoardInfo rankInfo )
	{
		base.SetInfo( rankInfo );
	}

    public void SetMyRank( bool bMyRank )
    {
        // Exactly one of m_objMy and m_objOther stays active.
        RUITools.SetActive( m_objMy, bMyRank );
		RUITools.SetActive( m_objOther, false == bMyRank );

        m_labelName.color = (bMyRank) ? TelrariaMath.GetColor(240.0f, 232.0f, 206.0f, 255.0f) : TelrariaMath.GetColor(176.0f, 170.0f, 148.0f, 255.0f);
        m_labelPoint.color = (bMyRank) ? TelrariaMath.GetColor(240.0f, 205.0f, 122.0f, 255.0f) : TelrariaMath.GetColor(240.0f, 232.0f, 206.0f, 255.0f);
    }
}
