/*
 * Runs the scripted training tutorial on top of the adventure and survival UIs. Each TutorialInfo
 * phase pairs an enum with a highlight object, a list of dialogue keys, and the indexes at which
 * the player rather than the NPC speaks. ActiveTutorialPhase finds the phase and shows its first
 * line, and each dialogue click advances it; when the lines run out, the phase's target button is
 * revealed and highlighted with an effect. Clicking that button reports the phase through the
 * owner's event, performs the real action on the adventure UI and hides the highlight. SetEvent,
 * SetUIMode and InitPlayerUnitInfo are needed before buttons are shown or clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TutorialInfo
{
	public TutorialPhase m_ePahse;
	public GameObject m_obj;

	public string[] m_TutorialDescription;
	public int		[] m_PlayerTalkIndex;
	
	/// <summary>
	/// Index of the next line to hand out. GetTutorialDescription advances it, and Init resets it
	/// to 0.
	/// </summary>
	int m_nDescriptionIndex;

	public void Init()
	{
		SetActive(false);
		m_nDescriptionIndex = 0;
	}

	public void SetActive(bool bActive, GameObject objTarget = null)
	{
		RUITools.SetActive(m_obj, bActive);

		if(m_obj != null && objTarget != null)
		{
			// Moves the phase's highlight object onto the target so it overlaps the button being
			// taught.
			m_obj.transform.position = objTarget.transform.position;
		}
	}

	public string GetTutorialDescription()
	{
		if(m_nDescriptionIndex >= m_TutorialDescription.Length)
		{
			return string.Empty;
		}

		// Post-increment returns the current line, then advances. Once all lines are used, the
		// empty string signals the end.
		return m_TutorialDescription[m_nDescriptionIndex++];
	}

	public bool IsPlayerTalk()
	{
		for(int i = 0; i < m_PlayerTalkIndex.Length; ++i)
		{
			// Compares against the index of the line about to be read, so this must be called
			// before GetTutorialDescription; for example, with m_PlayerTalkIndex {1}, the second
			// line goes to the player.
			if(m_nDescriptionIndex == m_PlayerTalkIndex[i])
			{
				return true;
			}
		}

		return false;
	}
}

/**
* @class    UITrainingMode
* @ingroup	KorGame
* @brief    UITrainingMode(상원의 집) 조작을 위한 인터페이스
*/
public class UITrainingMode : UIMode
{
	public Camera m_cameraTutorial;
	public Camera m_cameraUIEffectTutorial;

	UIAdventureMode m_UIAdventureMode;
	UISurvivalMode m_UISurvivalMode;

	// Training Description
	public TutorialInfo[] m_TutorialPhaseInfo;
	TutorialInfo	m_CurTutorialPhaseInfo;
	public GameObject m_NPCAndDescription;

	public GameObject m_objNPC;
	public UILabel m_labelNPCDescription;
	public GameObject m_objPlayer;
	public UILabel m_labelPlayerTalk;

	// Effect
	public GameObject m_objEffectPrefabs;
	Transform m_tranEffect;

	// Skip
	public GameObject m_objSkip;

	// Active
	bool m_bActive;

	// Event
	NonStopEventListeneTrainingPhaseParam OnTrainingPhaseOnClickEvent = null;
	NonStopEventListenerIntParam OnUseSkillEvent = null;
	NonStopEventListener OnTrainingSkipEvent = null;

	protected override void Awake()
	{
		base.Awake();

		// Fixed depths draw the tutorial camera above lower-depth cameras, with its effect camera
		// on top.
		m_cameraTutorial.depth = 9;
		m_cameraUIEffectTutorial.depth = 10;

		int nPhaseCount = m_TutorialPhaseInfo.Length;
		for(int i = 0; i < nPhaseCount; ++i)
		{
			m_TutorialPhaseInfo[i].Init();
		}

		SetActiveTutorialDescriptoin(false);
	}

	protected override void SetLocalize()
	{

	}

	protected override void OnLanguageChangeMode()
	{

	}

	public override void InitUI(UIManager uiManager)
	{
		base.InitUI(uiManager);

	}

	// Set info
	public void SetEvent(NonStopEventListeneTrainingPhaseParam trainingPhaseOnClickEvent, NonStopEventListenerIntParam useSkillEvent, NonStopEventListener skipEvent)
	{
		OnTrainingPhaseOnClickEvent = trainingPhaseOnClickEvent;
		OnUseSkillEvent = useSkillEvent;
		OnTrainingSkipEvent = skipEvent;
	}

	public override void InitPlayerUnitInfo(PlayerUnitInfo unitInfo, GAME_MODE_TYPE eGameModeType)
	{
		base.InitPlayerUnitInfo(unitInfo, eGameModeType);

		CreateEffect();
	}

	public void SetUIMode(UIAdventureMode uiAdventureMode, UISurvivalMode uiSurvivalMode)
	{
		m_UISurvivalMode = uiSurvivalMode;
		m_UIAdventureMode = uiAdventureMode;
		RUITools.SetActive(m_objSkip, true);
	}

	private void CreateEffect()
	{
		// One effect instance is made per InitPlayerUnitInfo call and is reparented to whichever
		// highlight is shown.
		m_tranEffect = ((GameObject)GameObject.Instantiate(m_objEffectPrefabs)).transform;
		RUITools.SetActive(m_tranEffect, false);
	}

	// Effect
	private void ShowEffect(GameObject obj)
	{
		if(obj == null) return;

		// Reparenting and resetting the local transform centers the effect on the target at its
		// scale.
		m_tranEffect.parent		= obj.transform;
		m_tranEffect.localPosition	= Vector3.zero;
		m_tranEffect.localRotation	= Quaternion.identity;
		m_tranEffect.localScale		= Vector3.one;
		RUITools.SetActive(m_tranEffect, true);
	}

	private void HideEffect()
	{
		RUITools.SetActive(m_tranEffect, false);
	}

	// Tutorial
	public void ActiveTutorialPhase(TutorialPhase ePhase)
	{
		int nPhaseCount = m_TutorialPhaseInfo.Length;
		for(int i = 0; i < nPhaseCount; ++i)
		{
			TutorialInfo info = m_TutorialPhaseInfo[i];
			if(info.m_ePahse == ePhase)
			{
				m_CurTutorialPhaseInfo = info;
				ShowTutorialDescription(m_CurTutorialPhaseInfo);
				// If no phase matches, nothing changes and m_bActive keeps its old value.
				m_bActive = true;
				return;
			}
		}
	}

	private void DeactiveTutorialPhase(TutorialPhase ePhase)
	{
		int nPhaseCount = m_TutorialPhaseInfo.Length;
		for(int i = 0; i < nPhaseCount; ++i)
		{
			TutorialInfo info = m_TutorialPhaseInfo[i];
			if(info.m_ePahse == ePhase)
			{
				RUITools.SetActive(info.m_obj, false);
				return;
			}
		}
	}

	// Description
	private bool ShowTutorialDescription(TutorialInfo info)
	{
		// Read before GetTutorialDescription advances the index; see IsPlayerTalk.
		bool bPlayerTalk = info.IsPlayerTalk();
		string strDescription = info.GetTutorialDescription();
		if(strDescription == string.Empty)
		{
			// With no lines left, the phase's button is shown instead, and false tells the caller
			// the dialogue is over.
			ActiveButton();
			return false;
		}

		SetActiveTutorialDescriptoin(true, !bPlayerTalk, bPlayerTalk);
		// Both labels get the text, but only the panel for the current speaker is visible.
		RUITools.SetLabelText(m_labelNPCDescription, NonStopDataManager.ToLocalize(strDescription));
		RUITools.SetLabelText(m_labelPlayerTalk, NonStopDataManager.ToLocalize(strDescription));
		return true;
	}

	private void SetActiveTutorialDescriptoin(bool bActive, bool bNPC = false, bool bPlayer = false)
	{
		RUITools.SetActive(m_NPCAndDescription, bActive);
		RUITools.SetActive(m_objNPC, bNPC);
		RUITools.SetActive(m_objPlayer, bPlayer);
	}

	public void OnClickSkip()
	{
		UIMessageBox messageBox = (UIMessageBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO);
		messageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Message_TrainingMode_Quit_Name"),
			NonStopDataManager.ToLocalize("$strKey_UI_Message_TrainingMode_Quit_Description"),
			NonStopDataManager.ToLocalize("$strKey_UI_Quit"),
			new NonStopEventListenerUIMessageBoxParam(StartSkip), null);
	}

	private void StartSkip(UIMessageBox box)
	{
		box.Close();

		// 이벤트를 전달한다.
		// Send the event.
		SetActiveTutorialDescriptoin(false);
		// Hides the current highlight and effect before notifying the owner, then removes the skip
		// button.
		OnPhaseInfoDone();
		if(OnTrainingSkipEvent != null)
		{
			OnTrainingSkipEvent();
		}

		HideSkip();
	}

	// 클릭하면
	// When you click
	public void OnClickSkill()
	{
		SendTutorialPhaseOnClickEvent(TutorialPhase.TP_SkillAttack);
		OnUseSkillEvent(0);
		OnPhaseInfoDone();
	}

	public void OnClickPotion()
	{
		SendTutorialPhaseOnClickEvent(TutorialPhase.TP_UsePotion);
		m_UIAdventureMode.m_UIPotionItem.OnClickUseItem();
		OnPhaseInfoDone();
	}

	public void OnClickHolyBullet()
	{
		SendTutorialPhaseOnClickEvent(TutorialPhase.TP_UseHolyBullet);
		m_UIAdventureMode.m_UIHolyBulletItem.OnClickToggleUseItem();
		OnPhaseInfoDone();
	}

	public void OnClickBossBattle()
	{
		SendTutorialPhaseOnClickEvent(TutorialPhase.TP_Boss);
		OnPhaseInfoDone();
	}

	public void OnClickCampsite()
	{
		SendTutorialPhaseOnClickEvent(TutorialPhase.TP_Done);
		OnPhaseInfoDone();
	}

	public void OnClickTutorialDescription()
	{
		// Each click shows the next line; the rest of this method runs only when the lines run
		// out.
		if(ShowTutorialDescription(m_CurTutorialPhaseInfo) == true)
		{
			return;
		}

		SetActiveTutorialDescriptoin(false);
		ActiveButton();

		// 설명이 끝나서 마을로 이동 시키는 버튼 활성화한다
		// Activate the button that moves to the village when the explanation is over
		if(m_CurTutorialPhaseInfo.m_ePahse == TutorialPhase.TP_Ready)
		{
			SendTutorialPhaseOnClickEvent(TutorialPhase.TP_Ready);
		}
	}

	private void ActiveButton()
	{
		// Phases not listed leave obj null, and the phase highlight is then shown where it already
		// is.
		GameObject obj = null;

		// 스킬 튜토리얼.
		// Skill tutorial.
		if(m_CurTutorialPhaseInfo.m_ePahse == TutorialPhase.TP_SkillAttack)
		{
			obj = m_UIAdventureMode.m_tranSkill[0].gameObject;
		}
		// 물약 튜토리얼
		// Potion tutorial.
		else if(m_CurTutorialPhaseInfo.m_ePahse == TutorialPhase.TP_UsePotion)
		{
			obj = m_UIAdventureMode.m_UIPotionItem.gameObject;
		}
		// 성수 튜토리얼
		// Holy tutorial.
		else if(m_CurTutorialPhaseInfo.m_ePahse == TutorialPhase.TP_UseHolyBullet)
		{
			obj = m_UIAdventureMode.m_UIHolyBulletItem.gameObject;
		}
		// 보스 튜토리얼
		// boss tutorial.
		else if(m_CurTutorialPhaseInfo.m_ePahse == TutorialPhase.TP_Boss)
		{
			obj = m_UIAdventureMode.m_objBossBtn;
			// The boss button is forced visible for the tutorial through ShowBossBtn.
			m_UIAdventureMode.ShowBossBtn(true, 1);
		}
		// 마을 튜토리얼
		// Campsite tutorial.
		else if(m_CurTutorialPhaseInfo.m_ePahse == TutorialPhase.TP_Done)
		{
			obj = m_UIAdventureMode.m_arrayMenuIcon[0];
		}

		m_CurTutorialPhaseInfo.SetActive(true, obj);
		RUITools.SetActive(obj, true);
		// The effect attaches to the phase highlight, which was just moved onto the target.
		ShowEffect(m_CurTutorialPhaseInfo.m_obj);
	}

	private void OnPhaseInfoDone()
	{
		m_CurTutorialPhaseInfo.SetActive(false);
		HideEffect();
	}

	IEnumerator NextWaitTime(TutorialPhase ePhase)
	{
		yield return new WaitForSeconds(0.5f);
		ActiveTutorialPhase(ePhase);
	}

	private void SendTutorialPhaseOnClickEvent(TutorialPhase type)
	{
		OnTrainingPhaseOnClickEvent(type);
		// Each reported click ends the current phase as seen by GetActive.
		m_bActive = false;
	}

	public void HideSkip()
	{
		RUITools.SetActive(m_objSkip, false);
	}

	public bool GetActive()
	{
		return m_bActive;
	}
}
