/*
 * Hosts one guided tutorial at a time. StartTutorialLead builds a TutorialLead for the requested
 * type, hands it this UI, the UI manager, the guided mode and the pointer button, and wires its
 * callbacks back here. Each frame the lead updates itself, and an optional timer closes the NPC
 * speech bubble automatically. The lead calls back to show its next NPC line or to end, which
 * hides this UI, clears the lead and notifies the caller.
 */
using UnityEngine;

public class UITutorialLead : UIMode
{
	TutorialLead m_CurTutorialLead;

	public Camera m_cameraTutorialLead;
	public Camera m_effectcameraTutorialLead;

	public GameObject m_objButton;

	public GameObject m_objNpc;
	public UILabel m_labelNpcDescription;

	public float m_fHideNpcTime = 0;

	bool m_bActive = false;

	// Event
	NonStopEventListener OnTutorialLeadEndEvent = null;

	protected override void Awake()
	{
		base.Awake();

		// Depths 800 and 801 draw above the training tutorial cameras at 9 and 10.
		m_cameraTutorialLead.depth = 800;
		
		if(m_effectcameraTutorialLead != null)
		{
			m_effectcameraTutorialLead.depth = 801;
		}
	}

	protected override void SetLocalize()
	{

	}

	protected override void OnLanguageChangeMode()
	{

	}

	private TutorialLead CreateTutorialLead(TutorialLeadType leadType)
	{
		if(leadType == TutorialLeadType.TLT_CampsiteIntroduction)
		{
			return new TutorialLeadCampsiteIntroduction();
		}
		else if(leadType == TutorialLeadType.TLT_UnitEnchant)
		{
			return new TutorialLeadUnitEnchant();
		}
		else if(leadType == TutorialLeadType.TLT_HolyAndPotion)
		{
			return new TutorialLeadPotion();
		}
		else if(leadType == TutorialLeadType.TLT_Rebirth)
		{
			return new TutorialLeadRebirth();
		}
		else if(leadType == TutorialLeadType.TLT_TokenPassive)
		{
			return new TutorialLeadTokenPassive();
		}

		// Unlisted types return null, and StartTutorialLead then returns null without activating.
		return null;
	}

	public TutorialLead StartTutorialLead(TutorialLeadType leadType, TutorialLeadPhase leadPhase, UIMode uiMode, NonStopEventListener endEvent)
	{
		m_CurTutorialLead = CreateTutorialLead(leadType);
		if(m_CurTutorialLead == null)
		{
			return null;
		}

		m_bActive = true;

		// Event
		OnTutorialLeadEndEvent = endEvent;

		m_CurTutorialLead.Init(this, m_getUIManager, uiMode, m_objButton.transform);
		m_CurTutorialLead.OnStart(leadPhase);
		m_CurTutorialLead.SetEvent(new NonStopEventListener(ShowNpcDescription), new NonStopEventListener(OnTutorialLeadEnd));

		ShowNpcDescription();

		return m_CurTutorialLead;
	}

	protected override void Update()
	{
		// Base Update is not called, so the ad button and back-key handling in UIMode do not run
		// here.
		if(m_CurTutorialLead == null)
		{
			return;
		}

		m_CurTutorialLead.OnUpdate();

		if(m_fHideNpcTime > 0)
		{
			m_fHideNpcTime -= Time.deltaTime;
			// When the countdown crosses zero, the NPC bubble closes as if clicked. The timer is
			// not reset, so it fires once.
			if(m_fHideNpcTime <= 0)
			{
				OnClickNpc();
			}
		}
	}

	private void ShowNpcDescription()
	{
		if(m_CurTutorialLead == null)
		{
			return;
		}

		string strDescription = m_CurTutorialLead.GetCurNpcDescription();
		if(strDescription == string.Empty)
		{
			// An empty line means the NPC has nothing to say, so the button is shown at once.
			OnClickNpc();
			return;
		}

		RUITools.SetActive(m_objNpc, true);
		RUITools.SetLabelText(m_labelNpcDescription, strDescription);
		RUITools.SetActive(m_objButton, false);
	}

	public void OnClickNpc()
	{
		RUITools.SetActive(m_objNpc, false);
		m_CurTutorialLead.OnShowButton();
	}

	public void OnClickTutorialLead()
	{
		RUITools.SetActive(m_objButton, false);
		m_CurTutorialLead.OnClickTutorialLead();
	}

	private void OnTutorialLeadEnd()
	{
		RUITools.SetActive(this, false);
		m_CurTutorialLead = null;
		m_bActive = false;

		// Event
		if(OnTutorialLeadEndEvent != null)
		{
			OnTutorialLeadEndEvent();
		}
	}

	public bool IsActive()
	{
		return m_bActive;
	}

	public TutorialLead GetCurTutorialLead()
	{
		return m_CurTutorialLead;
	}
}
