/*
 * Base behaviour for in-game item buttons. Awake runs SetLocalize and then caches the transform.
 * Init binds a GameItemInfo and the alarm listener. Update copies the item count to the label each
 * frame and keeps the effect stopped while it isn't meant to show. ShowEffect acts only when the
 * shown state changes, and calls the overridable ShowEmptyMessage on each on-to-off change.
 * Subclasses create m_EffectUseItem, which ShowEffect uses on any change.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIInGameUseItem : MonoBehaviour {
	public UILabel				m_labelCount = null;

	public UILabel[]			m_labelLocalize = null;

	protected Transform			m_tran = null;
	protected GameItemInfo		m_ItemInfo = null;

	protected ManagedParticleRes	m_EffectUseItem = null;
	protected bool					m_bShowEffect = false;

	protected NonStopEventListenerStringParam 	OnAlramLineMessageEvent = null;

	//=========================================================================================
	// Mono Function
	//=========================================================================================
	protected virtual void Awake()
	{
		// SetLocalize runs before m_tran is cached, so an override can't use m_tran.
		SetLocalize();

		m_tran = transform;
	}


	protected virtual void SetLocalize()
	{
		if(0 == m_labelLocalize.Length)
			return;
	}

	public void Init(GameItemInfo item, NonStopEventListenerStringParam alramLineMessageEvent)
	{
		OnAlramLineMessageEvent = alramLineMessageEvent;
		m_ItemInfo = item;

		// The label shows 0 until the first Update after Init.
		RUITools.SetLabelText(m_labelCount, 0);
	}

	protected virtual void Update()
	{
		// Nothing is updated before Init binds an item.
		if(m_ItemInfo == null)
			return;

		RUITools.SetLabelText(m_labelCount, m_ItemInfo.GetItemCount());

		UpdateEffect();
	}

	void UpdateEffect()
	{
		if(null == m_EffectUseItem)
			return;

		// While m_bShowEffect is false, any playing effect is stopped each frame.
		if(false == m_bShowEffect)
		{
			if(true == m_EffectUseItem.IsPlaying())
				m_EffectUseItem.Stop(false);
		}
	}

	protected void ShowEffect(bool bShow)
	{
		// Repeat calls with the same value do nothing, so callers that force the toggle off every
		// frame don't restart or stop the effect each time.
		if(false == m_bShowEffect && true == bShow)
		{
			m_EffectUseItem.Play();
		}
		else if(true == m_bShowEffect && false == bShow)
		{
			// The empty message is posted before the effect stops, on every change from shown to
			// hidden.
			ShowEmptyMessage();
			m_EffectUseItem.Stop(false);
		}
		m_bShowEffect = bShow;
	}

	protected virtual void ShowEmptyMessage()
	{
	}

	//=========================================================================================
	// 편의 함수.
	//=========================================================================================
	public Vector3 GetPos()
	{
		return m_tran.position;
	}
}
