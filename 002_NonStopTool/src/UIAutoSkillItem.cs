/*
 * Runs the in-game toggle button for the auto-skill item and keeps its on/off state copied into
 * the player game info, the effect and the button sprite. Init must run first, because it binds
 * the item and stores the game info that SetToggle writes to, then restores the saved state. Each
 * frame, an empty item count forces the toggle off, and clicks flip it only while the count is
 * above zero.
 */
using nonstopCommon;
using UnityEngine;

public class UIAutoSkillItem : UIInGameUseItem
{
	protected bool m_bToggle;

	protected NonStopEventListenerBoolParam OnToggleAutoSkillItemEvent;

	private PlayerGameInfo m_getPlayerGameInfo;

	public UIButton m_buttonGameSpeed;

	protected override void SetLocalize()
	{
		base.SetLocalize();
	}

	public void Init(PlayerGameInfo gameInfo, NonStopEventListenerBoolParam useItemEvent)
	{
		Init(gameInfo.GetAutoSkillItem(), null);
		m_getPlayerGameInfo = gameInfo;
		OnToggleAutoSkillItemEvent = useItemEvent;
		RUITools.SetLabelText(m_labelCount, 0);
		if (m_EffectUseItem == null)
		{
			// The effect is created only on the first Init; later calls reuse it because of the
			// null check.
			GameObject gameObject = EffectManager.AddEffectInPool("FX_UI_HollyBullet", m_tran);
			m_EffectUseItem = gameObject.GetComponent<ManagedParticleRes>();
			m_EffectUseItem.SetAutoPlay(false);
		}
		// SetToggle writes through m_getPlayerGameInfo, so the field must be assigned above before
		// this call.
		SetToggle(m_getPlayerGameInfo.GetUseAutoSkillItem());
		if (m_bToggle)
		{
			if (OnToggleAutoSkillItemEvent != null)
			{
				OnToggleAutoSkillItemEvent(m_bToggle);
			}
		}
		else
		{
			m_EffectUseItem.Stop(true);
		}
	}

	protected override void Update()
	{
		if (m_ItemInfo == null)
		{
			return;
		}
		base.Update();
		CheckItemCount();
	}

	private void CheckItemCount()
	{
		// While the count is zero or below, this resets the toggle every frame and writes false to
		// the game info each time.
		if (!(m_ItemInfo.GetItemCount() > 0.0))
		{
			m_bToggle = false;
			SetToggle(m_bToggle);
		}
	}

	public void OnClickToggleUseItem()
	{
		if (m_ItemInfo != null)
		{
			if (m_ItemInfo.GetItemCount() <= 0.0)
			{
				SetToggle(false);
				return;
			}
			SetToggle(!m_bToggle);
			if (OnToggleAutoSkillItemEvent != null)
			{
				OnToggleAutoSkillItemEvent(m_bToggle);
			}
		}
	}

	private void SetToggle(bool bToggle)
	{
		m_bToggle = bToggle;
		ShowEffect(bToggle);
		m_buttonGameSpeed.normalSprite = ((!m_bToggle) ? "Item_Skill_Auto_Off" : "Item_Skill_Auto_On");
		m_getPlayerGameInfo.SetUseAutoSkillItem(m_bToggle);
	}
}
