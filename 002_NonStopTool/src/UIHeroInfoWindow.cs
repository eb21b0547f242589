/*
 * Runs the hero enchant menu, which builds four enchant rows (attack, skill attack, defence, HP)
 * and fills each with its level, its current and next stat value and its gold cost. SetInfo
 * records the game mode, creates the rows, then fills them. Boss dungeon mode uses its own prefab,
 * pins the level to 1 and passes no next value. Update runs each frame, enables each row whose
 * cost fits the current gold, and reports through the alarm event whether any row is affordable. A
 * row click goes through OnEnchantStart, which checks gold again before it raises the enchant
 * event.
 */
using nonstopCommon;
using static nonstopCommon.CommDefine;
using System.Collections.Generic;
using UnityEngine;

public class UIHeroInfoWindow : UIMenuInGameWindow
{
	private NonStopEventListenerMainAbilityTypeDoubleParam OnEnchantEvent;
	private List<UIEnchant> m_listEnchant = new List<UIEnchant>();
	private GAME_MODE_TYPE m_eGameModeType = GAME_MODE_TYPE.GMT_SURVIVAL;

	public Transform m_tranEnchantList;

	public override MENU_INGAME_TYPE GetMenuType()
	{
		return MENU_INGAME_TYPE.MIT_Hero;
	}

	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_HeroInfo_Name");
	}

	protected override void OnLanguageChangeWindow()
	{
		for (int i = 0; i < m_listEnchant.Count; i++)
		{
			m_listEnchant[i].OnLanguageChange();
		}
	}

	public void Init(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo, NonStopEventListenerMainAbilityTypeDoubleParam enchantEvent, NonStopEventListenerMenuInGameTypeBoolParam alramEvent, NonStopEventListener closeEvent)
	{
		Init(gameInfo, unitInfo, alramEvent, closeEvent);
		OnEnchantEvent = enchantEvent;
	}

	public override void SetInfo(GAME_MODE_TYPE eGameModeType)
	{
		m_eGameModeType = eGameModeType;
		CreateEnchantItem();
		UpdateEnchant();
	}

	private void CreateEnchantItem()
	{
		// Rows are created only while the list is empty. A later SetInfo with a different mode
		// therefore keeps the prefab chosen on the first call.
		if (m_listEnchant.Count <= 0)
		{
			string prefabName = "UI_Enchant";
			if (m_eGameModeType == GAME_MODE_TYPE.GMT_BOSS_DUNGEON)
			{
				prefabName = "UI_EnchantForBossDungeon";
			}
			GameObject uIPrefab = UnitySingleton<ResourceManager>.Instance.GetUIPrefab(prefabName);
			// Rows stack downward 116 units apart: attack at 0, skill attack at -116, defence at
			// -232 and HP at -348.
			Create(MainAbilityType.MAT_Attack, Vector3.zero, uIPrefab);
			Create(MainAbilityType.MAT_SkillAttack, new Vector3(0f, -116f, 0f), uIPrefab);
			Create(MainAbilityType.MAT_Defence, new Vector3(0f, -232f, 0f), uIPrefab);
			Create(MainAbilityType.MAT_HP, new Vector3(0f, -348f, 0f), uIPrefab);
		}
	}

	private void Create(MainAbilityType eType, Vector3 vPos, GameObject objPrefab)
	{
		GameObject gameObject = Object.Instantiate(objPrefab);
		// The parent is set before position and scale, so both are applied relative to the list
		// transform.
		gameObject.transform.parent = m_tranEnchantList.transform;
		gameObject.transform.localPosition = vPos;
		gameObject.transform.localScale = Vector3.one;
		RUITools.ChangeLayers(gameObject, "UIOver1");
		UIEnchant component = gameObject.GetComponent<UIEnchant>();
		// Each row calls back into OnEnchantStart, so the gold check stays in this window.
		component.Init(eType, OnEnchantStart);
		m_listEnchant.Add(component);
	}

	public void UpdateEnchant()
	{
		for (int i = 0; i < m_listEnchant.Count; i++)
		{
			if (m_eGameModeType == GAME_MODE_TYPE.GMT_BOSS_DUNGEON)
			{
				UpdateEnchantForBossDungeon(m_listEnchant[i]);
			}
			else
			{
				UpdateEnchant(m_listEnchant[i]);
			}
		}
	}

	private void UpdateEnchant(UIEnchant uiEnchant)
	{
		// Only m_eMainAbilityType is read from this value, as the key for the cost lookup below.
		stMainAbilityInfo unitEnchantValue = m_getPlayerGameInfo.GetUnitEnchantValue(uiEnchant.m_eType);
		int unitEnchantLevel = m_getPlayerGameInfo.GetUnitEnchantLevel(uiEnchant.m_eType);
		int fixedUnitEnchantLevel = m_getPlayerGameInfo.GetFixedUnitEnchantLevel(uiEnchant.m_eType);
		double num = 0.0;
		double num2 = 0.0;
		// A type that matches no branch leaves both the current and the next value at 0.
		if (uiEnchant.m_eType == MainAbilityType.MAT_Attack)
		{
			num = m_getPlayerUnitInfo.GetAttackValue();
			num2 = m_getPlayerUnitInfo.GetNextUpgradeAttackValue();
		}
		else if (uiEnchant.m_eType == MainAbilityType.MAT_SkillAttack)
		{
			num = m_getPlayerUnitInfo.GetSkillAttackValue();
			num2 = m_getPlayerUnitInfo.GetNextUpgradeSkillAttackValue();
		}
		else if (uiEnchant.m_eType == MainAbilityType.MAT_Defence)
		{
			num = m_getPlayerUnitInfo.GetDefenceValue();
			num2 = m_getPlayerUnitInfo.GetNextUpgradeDefenceValue();
		}
		else if (uiEnchant.m_eType == MainAbilityType.MAT_HP)
		{
			num = m_getPlayerUnitInfo.GetMaxHp();
			num2 = m_getPlayerUnitInfo.GetNextUpgradeMaxHp();
		}
		uiEnchant.SetInfo(unitEnchantLevel, fixedUnitEnchantLevel, num, num2, GlobalFuntion.GetUnitUpGradeGoldCost(unitEnchantValue.m_eMainAbilityType, unitEnchantLevel));
	}

	private void UpdateEnchantForBossDungeon(UIEnchant uiEnchant)
	{
		stMainAbilityInfo unitEnchantValue = m_getPlayerGameInfo.GetUnitEnchantValue(uiEnchant.m_eType);
		// The level is fixed at 1, so the cost is always the level-1 cost whatever the real
		// enchant level is, and the next value is passed as 0.
		int nCurLevel = 1;
		int fixedUnitEnchantLevel = m_getPlayerGameInfo.GetFixedUnitEnchantLevel(uiEnchant.m_eType);
		double num = 0.0;
		if (uiEnchant.m_eType == MainAbilityType.MAT_Attack)
		{
			num = m_getPlayerUnitInfo.GetAttackValue();
		}
		else if (uiEnchant.m_eType == MainAbilityType.MAT_SkillAttack)
		{
			num = m_getPlayerUnitInfo.GetSkillAttackValue();
		}
		else if (uiEnchant.m_eType == MainAbilityType.MAT_Defence)
		{
			num = m_getPlayerUnitInfo.GetDefenceValue();
		}
		else if (uiEnchant.m_eType == MainAbilityType.MAT_HP)
		{
			num = m_getPlayerUnitInfo.GetMaxHp();
		}
		uiEnchant.SetInfo(nCurLevel, fixedUnitEnchantLevel, num, 0.0, GlobalFuntion.GetUnitUpGradeGoldCost(unitEnchantValue.m_eMainAbilityType, nCurLevel));
	}

	protected override void Update()
	{
		base.Update();
		bool flag = false;
		for (int i = 0; i < m_listEnchant.Count; i++)
		{
			// Affordability is worked out again every frame, so rows turn on and off as gold
			// changes.
			bool flag2 = m_listEnchant[i].GetCost() <= m_getPlayerGameInfo.GetGold();
			m_listEnchant[i].SetEnable(flag2);
			// This ORs over all rows, so the alarm is true when at least one row is affordable,
			// and false when there are no rows yet.
			flag = (flag || flag2);
		}
		if (OnAlramEvent != null)
		{
			OnAlramEvent(MENU_INGAME_TYPE.MIT_Hero, flag);
		}
	}

	private bool OnEnchantStart(UIEnchant select)
	{
		// Gold is checked again at click time. The result is the event's own return, or false when
		// no listener is set or the cost is above current gold.
		if (OnEnchantEvent != null && select.GetCost() <= m_getPlayerGameInfo.GetGold())
		{
			return OnEnchantEvent(select.m_eType, select.GetCost());
		}
		return false;
	}

	/// <summary>
	/// Returns false when no defence row exists yet, for example before SetInfo has run.
	/// </summary>
	public bool IsDefenceEnchantReady()
	{
		for (int i = 0; i < m_listEnchant.Count; i++)
		{
			if (m_listEnchant[i].m_eType == MainAbilityType.MAT_Defence)
			{
				return m_listEnchant[i].GetCost() <= m_getPlayerGameInfo.GetGold();
			}
		}
		return false;
	}

	public UIEnchant GetUIEnchant(MainAbilityType eType)
	{
		for (int i = 0; i < m_listEnchant.Count; i++)
		{
			if (m_listEnchant[i].m_eType == eType)
			{
				return m_listEnchant[i];
			}
		}
		// Returns null when no row of that type has been created.
		return null;
	}
}
