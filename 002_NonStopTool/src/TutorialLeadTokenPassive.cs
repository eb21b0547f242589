/*
 * Runs a four-step tutorial on passive tokens in the campsite: an intro dialogue, an
 * inventory-button click, a step that calls the inventory's OnClickRight, and a closing dialogue.
 * Each click on the lead performs the current step's UI action, if any, then calls OnNext. End
 * records completion.
 */
using static nonstopCommon.CommDefine;
using UnityEngine;


public class TutorialLeadTokenPassive : TutorialLead
{
	CampsiteManager	m_CampsiteManager;
	UICampsiteMode	m_CampsiteUIMode;

	public TutorialLeadTokenPassive() : base()
	{
	}


	// 튜토리얼 시작 관리
	public override TutorialLeadType GetTutorialLeadType()
	{
		return TutorialLeadType.TLT_TokenPassive;
	}
	

	public override void Init(UITutorialLead questLead, UIManager uiManager, UIMode uiMode, Transform tranButton)
	{
		base.Init(questLead, uiManager, uiMode, tranButton);

		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_TokenPassiveInfo, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_TokenPassive_Speech_01"), true));
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_TokenPassiveInventoryClick, new Vector3(-158.0f, -606.0f, 0.0f), string.Empty, false));
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_TokenPassiveRightClick, new Vector3(330.0f, 294.0f, 0.0f), string.Empty, false));
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_TokenPassiveDescription, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_TokenPassive_Speech_02"), true));

		// Casts the inherited m_getUIMode rather than the uiMode argument, after base.Init has
		// run; the cast throws if the mode is not a UICampsiteMode.
		m_CampsiteUIMode		= (UICampsiteMode)m_getUIMode;
	}


	/// <summary>
	/// Stores the campsite manager passed by the caller; Init does not set it.
	/// </summary>
	public void SetCampsiteManager(CampsiteManager campMgr)
	{
		m_CampsiteManager	= campMgr;
	}


	// 'Init' 함수 호출 이후
	public override void OnStart(TutorialLeadPhase leadPhase)
	{
		base.OnStart(leadPhase);
	}


	public override void OnUpdate()
	{
		base.OnUpdate();
	}


	// 메인 버튼이 활성화 되었을때
	public override void OnShowButton()
	{
		base.OnShowButton();
	}

	
	// 튜토리얼 리드 UITutorialQuestLead 에서 대화창을 누르면 들어옴
	public override void OnClickTutorialLead()
	{
		// Phases run in Init order, so OpenInventory runs one click before
		// m_UIInventory.OnClickRight is called.
		if (m_eCurLeadPhase == TutorialLeadPhase.TLP_TokenPassiveInventoryClick)
			m_CampsiteUIMode.OpenInventory();
		else if (m_eCurLeadPhase == TutorialLeadPhase.TLP_TokenPassiveRightClick)
			m_CampsiteUIMode.m_UIInventory.OnClickRight();

		OnNext();
	}


	protected override void End()
	{
		// 배운 튜토리얼 정보 체크
		UnitySingleton<PlayerGameInfo>.Instance.SetTutorialComplete(FirstTutorialPhase.FTP_TokenPassive);
	}
}
