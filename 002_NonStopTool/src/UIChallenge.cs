/*
 * Runs the challenge popup and two gauges toward box rewards at 5 and 10 successes. SetInfo keeps
 * the PlayerGameInfo, fills the list and draws the gauges. RefreshChallengeInfo and both reward
 * clicks read that stored object, so SetInfo must come first. List reward clicks reach the Init
 * listener through OnChallengeReward.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIChallenge : UIPopUp
{
	private PlayerGameInfo m_getPlayerGameInfo;

	public UIQuestList m_ChallengeList;

	public UIProgressBar m_progress5;

	public UILabel m_label5;

	public UIProgressBar m_progress10;

	public UILabel m_label10;

	private NonStopEventListenertQuestInfoParam OnChallengeRewardEvent;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_CHALLENGE;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_ChallengeList.Init();
	}

	protected override void SetLocalize()
	{
		this.m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Challenge_Name");
		this.m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Challenge_Description");
	}

	public void Init(NonStopEventListenertQuestInfoParam challengeRewardEvent)
	{
		this.OnChallengeRewardEvent = challengeRewardEvent;
		this.m_ChallengeList.Init(new NonStopEventListenertQuestInfoParam(this.OnChallengeReward));
	}

	public void SetInfo(PlayerGameInfo gameInfo)
	{
		this.m_getPlayerGameInfo = gameInfo;
		this.m_ChallengeList.SetItemData(this.m_getPlayerGameInfo.GetChallengeInfo());
		this.UpdateGuardianBoxGage();
	}

	public void RefreshChallengeInfo()
	{
		this.m_ChallengeList.UpdateList();
		this.UpdateGuardianBoxGage();
	}

	/// <summary>
	/// Each bar is the success count over its target, so 3 successes give 3 / 5 = 0.6 on the first
	/// bar and the label "3/5". Float division keeps the fraction.
	/// </summary>
	private void UpdateGuardianBoxGage()
	{
		float value = this.m_getPlayerGameInfo.GetCurChallengeSucess5Count() / 5f;
		this.m_progress5.value = value;
		value = this.m_getPlayerGameInfo.GetCurChallengeSucess10Count() / 10f;
		this.m_progress10.value = value;
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(this.m_getPlayerGameInfo.GetCurChallengeSucess5Count().ToString());
		GlobalFuntion.strLocal.Append("/5");
		RUITools.SetLabelText(this.m_label5, GlobalFuntion.strLocal);
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(this.m_getPlayerGameInfo.GetCurChallengeSucess10Count().ToString());
		GlobalFuntion.strLocal.Append("/10");
		RUITools.SetLabelText(this.m_label10, GlobalFuntion.strLocal);
	}

	private void OnChallengeReward(QuestInfo questInfo)
	{
		if (this.OnChallengeRewardEvent != null)
		{
			this.OnChallengeRewardEvent(questInfo);
		}
	}

	public void OnClickReward5()
	{
		// Clicks below the target count are ignored. This button passes 1 to RewardItem; the
		// 10-success button passes 5.
		if (this.m_getPlayerGameInfo.GetCurChallengeSucess5Count() < 5)
		{
			return;
		}
		this.RewardItem(1);
	}

	public void OnClickReward10()
	{
		if (this.m_getPlayerGameInfo.GetCurChallengeSucess10Count() < 10)
		{
			return;
		}
		this.RewardItem(5);
	}

	/// <summary>
	/// Asks PlayerGameInfo for the items for argument n. A null or empty result opens nothing;
	/// otherwise the count-reward popup lists them.
	/// </summary>
	private void RewardItem(int n)
	{
		List<ItemInfo> list = this.m_getPlayerGameInfo.ChallengeSucessCountReward(n);
		if (list == null || list.Count == 0)
		{
			return;
		}
		UIChallengeCountReward uIChallengeCountReward = (UIChallengeCountReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_CHALLENGE_COUNT_REWARD, false);
		uIChallengeCountReward.SetInfo(list);
	}
}
