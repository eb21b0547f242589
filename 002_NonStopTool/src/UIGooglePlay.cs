/// <summary>
/// Popup with two buttons that open the SocialManager leaderboard and achievement views; it
/// localizes two titles and keeps no state.
/// </summary>
public class UIGooglePlay : UIPopUp
{
	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_GOOGLE_PLAY;
	}

	protected override void SetLocalize()
	{
		this.m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_LeaderBoard_Name");
		this.m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Achievement_Name");
	}

	public void OnClickLeaderBoard()
	{
		UnitySingleton<SocialManager>.Instance.ShowLeaderBoardUI();
	}

	public void OnClickAchievement()
	{
		UnitySingleton<SocialManager>.Instance.ShowAchievementUI();
	}
}
