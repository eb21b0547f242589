/*
 * Runs the reward box popup. Init stores the open and save listeners and wires the chest button.
 * SetInfo takes the caller's reward list, clears the opened-item list and shows the remaining
 * count. Each chest click shows and reports the first reward. After 5 seconds without a click or a
 * press, Update calls OnRewardSave, which passes the whole list to the save listener and closes
 * the popup.
 */
using System.Collections.Generic;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;

public class UIRewardBox : UIPopUp
{
	List<CItemBaseInfo> m_listStageRewardItem;
	public UIRewardBoxList m_RewardBoxList;

	public UILabel m_labelRemainCount;
	public UIButtonPressed m_btnPressed;

	float m_fAutoCloseWaitTime;

	[SerializeField]
	NonStopEventListenerCItemBaseInfoParam OnRewardBoxOpenEvent = null;
	[SerializeField]
	NonStopEventListenerRewardItemInfoParam OnRewadSaveEvent = null;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_REWARD_BOX;
	}

	protected override void Awake()
	{
		base.Awake();

		m_RewardBoxList.Init();
	}

	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_RewardBox_Description");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_RewardBox_RemainBoxCount");
        m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_RewardBox_Name");
	}

	public override int SetPosAndDepth(Vector3 pos, int depth)
	{
		int depthRange = base.SetPosAndDepth(pos, depth);

		return depthRange;
	}

	public void Init(NonStopEventListenerCItemBaseInfoParam rewardBoxOpenEvent, NonStopEventListenerRewardItemInfoParam rewadSaveEvent)
	{
		OnRewardBoxOpenEvent = rewardBoxOpenEvent;
		OnRewadSaveEvent = rewadSaveEvent;

        m_btnPressed.SetEvent(new NonStopEventListener(OnClickChest));
	}
	
	public void SetInfo(List<CItemBaseInfo> listStageRewardItem)
	{
		// The list is stored by reference, so changes made by the caller or by the open listener
		// show here.
		m_listStageRewardItem = listStageRewardItem;
		
		m_RewardBoxList.InitData();
		SetNextRewardBox();
	}

	void SetNextRewardBox()
	{
		RUITools.SetLabelText(m_labelRemainCount, m_listStageRewardItem.Count);

        m_fAutoCloseWaitTime = 5.0f;
	}
    
	void Update()
	{
		if (IsClosing())
		{
			return;
		}
		
		// Counts down on scaled time, so a time scale of 0 pauses the auto-close.
		m_fAutoCloseWaitTime -= Time.deltaTime;
		if(m_fAutoCloseWaitTime <= 0)
		{
			OnRewardSave();
		}
	}
		
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
            m_fAutoCloseWaitTime = 5.0f;
		}
	}
	
	public void OnClickChest()
	{
		// Nothing happens without an open listener or with an empty list.
		if (OnRewardBoxOpenEvent != null && m_listStageRewardItem.Count > 0)
		{
			m_RewardBoxList.SetInfo(m_listStageRewardItem[0]);
			OnRewardBoxOpenEvent(m_listStageRewardItem[0]);
			// The count is written after the listener runs, so any change it made to the list is
			// shown.
			RUITools.SetLabelText(m_labelRemainCount, m_listStageRewardItem.Count);

			// 다음 상자 세팅으로 넘어간다.
            SetNextRewardBox();
		}
	}
	
	public void OnRewardSave()
	{
		if (OnRewadSaveEvent != null)
		{
			OnRewadSaveEvent(m_listStageRewardItem);
		}
		Close();
	}
	
	public void ShowClearEffect()
	{
		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_quest_clear", false);
        EffectManager.AddEffectInPool("FX_UI_quest_Sucsess", this.transform.position, Quaternion.identity);
    }
}
