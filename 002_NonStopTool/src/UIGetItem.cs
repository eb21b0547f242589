/*
 * Flies one pickup icon, or a text label when there is no item data, from a start point to an end
 * point. SetInfo loads the stGetItemEffect, restarts both faders, chooses sprite or label,
 * attaches an optional trail effect and arms the motion. Update moves in two phases along m_vDir:
 * first with speed from m_fader, then with a randomly restarted m_fader. Throughout, m_faderRotate
 * adds a growing pull toward vEnd. When a step reaches or passes vEnd, the flier snaps there,
 * plays the arrival effect and sound, releases the trail and raises the listener. UIGetItemManager
 * calls OnUpdate to run the start delay and reads IsActive to recycle the flier.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIGetItem : MonoBehaviour {
	GameObject		m_obj = null;
	Transform		m_tran = null;
	UISprite		m_spriteIcon = null;
	public UILabel	m_labelIcon = null;

	stGetItemEffect	m_GetItemEffect;

	GameObject		m_objEffect = null;

	/// <summary>
	/// Multiplies the speed in the second phase only.
	/// </summary>
	float			m_fMaxMoveSpeed = 1.5f;

	Vector3			m_vDir;
	float			m_fStartMoveSpeed;
	float			m_fDelayTime;

	Fader			m_fader = new Fader();
	Fader			m_faderRotate = new Fader();
	/// <summary>
	/// True during the first phase, before m_fader has finished once.
	/// </summary>
	bool			m_bFirst;	// 1차 체크

	bool			m_bActive = false;

	NonStopEventListenerCItemBaseInfoParam OnAddGetItemEvent = null;

	//=========================================================================================
	// Mono Function
	//=========================================================================================
	void Awake()
	{
		m_obj = gameObject;
		m_tran = transform;
		m_spriteIcon = GetComponent<UISprite>();
		RUITools.SetActive(m_labelIcon, false);
	}

	public void SetEvent(NonStopEventListenerCItemBaseInfoParam addGetItemEvent)
	{
		OnAddGetItemEvent = addGetItemEvent;
	}

	public void SetInfo(stGetItemEffect itemEffectData)
	{
		// SetInfo clears the listener, so SetEvent has to come after it. UIGetItemManager calls
		// SetEvent only for the first copy of a batch.
		OnAddGetItemEvent = null;
		m_GetItemEffect = itemEffectData;

		m_fDelayTime = m_GetItemEffect.fDelayTime;

		m_tran.position = m_GetItemEffect.vStart;

		m_vDir = m_GetItemEffect.vStartDir;

		// Both faders restart here, so a reused flier begins with fresh motion. m_fader drives the
		// phase speed and m_faderRotate the pull toward vEnd.
		m_fader.Start(0f, 0.8f, 0.3f, TelrariaMath.EaseType.easeOutCubic);
		m_faderRotate.Start(0f, 1f, 0.8f, TelrariaMath.EaseType.easeInCubic);

		// Exactly one of the two is shown: the label when itemData is null, the sprite otherwise.
		RUITools.SetActive(m_labelIcon, null == m_GetItemEffect.itemData);
		m_spriteIcon.enabled = (null != m_GetItemEffect.itemData);

		if(null != m_GetItemEffect.itemData)
			RUITools.SetSprite(m_spriteIcon, UIFuntion.GetSpriteAtlas(m_spriteIcon.atlas, m_GetItemEffect.itemData), m_GetItemEffect.itemData.m_strIconName);
		else
			RUITools.SetLabelText(m_labelIcon, m_GetItemEffect.strText);

		// nImageSizeW sets both the sprite width and the label font size.
		m_spriteIcon.width = m_GetItemEffect.nImageSizeW;

		m_labelIcon.fontSize = m_GetItemEffect.nImageSizeW;
		
		m_objEffect = null;
		// A trail is attached only for a non-empty name. bEffectLayer chooses between the "Effect"
		// and "UI" layers.
		if(string.Empty != m_GetItemEffect.strEffectName)
		{
			m_objEffect = EffectManager.AddEffectInPool(m_GetItemEffect.strEffectName, m_tran);
			if(null != m_objEffect)
			{
				RUITools.ChangeLayers(m_objEffect, (true == m_GetItemEffect.bEffectLayer)? "Effect" : "UI");
			}
		}

		// True while the flier moves. Arrival sets it false, which tells the manager to recycle
		// the flier.
		m_bActive = true;
		m_bFirst = true;
	}

	void Update()
	{
		if(false == m_bActive)
			return;

		Vector3 vStart = m_tran.position;
		Vector3 vMove = m_tran.position;
		// First phase: step along m_vDir by the fader's current value times deltaTime.
		if(true == m_fader.IsDoing() && true == m_bFirst)
		{
			m_fader.Update(Time.deltaTime);

			Vector3 vCenter = m_tran.position;
			vMove = vCenter + (m_vDir * (m_fader.GetCurValue() * Time.deltaTime));

			if(false == m_fader.IsDoing())
			{
				// When the first fader ends, it restarts with random bounds for the second phase.
				// Clearing bHard lets the direction follow the actual motion from here on.
				m_fader.Start(Random.Range(0f, 0.5f), Random.Range(1f, 1.5f), 0.5f, TelrariaMath.EaseType.easeInCubic);
				m_bFirst = false;
				m_GetItemEffect.bHard = false;
			}
		}
		else
		{
			m_fader.Update(Time.deltaTime);

			// Second phase: the same kind of step, scaled by m_fMaxMoveSpeed (1.5).
			vMove = (m_tran.position) + (m_vDir * m_fMaxMoveSpeed * m_fader.GetCurValue() * Time.deltaTime);
		}

		m_faderRotate.Update(Time.deltaTime);
		// The pull toward vEnd is added on top of the phase step, at the pull fader's current
		// value per second.
		Vector3 vToEnd = (m_GetItemEffect.vEnd - vStart).normalized;
		vMove += vToEnd * 1f * m_faderRotate.GetCurValue() * Time.deltaTime;

		m_tran.position = vMove;
		// While bHard holds, the direction stays the start direction. Otherwise it becomes the
		// step just taken, so the path bends toward vEnd as the pull grows.
		if(false == m_GetItemEffect.bHard)
			m_vDir = (vMove - vStart).normalized;

		// Once the pull fader finishes, the flier heads straight at vEnd.
		if(false == m_faderRotate.IsDoing())
			m_vDir = (vToEnd);

		Vector3 vLast = (m_GetItemEffect.vEnd - vStart).normalized;
		Vector3 vCurrent = (m_GetItemEffect.vEnd - vMove).normalized;
		float fDir = Vector3.Dot(vLast, vCurrent);

		// This compares the direction to vEnd before the step with the direction after it. Before
		// (1,0,0) and after (-1,0,0) give a dot of -1, so a dot of zero or less means the step
		// reached or passed vEnd.
		if(Vector3.Dot(vLast, vCurrent) <= 0f)
		{
			m_tran.position = m_GetItemEffect.vEnd;
			m_bActive = false;
			if(string.Empty != m_GetItemEffect.strArriveEffectName)
			{
				GameObject objArriveEffect = EffectManager.AddEffectInPool(m_GetItemEffect.strArriveEffectName, m_tran.position, Quaternion.identity);
				if(null != objArriveEffect)
				{
					RUITools.ChangeLayers(objArriveEffect, (true == m_GetItemEffect.bEffectLayer)? "Effect" : "UI");
				}
			}
			UnitySingleton<AudioManager>.Instance.SoundPlay(m_GetItemEffect.strArriveSoundName, false, false, false);

			// The trail goes back to the pool and is unparented, so it leaves this object's
			// hierarchy before the manager hides the object.
			EffectManager.DelEffectInPool(m_objEffect, false);
			if(null != m_objEffect)
				m_objEffect.transform.parent = null;

			// Only the copy given a listener through SetEvent reports the item.
			if(null != OnAddGetItemEvent)	
				OnAddGetItemEvent(m_GetItemEffect.itemInfo);
		}
	}

	//=========================================================================================
	// 편의 함수.
	//=========================================================================================
	public void OnUpdate()
	{
		// Unscaled time makes the delay ignore Time.timeScale. After the delay runs out, every
		// call activates the object and holds the delay at 0.
		m_fDelayTime -= Time.unscaledDeltaTime;
		if(0f < m_fDelayTime)
			return;

		SetActive(true);
		m_fDelayTime = 0f;
	}

	public void SetActive(bool bActive)
	{
		m_obj.SetActive(bActive);
	}

	public Transform GetTrans()
	{
		return m_tran;
	}

	public bool IsActive()
	{
		return m_bActive;
	}
}
