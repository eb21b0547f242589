/*
 * Runs the five-step rebirth tutorial in adventure mode: an intro dialogue, a menu click, then
 * three tip dialogues. Init queues the steps in display order. Every click on the lead calls
 * OnNext, and only the menu-click step also opens the revival window first. End records the
 * tutorial as complete without closing menus.
 */
using static nonstopCommon.CommDefine;
using UnityEngine;


public class TutorialLeadRebirth : TutorialLead
{
	UIAdventureMode	m_UIAdventureMode;

	public TutorialLeadRebirth() : base()
	{
	}


	// 튜토리얼 시작 관리
	public override TutorialLeadType GetTutorialLeadType()
	{
		return TutorialLeadType.TLT_Rebirth;
	}


	public override void Init(UITutorialLead questLead, UIManager uiManager, UIMode uiMode, Transform tranButton)
	{
		base.Init(questLead, uiManager, uiMode, tranButton);

		// 여신의 서약
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_RebirthInfo, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Rebirth_Speech_01"), true));

		// 여신 스킬 메뉴 클릭
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_RebirthMenuClick, new Vector3(269.0f, -608.0f, 0.0f), string.Empty, false));

		// 반드시 세팅하기 설명
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_RebirthTip1, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Rebirth_Speech_02"), true));

		// 여신스킬초기화 설명
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_RebirthTip2, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Rebirth_Speech_03"), true));

		// 프리셋 설명
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_RebirthTip3, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Rebirth_Speech_04"), true));

		// The direct cast throws if uiMode is not a UIAdventureMode, so this lead works only with
		// that mode.
		m_UIAdventureMode	= (UIAdventureMode)uiMode;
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
		// No branch returns early, so each click advances exactly one step.
		if (m_eCurLeadPhase == TutorialLeadPhase.TLP_RebirthMenuClick)
			m_UIAdventureMode.OpenRevival();

		OnNext();
	}


	protected override void End()
	{
		// 배운 튜토리얼 정보 체크
		UnitySingleton<PlayerGameInfo>.Instance.SetTutorialComplete(FirstTutorialPhase.FTP_Rebirth);
	}
}
