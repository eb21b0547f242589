/*
 * Runs the toggle button for the holy bullet item on UIInGameUseItem. Init binds the item and
 * alarm listener through the base Init, keeps the buy-window listener, and restores the toggle
 * from m_bUseHollyBullet. If the toggle is on, Init raises the toggle event. A click on an empty
 * item forces the toggle off, opens the buy window and posts the empty message. Otherwise the
 * click flips the toggle and reports it. This class overrides ShowEmptyMessage, which the base
 * ShowEffect also calls whenever the effect turns off.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIHolyBulletItem : UIInGameUseItem {
	PlayerGameInfo				m_getPlayerGameInfo = null;

	public UIButton				m_buttonHolyBullet = null;
	protected bool				m_bToggle = false;

	protected NonStopEventListeneGameItemInfoBoolParam 		OnToggleHolyBulletItemEvent = null;
	protected NonStopEventListener OnBuyItemWindowOpenEvent = null;

	protected override void SetLocalize()
	{
		base.SetLocalize();
	}

	public void Init(PlayerGameInfo gameInfo, NonStopEventListeneGameItemInfoBoolParam useItemEvent, NonStopEventListener buyItemWindowOpenEvent, NonStopEventListenerStringParam alramLineMessageEvent)
	{
		// The base Init sets m_ItemInfo and the alarm listener. m_getPlayerGameInfo must be set
		// before SetToggle, which writes into it.
		Init(gameInfo.GetHolyBulletItem(), alramLineMessageEvent);
		m_getPlayerGameInfo = gameInfo;
		OnToggleHolyBulletItemEvent = useItemEvent;
		OnBuyItemWindowOpenEvent = buyItemWindowOpenEvent;

		RUITools.SetLabelText(m_labelCount, 0);

		// The effect is made once and kept across Init calls. Autoplay is off so only ShowEffect
		// starts it.
		if(null == m_EffectUseItem)
		{
			GameObject objStarEffect = EffectManager.AddEffectInPool("FX_UI_HollyBullet", m_tran);
			m_EffectUseItem = objStarEffect.GetComponent<ManagedParticleRes>();
			m_EffectUseItem.SetAutoPlay(false);
		}

		if(true == m_getPlayerGameInfo.m_bUseHollyBullet)
		{
			SetToggle(true);

			if(null != OnToggleHolyBulletItemEvent)
				OnToggleHolyBulletItemEvent(m_ItemInfo, m_bToggle);
		}
		else
		{
			SetToggle(false);
		}
	}

	protected override void Update()
	{
		if(m_ItemInfo == null)
			return;

		base.Update();

		CheckItemCount();
	}

	void CheckItemCount()
	{
		// While the count is zero or less, the toggle is forced off every frame. The base
		// ShowEffect posts the message only on the first of those frames.
		if(0 < m_ItemInfo.GetItemCount())
			return;
		
		m_bToggle = false;
		SetToggle(m_bToggle);
	}


	//=========================================================================================
	// Button Event
	//=========================================================================================
	public void OnClickToggleUseItem()
	{
		if(null == m_ItemInfo)
			return;

		if(0 >= m_ItemInfo.GetItemCount())
		{
			SetToggle(false);
			if(null != OnBuyItemWindowOpenEvent)
				OnBuyItemWindowOpenEvent();

			// 알림메시지로 갯수없음 표시를 해보자.
			ShowEmptyMessage();

			return;
		}

		SetToggle(!m_bToggle);

		if(null != OnToggleHolyBulletItemEvent)
			OnToggleHolyBulletItemEvent(m_ItemInfo, m_bToggle);
	}

	void SetToggle(bool bToggle)
	{
		m_bToggle = bToggle;
		ShowEffect(bToggle);

		// The toggle state is kept on PlayerGameInfo, which Init reads again later.
		m_getPlayerGameInfo.m_bUseHollyBullet = m_bToggle;
	}

	protected override void ShowEmptyMessage()
	{
		// Turning the effect off also reaches this method. When the toggle is switched off by hand
		// with items left, this check keeps the message silent.
		if(0 >= m_ItemInfo.GetItemCount())
		{
			if(null != OnAlramLineMessageEvent)
				OnAlramLineMessageEvent(NonStopDataManager.ToLocalize("$strKey_UI_Message_HolyBullet_Empty"));
		}
	}
}
