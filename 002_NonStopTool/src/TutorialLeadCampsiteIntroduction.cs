/*
 * Runs the campsite introduction tutorial as a fixed list of phases registered in Init, which the
 * base class looks up by the current phase each time it advances. Speech-only steps carry a
 * localized line and a zero position; click steps carry a button position and an empty line.
 * Clicking the lead button in a click phase opens the matching campsite panel before advancing.
 * The menus hidden in Init come back on the artifact click, and the last phase marks the tutorial
 * complete and starts a battle through the CampsiteManager given to SetCampsiteManager.
 */
using static nonstopCommon.CommDefine;

public class TutorialLeadCampsiteIntroduction : TutorialLead
{
    /// <summary>
    /// Used only in the TLP_SurvivalModeStart branch of OnClickTutorialLead. SetCampsiteManager
    /// must have been called before that phase is clicked, or the call to OnBattleStart fails on
    /// null.
    /// </summary>
    CampsiteManager m_CampsiteManager;
    UICampsiteMode m_CampsiteUIMode;
    public bool m_bEnchantBrokenReward;

    public override TutorialLeadType GetTutorialLeadType()
    {
        return TutorialLeadType.TLT_CampsiteIntroduction;
    }

    public override void Init(UITutorialLead questLead, UIManager uiManager, UIMode uiMode, UnityEngine.Transform tranButton)
    {
        // The base stores uiMode in m_getUIMode, which is cast to UICampsiteMode below. Passing
        // any other UIMode type makes that cast throw, so this lead only works with the campsite
        // UI.
        base.Init(questLead, uiManager, uiMode, tranButton);

        // 순서 대로 Step을 넣어준다.
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_MenuIntroduction, UnityEngine.Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Campsite_Speech_02"), true));
        // The base OnNext moves to the next enum value with ++ and ends the lead as soon as that
        // value has no entry here. These phases must therefore follow each other in
        // TutorialLeadPhase with no gap. A step whose last argument is true is passed by
        // OnShowButton straight to OnClickTutorialLead, without showing the button.
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_InventoryClick, new UnityEngine.Vector3(-158f, -606f, 0f), string.Empty, false));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_InventoryIntroduction, UnityEngine.Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Campsite_Speech_04"), true));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_SkillClick, new UnityEngine.Vector3(158f, -606f, 0f), string.Empty, false));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_SkillIntroduction, UnityEngine.Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Campsite_Speech_05"), true));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_ArtifactClick, new UnityEngine.Vector3(290f, -606f, 0f), string.Empty, false));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_ArtifactIntroduction, UnityEngine.Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Campsite_Speech_06"), true));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_ArtifactIntroduction2, UnityEngine.Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Campsite_Speech_07"), true));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_CampSiteClick, new UnityEngine.Vector3(-29f, -606f, 0f), string.Empty, false));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_SurvivalModeIntroduction, UnityEngine.Vector3.zero, NonStopDataManager.ToLocalize("$strKey_UI_Tutorial_Campsite_Speech_08"), true));
        m_listTutorialStep.Add(CreateQuestStepData(TutorialLeadPhase.TLP_SurvivalModeStart, new UnityEngine.Vector3(0f, -389f, 0f), string.Empty, false));

        // 캠프 UI관리 클래스 캐스팅.
        m_CampsiteUIMode = (UICampsiteMode)m_getUIMode;

        // 메뉴 버튼 Disable.
        RUITools.SetActive(m_CampsiteUIMode.m_objMenuLeft, false);
        // The left, right and bottom menus stay hidden until OnClickTutorialLead handles
        // TLP_ArtifactClick, so the player can only use the lead button up to that point.
        RUITools.SetActive(m_CampsiteUIMode.m_objMenuRight, false);
        RUITools.SetActive(m_CampsiteUIMode.m_objMenuBottom, false);
    }
    
    public void SetCampsiteManager(CampsiteManager campMgr)
    {
        m_CampsiteManager = campMgr;
    }

    public override void OnStart(TutorialLeadPhase leadPhase)
    {
        base.OnStart(leadPhase);

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void OnShowButton()
    {
        base.OnShowButton();
    }

    public override void OnClickTutorialLead()
    {
        // Speech-only phases match none of these branches, so for them this method only advances
        // the phase.
        if (m_eCurLeadPhase == TutorialLeadPhase.TLP_InventoryClick)
        {
            m_CampsiteUIMode.OpenInventory();
        }
        else if (m_eCurLeadPhase == TutorialLeadPhase.TLP_SkillClick)
        {
            m_CampsiteUIMode.OpenSkill();
        }
        else if (m_eCurLeadPhase == TutorialLeadPhase.TLP_ArtifactClick)
        {
            m_CampsiteUIMode.OpenArtifact();

            // 메뉴 버튼 활성화.
            UICampsiteMode UICampsiteMode = (UICampsiteMode)m_getUIMode;
            RUITools.SetActive(UICampsiteMode.m_objMenuLeft, true);
            RUITools.SetActive(UICampsiteMode.m_objMenuRight, true);
            RUITools.SetActive(UICampsiteMode.m_objMenuBottom, true);
        }
        else if (m_eCurLeadPhase == TutorialLeadPhase.TLP_CampSiteClick)
        {
            m_CampsiteUIMode.OpenCampsite();
        }
        else if (m_eCurLeadPhase == TutorialLeadPhase.TLP_SurvivalModeStart)
        {
            // The campsite introduction is marked complete before OnBattleStart runs, so the
            // record is already set once the battle begins.
            PlayerGameInfo playerGameInfo = UnitySingleton<PlayerGameInfo>.Instance;

            playerGameInfo.SetTutorialComplete(FirstTutorialPhase.FTP_CampsiteIntroduction);
            m_CampsiteManager.OnBattleStart();
        }

        // Runs in every phase. When the incremented phase has no step, the base calls End and
        // raises the end event; otherwise it raises the NPC description event.
        OnNext();
    }

    /// <summary>
    /// Left empty, so ending the lead leaves the menus in whatever state OnClickTutorialLead last
    /// set.
    /// </summary>
    protected override void End()
    {
    }
}
