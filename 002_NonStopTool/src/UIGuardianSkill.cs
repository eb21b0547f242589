/*
 * Drives a guardian skill button built on UISkill from a soul stone item. Init stores the skill,
 * the use and despawn listeners and the soul stone, and sets the front icon and a greyscale back
 * icon to the guardian's icon. OnUseSkill and the despawn check both report the guardian's Index.
 * Update counts m_fRemainSpawnTime down each frame. CalPosition stacks buttons vertically by
 * index.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIGuardianSkill : UISkill {
	GameObject						m_obj = null;
	Transform						m_tran = null;

	SoulStoneItemInfo				m_SoulStoneItemInfo = null;

	public UIProgressBar			m_progressGuardian = null;
	float							m_fRemainSpawnTime = 0f;

	private NonStopEventListenerIntParam	OnDespawnGuardianEvent = null;

	//=========================================================================================
	// Mono Funtion
	//=========================================================================================
	void Awake()
	{
		m_obj = gameObject;
		m_tran = transform;
	}

	public void Init(SoulStoneItemInfo soulstoneItemInfo, SkillInfo skillInfo, NonStopEventListenerIntParam useSkillEvent, NonStopEventListenerIntParam despawnGuardianEvent)
	{
		// m_skillInfo and OnUseSkillEvent are fields of UISkill.
		m_skillInfo = skillInfo;
		OnUseSkillEvent = useSkillEvent;
		OnDespawnGuardianEvent = despawnGuardianEvent;

		m_SoulStoneItemInfo = soulstoneItemInfo;

		RUITools.SetSprite(m_spriteIcon, soulstoneItemInfo.GetGuardianData().m_IconName);
		RUITools.SetSprite(m_spriteIconBack, soulstoneItemInfo.GetGuardianData().m_IconName);
		// The back icon uses the same sprite as the front icon, drawn in greyscale.
		m_spriteIconBack.GrayScale(true);
	}

	protected override void Update()
	{
		base.Update();

		m_fRemainSpawnTime -= Time.deltaTime;
		// This is checked every frame with no flag, so the listener gets the index on each frame
		// the value stays at or below zero.
		if(0f >= m_fRemainSpawnTime)
		{
			// 가디언 소멸.
			if(null != OnDespawnGuardianEvent)
				OnDespawnGuardianEvent(m_SoulStoneItemInfo.GetGuardianData().Index);
		}
	}

	public override void OnUseSkill()
	{
		if(null != OnUseSkillEvent)
			OnUseSkillEvent(m_SoulStoneItemInfo.GetGuardianData().Index);
	}

	//=========================================================================================
	// 편의 함수.
	//=========================================================================================
	public int GetGuardianIndex()
	{
		// Returns 0 before Init has set a soul stone.
		if(null == m_SoulStoneItemInfo)
			return 0;

		return m_SoulStoneItemInfo.GetGuardianData().Index;
	}

	public void SetActive(bool bActive)
	{
		m_obj.SetActive(bActive);
	}
	public bool GetActive()
	{
		return m_obj.activeSelf;
	}

	public void CalPosition(int nIndex)
	{
		// Each index moves the button 120 units up, so index 2 sits at y 240.
		m_tran.localPosition = new Vector3(0f, nIndex * 120, 0f);
	}
}
