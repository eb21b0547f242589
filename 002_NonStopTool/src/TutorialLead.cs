using static nonstopCommon.CommDefine;
using UnityEngine;

/// <summary>
/// Base for guided tutorials. Steps are looked up by phase, and the phase advances by incrementing
/// the enum, so step phases must be consecutive enum values.
/// </summary>
public abstract class TutorialLead
{
    protected UITutorialLead m_getTutorialLead;
    protected UIManager m_getUIManager;
    protected UIMode m_getUIMode;
    protected Transform m_TranButton;

    protected struct stTutorialStep
    {
        public TutorialLeadPhase m_ePhase; // Tutorial 진행 단계.
        public Vector3 m_vButtonLocalPos; // 버튼 Local Position.
        public string m_strTutorialDescription; // Tutorial 단계 별 설명.
        public bool bOnlySpeech;    // 말풍선만 열어주고 버튼은 필요없는 단계.
    }    
    protected TutorialLeadPhase m_eCurLeadPhase; // 현재 진행중인 단계.

    protected float m_fWaitTime;

    /// <summary> Event </summary>
    NonStopEventListener OnShowNpcDescriptionEvent; // Lead 진행 단계에 따른 옆 NPC의 설명 호출.
    NonStopEventListener OnTutorialLeadEndEvent; // Lead 종료.

    public abstract TutorialLeadType GetTutorialLeadType();
    protected System.Collections.Generic.List<stTutorialStep> m_listTutorialStep = new System.Collections.Generic.List<stTutorialStep>();

    protected stTutorialStep CreateQuestStepData(TutorialLeadPhase ePhase, Vector3 vPos, string strDescriptoin, bool bOnlySpeech = false)
    {
        stTutorialStep step;

        step.m_ePhase = ePhase;
        step.m_vButtonLocalPos = vPos;
        step.m_strTutorialDescription = strDescriptoin;
        step.bOnlySpeech = bOnlySpeech;

        return step;
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public virtual void Init(UITutorialLead questLead, UIManager uiManager, UIMode uiMode, Transform tranButton)
    {
        m_getTutorialLead = questLead;
        m_getUIManager = uiManager;
        m_getUIMode = uiMode;

        m_TranButton = tranButton;
    }

    // Event 설정.
    public void SetEvent(NonStopEventListener showNpcDescriptionEvent, NonStopEventListener questLeadEndEvent)
    {
        OnShowNpcDescriptionEvent = showNpcDescriptionEvent;
        OnTutorialLeadEndEvent = questLeadEndEvent;
    }

    public virtual void OnStart(TutorialLeadPhase leadPhase)
    {
        m_eCurLeadPhase = leadPhase;
    }

    /// <summary>
    /// A positive m_fWaitTime schedules an automatic OnNext once it counts down to zero or below.
    /// </summary>
    public virtual void OnUpdate()
    {
        if (m_fWaitTime <= 0f)
            return;

        m_fWaitTime -= Time.deltaTime;

        if (m_fWaitTime <= 0f)
            OnNext();
    }

    protected virtual void End()
    {
        // 각 Mode 별 마무리 작업.
    }

    /// <summary> TutorialLead 버튼 보이기 </summary>
    public virtual void OnShowButton()
    {
        stTutorialStep step = GetCurTutorialStep();

        if (step.m_ePhase == TutorialLeadPhase.TLP_None)
            return;

        // Speech-only steps have no button, so they act as if clicked straight away.
        if (step.bOnlySpeech)   // 말풍선만 여는 단계이면
        {
            OnClickTutorialLead();
        }             
        else    // 버튼을 눌러야 하는 단계이면.
        {
            RUITools.SetActive(m_TranButton, true);
            m_TranButton.localPosition = step.m_vButtonLocalPos;            
        }
    }

    /// <summary> TutorialLead 버튼 클릭 </summary>
    public virtual void OnClickTutorialLead() { }   // 각 Mode 별로 재오버라이딩 해서 사용한다.

    /// <summary> TutorialLead 진행 단계를 한 단계 다음으로 넘겨준다.(버튼을 클릭하면 한단계씩 증가.) </summary>
    public virtual void OnNext()
    {
        // Increments the enum. The tutorial ends at the first phase that has no step, even if
        // later phases do have steps.
        ++m_eCurLeadPhase;

        // 다음 단계의 Tutorial정보가 없으면 종료한다.
        if (IsHaveTutorialLead() == false)
        {
            End();

            if (OnTutorialLeadEndEvent != null)
                OnTutorialLeadEndEvent();
        }
        else
        {
            if (OnShowNpcDescriptionEvent != null)
                OnShowNpcDescriptionEvent();
        }
    }

    /// <summary>
    /// 진행할 Tutorial 단계가 존재하는가?
    /// </summary>
    protected bool IsHaveTutorialLead()
    {
        int nCount = m_listTutorialStep.Count;
        for (int i = 0; i < nCount; i++)
        {
            if (m_listTutorialStep[i].m_ePhase == m_eCurLeadPhase)
                return true;
        }

        return false;
    }

    public string GetCurNpcDescription()
    {
        int nCount = m_listTutorialStep.Count;
        for (int i = 0; i < nCount; i++)
        {
            if (m_listTutorialStep[i].m_ePhase == m_eCurLeadPhase)
                return m_listTutorialStep[i].m_strTutorialDescription;
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns a TLP_None step when the phase has no entry, which callers treat as nothing to show.
    /// </summary>
    protected stTutorialStep GetCurTutorialStep()
    {
        int nCount = m_listTutorialStep.Count;
        for (int i = 0; i < nCount; i++)
        {
            if (m_listTutorialStep[i].m_ePhase == m_eCurLeadPhase)
                return m_listTutorialStep[i];
        }

        stTutorialStep none;

        none.m_ePhase = TutorialLeadPhase.TLP_None;
        none.m_vButtonLocalPos = Vector3.zero;
        none.m_strTutorialDescription = string.Empty;
        none.bOnlySpeech = false;

        return none;
    }
}
