/*
 * Walks the player through the item menu and the automatic potion setting in adventure mode. Init
 * queues four steps in order. Each click on the lead performs that step's UI action and calls
 * OnNext, except the first dialogue click, which starts a wait that OnUpdate uses to grant 30
 * potions and 30 holy bullets. End closes the menus and records completion.
 */
using static nonstopCommon.CommDefine;
using UnityEngine;


public class TutorialLeadPotion : TutorialLead
{
	UIAdventureMode	m_UIAdventureMode;

	/// <summary>
	/// Starts true so OnUpdate grants nothing before the first dialogue click clears it; it is set
	/// back to true right after the grant.
	/// </summary>
	bool	m_bShowGetItemEffect	= true;

	public TutorialLeadPotion() : base()
	{
	}


	// 튜토리얼 시작 관리
	public override TutorialLeadType GetTutorialLeadType()
	{
		return TutorialLeadType.TLT_HolyAndPotion;
	}


	public override void Init(UITutorialLead questLead, UIManager uiManager, UIMode uiMode, Transform tranButton)
	{
		base.Init(questLead, uiManager, uiMode, tranButton);

		// 자동 물약 설명
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_HolyAndPotionDescription, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_ItemMenu_Speech_01"), true));

		// 아이템 메뉴 클릭하기
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_ItemMenuClick, new Vector3(88.0f, -608.0f, 0.0f), string.Empty, false));

		// 아이템 창을 살펴보기
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_ItemMenuDescription, Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_ItemMenu_Speech_02"), true));

		// 자동 물약 퍼센트 설정하기
		m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_Potion40PercentClick, new Vector3(-24.0f, -225.0f, 0.0f), string.Empty, false));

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

		// Fires only after the description click, which set m_fWaitTime to 2.0 and cleared the
		// flag. The grant happens on the first update that finds the wait below 1.5 while still in
		// this phase.
		if (m_eCurLeadPhase == TutorialLeadPhase.TLP_HolyAndPotionDescription &&
			m_fWaitTime < 1.5f && m_bShowGetItemEffect == false)
		{
			// 지급 받은 아이템 개수 출력
			GameItemInfo	potionItemInfo	= UnitySingleton<PlayerGameInfo>.Instance.GetPotionItem();
			potionItemInfo.AddCount(30);
			GameItemInfo	holyItemInfo	= UnitySingleton<PlayerGameInfo>.Instance.GetHolyBulletItem();
			holyItemInfo.AddCount(30);

			// Both pooled effects are parented to the lead's transform at fixed local positions, y
			// -229 and y -360.
			GameObject	go	= EffectManager.AddEffectInPool("FX_UI_tutorial_item", m_getTutorialLead.transform);
			go.transform.localPosition	= new Vector3(291.0f, -229.0f, 0.0f);

			go	= EffectManager.AddEffectInPool("FX_UI_tutorial_item", m_getTutorialLead.transform);
			go.transform.localPosition	= new Vector3(291.0f, -360.0f, 0.0f);

			m_bShowGetItemEffect	= true;
		}
	}


	// 메인 버튼이 활성화 되었을때
	public override void OnShowButton()
	{
		base.OnShowButton();
	}

	
	// 튜토리얼 리드 UITutorialQuestLead 에서 대화창을 누르면 들어옴
	public override void OnClickTutorialLead()
	{
		if (m_eCurLeadPhase == TutorialLeadPhase.TLP_HolyAndPotionDescription)
		{
			// 조금 딜레이 준다음에 버튼 클릭을 받도록 한다
			m_fWaitTime			= 2.0f;
			// Returning skips OnNext, and clearing the flag arms the grant in OnUpdate.
			m_bShowGetItemEffect= false;
			return;
		}
		else if (m_eCurLeadPhase == TutorialLeadPhase.TLP_ItemMenuClick)
			m_UIAdventureMode.OpenItem();

		else if (m_eCurLeadPhase == TutorialLeadPhase.TLP_Potion40PercentClick)
		{
			((UIItemWindow)m_UIAdventureMode.m_UIInfoWindow[2]).m_UIItemBuyPotion.SetToggleCheck(1);
			// The window toggle and the stored player setting both get index 1, so the UI and the
			// saved value match.
			UnitySingleton<PlayerGameInfo>.Instance.SetAutoPotionRateIndex(1);
		}

		OnNext();
	}


	protected override void End()
	{
		m_UIAdventureMode.OnCloseAllMenu();

		// 배운 튜토리얼 정보 체크
		UnitySingleton<PlayerGameInfo>.Instance.SetTutorialComplete(FirstTutorialPhase.FTP_HolyAndPotion);
	}
}
