/*
 * Popup that tells the player how many monsters were hunted and what reward was earned while
 * resting. SetInfo stores the count, the reward and the callback, and fills both labels from
 * localized format strings. Closing through CloseWindow hands the stored count and full reward to
 * the callback.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIRestBonusReward : UIPopUp
{
	//UI	>>>>>>>>>>>>>>>>>>>>>>>	
    public UILabel m_labelDescription;
    public UILabel m_labelRewardInfo;
	//UI	<<<<<<<<<<<<<<<<<<<<<<<

    private int m_nMonsterCount;
    private double m_dReward;

    //Event	>>>>>>>>>>>>>>>>>>>>>>>
    private NonStopEventListenerIntDoubleParam OnRestBonusRewardEvent;
    //Event	<<<<<<<<<<<<<<<<<<<<<<<

    //Abstract Function	>>>>>>>>>>>>>>>>>>>>>>>
	public override UI_ID GetPopUIID( ) { return UI_ID.UI_REST_BONUS_REWARD; }				//팝업 UI ID 구하기
    //Abstract Function	<<<<<<<<<<<<<<<<<<<<<<<

    //로컬라이즈 =============================================================
	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Welcom");
	}
	
    //UI =====================================================================
	public void SetInfo( PlayerGameInfo gameInfo, int nHunterMonsterCount, double dReward, NonStopEventListenerIntDoubleParam rewardEvent )
	{
        m_nMonsterCount = nHunterMonsterCount;
        m_dReward       = dReward;
        OnRestBonusRewardEvent = rewardEvent;

        RUITools.SetLabelText( m_labelDescription, string.Format( NonStopDataManager.ToLocalize( "$strKey_UI_RestBonus_Description" ), TelrariaFuntion.PositionalNumber(nHunterMonsterCount) ) );
        // Only the shown reward is truncated to its integer part, e.g. 1234.9 is shown from 1234,
        // while the callback still gets 1234.9.
        RUITools.SetLabelText( m_labelRewardInfo,  string.Format( NonStopDataManager.ToLocalize( "$strKey_UI_RestBonus_RewardInfo" ), UIFuntion.GetMeasureString(System.Math.Truncate(dReward)) ) );
	}

    //Event Callback	>>>>>>>>>>>>>>>>>>>>>>>	
    //닫기
    public override void CloseWindow()
    {
        // The callback fires after the base close has run.
        base.CloseWindow();

        if ( OnRestBonusRewardEvent != null )
            OnRestBonusRewardEvent( m_nMonsterCount, m_dReward );
    }
    //Event Callback	<<<<<<<<<<<<<<<<<<<<<<<
}
