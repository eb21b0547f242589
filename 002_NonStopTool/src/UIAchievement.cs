/*
 * Shows the achievement popup. Awake prepares the list, and Init stores the caller's reward
 * listener and routes list reward clicks through OnQuestReward. SetInfo hands the quests to the
 * list, and RefreshQuestInfo redraws it after changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAchievement : UIPopUp
{
	public UIAchievementList m_AchievementList;

	private NonStopEventListenertQuestInfoParam OnQuestRewardEvent;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_ACHIEVEMENT;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_AchievementList.Init();
	}

	protected override void SetLocalize()
	{
		this.m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Achievement_Name");
	}

	public void Init(NonStopEventListenertQuestInfoParam questRewardEvent)
	{
		this.OnQuestRewardEvent = questRewardEvent;
		this.m_AchievementList.Init(new NonStopEventListenertQuestInfoParam(this.OnQuestReward));
	}

	public void SetInfo(List<QuestInfo> listQuest)
	{
		this.m_AchievementList.SetItemData(listQuest);
	}

	public void RefreshQuestInfo()
	{
		this.m_AchievementList.UpdateList();
	}

	private void OnQuestReward(QuestInfo questInfo)
	{
		// The caller's listener may be unset, in which case a reward click does nothing here.
		if (this.OnQuestRewardEvent != null)
		{
			this.OnQuestRewardEvent(questInfo);
		}
	}
}
