using static nonstopCommon.CommDefine;
using UnityEngine;


/// <summary>
/// Tutorial for upgrading armour: open hero info, press enchant on armour, then explain.
/// </summary>
public class TutorialLeadUnitEnchant : TutorialLead
{
	private UIAdventureMode	m_UIAdventureMode;

	public TutorialLeadUnitEnchant() : base()
	{
	}


	// 튜토리얼 시작 관리
	public override TutorialLeadType GetTutorialLeadType()
	{
		return TutorialLeadType.TLT_UnitEnchant;
	}


	public override void Init(UITutorialLead questLead, UIManager uiManager, UIMode uiMode, Transform tranButton)
	{
		base.Init(questLead, uiManager, uiMode, tranButton);

		// 장비 강화하기 설명, 이동.
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_UnitEnchant, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_UnitEnchant_Speech_01"), true));

		// 강화 메뉴 클릭하기
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_UnitEnchantClick, new Vector3(-269.0f, -602.0f, 0.0f), string.Empty, false));

		// 방어구 강하 하기 클릭
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_UnitEnchantDefenceClick, new Vector3(219.0f, -363.0f, 0.0f), string.Empty, false));
		
		// 장비 강화 설명
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_UnitEnchantDefenceDescriprion, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_UnitEnchant_Speech_02"), true));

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
		if (m_eCurLeadPhase == TutorialLeadPhase.TLP_UnitEnchantClick)
			m_UIAdventureMode.OpenHeroInfo();

		else if (m_eCurLeadPhase == TutorialLeadPhase.TLP_UnitEnchantDefenceClick)
		{
			// Index 0 of the info windows must be the hero info window opened by the previous
			// step, or this cast fails.
			UIEnchant	defenceIhancn	= ((UIHeroInfoWindow)m_UIAdventureMode.m_UIInfoWindow[0]).GetUIEnchant(MainAbilityType.MAT_Defence);
			defenceIhancn.OnClickEnchant();

			// 강화 될때 까지 시간이 걸린다 딜레이를 준다
			m_fWaitTime	= 1.0f;
			// Skips OnNext so the description step only starts after the wait, not on this click.
			return;
		}

		OnNext();
	}


	protected override void End()
	{
		// Closes the hero info window left open by the enchant steps.
		m_UIAdventureMode.OnCloseAllMenu();

		// 배운 튜토리얼 정보 체크
		UnitySingleton<PlayerGameInfo>.Instance.SetTutorialComplete(FirstTutorialPhase.FTP_UnitEnchant);
	}
}
