/*
 * Runs the toggle button for the game-speed item on top of UIInGameUseItem's count label and
 * effect handling. Init binds the player's speed item, creates the effect once, and restores the
 * toggle from PlayerGameInfo. If the toggle is on, Init raises the toggle event so listeners apply
 * it. A click flips the toggle only while the item count is above zero. Update forces the toggle
 * off once the count reaches zero. SetToggle stores the state back into PlayerGameInfo and swaps
 * the button sprite.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIGameSpeedItem : UIInGameUseItem {
	PlayerGameInfo				m_getPlayerGameInfo = null;

	public UIButton				m_buttonGameSpeed = null;
	protected bool				m_bToggle = false;

	protected NonStopEventListeneGameItemInfoBoolParam 		OnToggleGameSpeedItemEvent = null;

	protected override void SetLocalize()
	{
		base.SetLocalize();
	}

	public void Init(PlayerGameInfo gameInfo, NonStopEventListeneGameItemInfoBoolParam useItemEvent)
	{
		// Base Init sets m_ItemInfo first. m_getPlayerGameInfo must also be assigned before
		// SetToggle below, because SetToggle writes into it.
		Init(gameInfo.GetGameSpeedItem(), null);
		m_getPlayerGameInfo = gameInfo;
		OnToggleGameSpeedItemEvent = useItemEvent;

		RUITools.SetLabelText(m_labelCount, 0);

		// The effect is made only once, so repeated Init calls reuse it. Autoplay is off so only
		// ShowEffect starts it.
		if(null == m_EffectUseItem)
		{
			GameObject objStarEffect = EffectManager.AddEffectInPool("FX_UI_HollyBullet", m_tran);
			m_EffectUseItem = objStarEffect.GetComponent<ManagedParticleRes>();
			m_EffectUseItem.SetAutoPlay(false);
		}

		SetToggle(m_getPlayerGameInfo.GetUseGameSpeedItem());

		if(true == m_bToggle)
		{
			if(null != OnToggleGameSpeedItemEvent)
				OnToggleGameSpeedItemEvent(m_ItemInfo, m_bToggle);
		}
		else
		{
			// ShowEffect stops only on an on-to-off change. While m_bShowEffect is still false,
			// SetToggle(false) would leave the effect running, so it is stopped here directly.
			m_EffectUseItem.Stop(true);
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
		// With a count of zero or less, the toggle is forced off every frame. The effect is
		// stopped only on the first of those frames.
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

		// When the item is empty the toggle stays off and no event is raised.
		if(0 >= m_ItemInfo.GetItemCount())
		{
			SetToggle(false);
			return;
		}

		SetToggle(!m_bToggle);

		if(null != OnToggleGameSpeedItemEvent)
			OnToggleGameSpeedItemEvent(m_ItemInfo, m_bToggle);
	}

	void SetToggle(bool bToggle)
	{
		m_bToggle = bToggle;
		ShowEffect(bToggle);

		// The toggle state picks the button's normal sprite.
		m_buttonGameSpeed.normalSprite = (true == m_bToggle) ? "Goods_07" : "Item_Speed_Off";
		m_getPlayerGameInfo.SetUseGameSpeedItem(m_bToggle);
	}
}
