/*
 * Runs the in-game HUD for this mode. Unit events such as damage, heals, HP changes, gold and
 * buffs become floating texts and gauges on separate ally and enemy HUD roots, and reward pickups
 * are animated flying from a world position to their counter on screen. Gameplay code hands in its
 * callbacks through SetEvent and the player through InitPlayerUnit; buttons, message boxes and ads
 * call back into this class, which forwards them to those callbacks or to the ContentsManager
 * singleton. Four info windows share one open and close path that also moves the camera. Update
 * polls every frame to show or hide the buff roulette ad menu and the gold dungeon menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIAdventureMode : UIMode
{
	/// <summary>
	/// Set through InitPlayerUnit and read only when an ad finishes and the buff roulette popup is
	/// opened for this player.
	/// </summary>
	private Player m_PlayerUnit;
	/// <summary>
	/// Units are routed by detail type: UDT_ALLY goes to the ally root, and every other type,
	/// bosses included, goes to the enemy root.
	/// </summary>
	public HUDManager m_AllyHUDRoot;
    public HUDManager m_EnemyHUDRoot;

    private CameraManager	m_CameraManager;

	/// <summary>
	/// One parent per skill slot, indexed by the slot index carried in CSkillSlotInfo, so the array
	/// must be at least as long as the highest slot index plus one.
	/// </summary>
	public Transform []				m_tranSkill;
	public GameObject				m_objSkillPrefabs;
	/// <summary>
	/// Holds at most one UISkill per slot index; SetSkillInfo reuses an entry whose GetSlotIndex
	/// matches instead of creating a second one.
	/// </summary>
	private List<UISkill>			m_listSkill				= new List<UISkill>();
	public UIBuffManager			m_UIBuffManager;

	public Transform				m_tranGuardian;
	public GameObject				m_objGuardianSkillPrefabs;
	/// <summary>
	/// Filled once in InitUI with as many inactive widgets as the configured guardian maximum;
	/// OnDespawnGuardian hides and repositions entries here rather than destroying them.
	/// </summary>
	private List<UIGuardianSkill>	m_listGuardianSkill		= new List<UIGuardianSkill>();

	public GameObject				m_objUsableItem;
	public UIAutoSkillItem			m_UIAutoSkillItem;
	public UIGameSpeedItem			m_UIGameSpeedItem;
	public UIHolyBulletItem			m_UIHolyBulletItem;
	public UIPotionItem				m_UIPotionItem;

	public GameObject				m_objBossBtn;
	public UISprite					m_spriteBossIcon;
	public UISprite					m_spriteBossAlarm;
	public UIProgressBar            m_progressBossHP;
	public UILabel					m_labelBossHP;
	public GameObject				m_objWarnning;

	public UIMenuBuffRouletteADS	m_UIBuffRouletteMenuADS;
	public UIMenuInGame				m_UIMenuButton;
	public UIMenuGoldDungeon		m_UIMenuGoldDungeon;

	/// <summary>
	/// True while an info window is shown. OpenInfoWindow passes the old value to the windows and
	/// only then sets it, and OnMenuClose clears it.
	/// </summary>
	private bool					m_bViewWindow			= false;
	/// <summary>
	/// The code casts these by fixed index: 0 hero, 1 guardian, 2 item and 3 rebirth, so the
	/// assigned order must match or the casts throw.
	/// </summary>
	public UIMenuInGameWindow[]		m_UIInfoWindow;

	public UIGetItemManager			m_UIGetItemManager;

	public GameObject[]				m_arrayMenuIcon;
	public UIKillCount				m_KillCount;

	/// <summary>
	/// Cached in Start from the first menu icon and used as the flight target for rewards that have
	/// no counter of their own.
	/// </summary>
	private Vector3									m_vCampsiteIconPos;

	public TestDebug m_CheckFrame;

	#region Event
	/// <summary>
	/// Callbacks stored by SetEvent; the ones raised from this class are null-checked first, so an
	/// unset callback is simply skipped.
	/// </summary>
	private NonStopEventListener						OnBossBattleStartEvent;

	private NonStopEventListenerIntParam				OnUseSkillEvent;
	private NonStopEventListenerIntParam				OnUseGuardianSkillEvent;
	public NonStopEventListenerShopItemDataIntParam		OnShopItemFastBuyEvent;
	private NonStopEventListener						OnGoCampsiteEvent;
	private NonStopEventListeneGuardianSpawn			OnSpawnGuardianEvent;
	private NonStopEventListenerIntParam				OnDespawnGuardianEvent;
	private NonStopEventListener						OnRebirthEvent;
	private NonStopEventListeneGameItemInfoBoolParam	OnGameSpeedEvent;
	private NonStopEventListenerBoolParam				OnAutoSkillEvent;
	private NonStopEventListener						OnGoGoldDungeonEvent;
	#endregion

	protected override void Awake()
	{
		base.Awake();

		// The boss button and the warning stay hidden until ShowBossBtn or ShowWarnning turns them
		// on.
		RUITools.SetActive(m_objBossBtn, false);
		RUITools.SetActive(m_objWarnning, false);

		for(int i = 0; i < m_UIInfoWindow.Length; i++)
		{
			// Every info window is activated here so that later Open and Close calls act on live
			// objects.
			RUITools.SetActive(m_UIInfoWindow[i], true);
		}

		RUITools.SetActive(m_CheckFrame, false);
		// Starts hidden; UpdateBuffRouletteADSReward decides its visibility each frame.
		m_UIBuffRouletteMenuADS.SetActive(false);
	}

	private void Start()
	{
		// Read in Start rather than Awake, after layout has placed the icon; AddRewardItem depends
		// on this value being set.
		m_vCampsiteIconPos = m_arrayMenuIcon[0].transform.position;
	}

    protected override void SetLocalize()
	{
		// Label slots 0 to 3 must line up with these four keys in this order.
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Achievement_Name");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Bar_Name");
		m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Option_Name");
		m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_NonCheckReward_Name");
    }

	protected override void OnLanguageChangeMode()
	{
		m_UIMenuButton.OnLanguageChange();

		for (int i = 0; i < m_UIInfoWindow.Length; i++)
		{
			m_UIInfoWindow[i].OnLanguageChange();
		}

		// Both HUD roots are refreshed as well, so floating names pick up the new language.
		m_AllyHUDRoot.OnLanguageChangeMode();
		m_EnemyHUDRoot.OnLanguageChangeMode();
	}

	protected override void Update()
	{
		base.Update();

		// Both menus are re-evaluated every frame because tutorial progress, ad availability and
		// gold dungeon state can change at any time.
		UpdateBuffRouletteADSReward();
		UpdateGoldDungeon();
	}

	public override void InitUI(UIManager uiManager)
	{
		base.InitUI(uiManager);

		// OpenShop is given as the goods menu's callback, so tapping it goes through OpenShop and
		// resets the new-item marks.
		uiManager.CreateMenuGoods(OpenShop);
		uiManager.UpdateGoods(m_getPlayerGameInfo);

		uiManager.UpdateLevelInfo(m_getPlayerGameInfo.GetPlayerLevel(), m_getPlayerGameInfo.GetCurExpRate(), m_getPlayerGameInfo.IsLevelMax());

		// The table value is a double truncated to int; a value of 3 creates three widgets.
		int nGuardianCount = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameGuardianSpawnMaxCount").m_dValue;
		for(int i = 0; i < nGuardianCount; i++)
		{
			GameObject objGuardian = Instantiate(m_objGuardianSkillPrefabs);
			objGuardian.transform.parent = m_tranGuardian;
			// Stacks widgets 120 units apart upward (0, 120, 240 for three), matching the slots
			// that CalPosition later compacts to.
			objGuardian.transform.localPosition = new Vector3(0, i * 120, 0);
			objGuardian.transform.localScale = Vector3.one;

			UIGuardianSkill uiGuardianSkill = objGuardian.GetComponent<UIGuardianSkill>();
			uiGuardianSkill.SetActive(false);
			m_listGuardianSkill.Add(uiGuardianSkill);
		}
	}

	public void InitHUD(CameraManager cameraMgr)
	{
		// Both roots project world positions from the in-game camera into the UI camera.
		m_AllyHUDRoot.Init(cameraMgr.m_InGameCamera, m_getUIManager.m_UICamera);
		m_EnemyHUDRoot.Init(cameraMgr.m_InGameCamera, m_getUIManager.m_UICamera);

		// Must run before any reward flight, because AddRewardItem and ShowGetGoldForGoldDungeon
		// convert positions through this camera manager.
		m_CameraManager = cameraMgr;
	}

	public override void InitPlayerUnitInfo(PlayerUnitInfo unitInfo, GAME_MODE_TYPE eGameModeType)
	{
		base.InitPlayerUnitInfo(unitInfo, eGameModeType);

		// Skill widgets receive OnUseSkillEvent as it stands at this call, which is null if
		// SetEvent has not run yet.
		RefreshSkillInfo();

		((UIHeroInfoWindow)m_UIInfoWindow[0]).Init(m_getPlayerGameInfo, m_getPlayerUnitInfo, OnUnitEnchantStart, m_UIMenuButton.OnAlramIconActive, OnMenuClose);
		((UIGuardianWindow)m_UIInfoWindow[1]).Init(m_getPlayerGameInfo, m_getPlayerUnitInfo, OnSelectGuardian, OnDespawnGuardian, m_UIMenuButton.OnAlramIconActive, OnMenuClose);
		((UIItemWindow)m_UIInfoWindow[2]).Init(m_getPlayerGameInfo, m_getPlayerUnitInfo, OnItemBuy, OnGoldExchange, m_UIMenuButton.OnAlramIconActive, OnMenuClose);
		((UIRebirthWindow)m_UIInfoWindow[3]).Init(m_getPlayerGameInfo, m_getPlayerUnitInfo, OnClickRebirth, m_UIMenuButton.OnAlramIconActive, OnMenuClose);

		((UIHeroInfoWindow)m_UIInfoWindow[0]).SetInfo(eGameModeType);
		// Pushes the stored clear-day count into the rebirth window right after it has been
		// initialised.
		SetSurvivalLiveDay(m_getPlayerGameInfo.GetClearDayCount());
	}

	public void InitPlayerUnit(Player playerUnit)
	{
		m_PlayerUnit = playerUnit;
	}

	public void SetEvent(
		NonStopEventListener bossBattleEvent,
		NonStopEventListenerIntParam useSkillEvent,
		NonStopEventListenerIntParam useGuardianSkillEvent,
	    NonStopEventListenerBoolParam toggleAutoSkillEvent,
	    NonStopEventListeneGameItemInfoBoolParam toggleGameSpeedItemEvent,
	    NonStopEventListeneGameItemInfoBoolParam toggleHolyBulletItemEvent,
	    NonStopEventListeneGameItemInfoParam usePotionItemEvent,
        NonStopEventListener goCampsiteEvent,
		NonStopEventListeneGuardianSpawn spawnGuardianEvent,
		NonStopEventListenerIntParam despawnGuardianEvent,
		NonStopEventListener rebirthEvent,
		NonStopEventListener goGoldDungeonEvent)
	{
		// The holy bullet and potion callbacks are not stored; they go straight to their widgets
		// below. Only game speed and auto skill are kept, so CheckGameItem can re-initialise those
		// widgets later.
		OnBossBattleStartEvent			= bossBattleEvent;

		OnUseSkillEvent					= useSkillEvent;
		OnUseGuardianSkillEvent			= useGuardianSkillEvent;
		OnGoCampsiteEvent				= goCampsiteEvent;
		OnSpawnGuardianEvent			= spawnGuardianEvent;
		OnDespawnGuardianEvent			= despawnGuardianEvent;
		OnRebirthEvent					= rebirthEvent;
		OnGoGoldDungeonEvent			= goGoldDungeonEvent;

		OnGameSpeedEvent				= toggleGameSpeedItemEvent;
		OnAutoSkillEvent				= toggleAutoSkillEvent;

		// Each toggle widget is shown only while the player owns the matching item; the widget is
		// initialised even when it is hidden.
		RUITools.SetActive(m_UIGameSpeedItem, m_getPlayerGameInfo.GetGameSpeedItem() != null ? true : false);
		RUITools.SetActive(m_UIAutoSkillItem, m_getPlayerGameInfo.GetAutoSkillItem() != null ? true : false);

		m_UIAutoSkillItem.Init(m_getPlayerGameInfo, toggleAutoSkillEvent);
		m_UIGameSpeedItem.Init(m_getPlayerGameInfo, toggleGameSpeedItemEvent);
		// OpenItem and SetAlramLineMessage let these widgets open the item window or post an alarm
		// line without knowing this class.
		m_UIHolyBulletItem.Init(m_getPlayerGameInfo, toggleHolyBulletItemEvent, OpenItem, SetAlramLineMessage);
		m_UIPotionItem.Init(m_getPlayerGameInfo, usePotionItemEvent, OpenItem, SetAlramLineMessage);
	}

	public void OnUnitViewName(Unit unit, Color colorName)
	{
		// Allies get their names on the ally root and all other units on the enemy root; the
		// second overload also passes a custom display string.
		if (unit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_ALLY)
		{
			m_AllyHUDRoot.AddViewName(unit, "name", colorName);
		}
		else
		{
			m_EnemyHUDRoot.AddViewName(unit, "name", colorName);

		}
	}

	public void OnUnitViewName(Unit unit, string strViewName, Color colorName)
	{
		if (unit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_ALLY)
		{
			m_AllyHUDRoot.AddViewName(unit, strViewName, "name", colorName);
		}
		else
		{
			m_EnemyHUDRoot.AddViewName(unit, strViewName, "name", colorName);
		}
	}

	public void OnUnitGage(Unit unit)
	{
		if (unit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_ALLY)
		{
			m_AllyHUDRoot.AddUnitGage(unit);
		}
		else
		{
			m_EnemyHUDRoot.AddUnitGage(unit);
		}
	}

	public void OnUnitHpGage(Unit unit, double dCurGage, double dMaxGage)
	{
		// The gauge uses the unit's own HP rate; the raw current and maximum values are used only
		// for the player's potion widget and the boss label.
		float fHpRate = unit.GetUnitHpRate();

		if (unit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_ALLY)
		{
			m_AllyHUDRoot.SetHpGage(unit, fHpRate);

			// Only the player's HP reaches the potion widget, so it can react to the player's
			// health.
			if (unit.GetUnitType() == UNIT_TYPE.UT_PLAYER)
			{
				m_UIPotionItem.SetHpInfo(dCurGage, dMaxGage);
			}
		}
		else
		{
			m_EnemyHUDRoot.SetHpGage(unit, fHpRate);

			// A boss also drives the large boss bar and a "current/max" label, for example
			// "1200/5000" after formatting.
			if (unit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_BOSS)
			{
				m_progressBossHP.value = fHpRate;

				// strLocal is a shared builder, so it is cleared before each use and must be read
				// before any other code writes to it.
				GlobalFuntion.strLocal.Clear();
				GlobalFuntion.strLocal.AppendFormat("{0}/{1}", UIFuntion.GetMeasureString(dCurGage), UIFuntion.GetMeasureString(dMaxGage));

				RUITools.SetLabelText(m_labelBossHP, GlobalFuntion.strLocal);
			}

		}

	}

	public void OnGetGold(Unit unit, double dGetAmount)
	{
		// The text appears above the unit at its collision height.
		Vector3 vPos = unit.GetPosition() + (Vector3.up * unit.GetColHeight());
		m_AllyHUDRoot.AddText(unit, "Gold", UIFuntion.GetMeasureString(dGetAmount), vPos, HUD_TYPE.HUD_GOLD);
	}

	public void OnUnitDamaged(Unit unit, double dDamage, DAMAGE_TYPE eDmgType)
	{
		if (unit == null)
		{
			return;
		}

		string strViewName = "Damage";
		// Decimals are dropped before formatting, so 123.9 becomes 123. Only the player's damage
		// gets a leading minus sign.
		string strDamageValue = ((unit.GetUnitType() == UNIT_TYPE.UT_PLAYER) ? "-" : string.Empty) + UIFuntion.GetMeasureString(System.Math.Truncate(dDamage));
		Vector3 vPos = unit.GetPosition() + (Vector3.up * unit.GetColHeight());

		if (unit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_ALLY)
		{
			m_AllyHUDRoot.AddText(unit, strViewName, strDamageValue, vPos, HUD_TYPE.HUD_DAMAGE);
		}
		else
		{
			m_EnemyHUDRoot.AddText(unit, strViewName, strDamageValue, vPos, HUD_TYPE.HUD_DAMAGE);
		}
	}

	public void OnUnitHeal(Unit unit, double dHeal)
	{
		// Heals on missing or dead units are ignored, so no "+" text floats over a corpse.
		if (unit == null
		    || unit.IsDead())
		{
			return;
		}

		string strViewName = "Heal";

		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append("+");
		GlobalFuntion.strLocal.Append(UIFuntion.GetMeasureString(dHeal));
		Vector3 vPos = unit.GetPosition() + (Vector3.up * unit.GetColHeight());

		if (unit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_ALLY)
		{
			m_AllyHUDRoot.AddText(unit, strViewName, GlobalFuntion.strLocal.ToString(), vPos, HUD_TYPE.HUD_DAMAGE);
		}
		else
		{
			m_EnemyHUDRoot.AddText(unit, strViewName, GlobalFuntion.strLocal.ToString(), vPos, HUD_TYPE.HUD_DAMAGE);
		}
	}

	public void OnUnitRecovered(Unit unit, int nRecover)
	{

	}

	public void RefreshSkillInfo()
	{
		// Each entry is placed by its own m_bySlotIndex, not by its position in the array.
		int nSkillCount = m_getPlayerGameInfo.GetSlotSkillInfo().Length;
		for (int i = 0; i < nSkillCount; i++)
		{
			CSkillSlotInfo skillInfo = m_getPlayerGameInfo.GetSlotSkillInfo()[i];

			SetSkillInfo(skillInfo, skillInfo.m_bySlotIndex);
		}
    }

	private void SetSkillInfo(CSkillSlotInfo skillInfo, int nIndex)
	{
		// The slot's parent is shown only when it has a skill; a null entry hides the slot and
		// creates nothing.
		RUITools.SetActive(m_tranSkill[nIndex], skillInfo != null);
		if (skillInfo == null)
		{
			return;
		}

		// An existing widget for this slot is re-initialised with the new skill and rune, and the
		// method returns without creating a duplicate.
		int nListCount = m_listSkill.Count;
		for (int i = 0; i < nListCount; i++)
		{
			if (m_listSkill[i].GetSlotIndex() == nIndex)
			{
				rtDataPlayerSkill dataSkill = (rtDataPlayerSkill)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.PlayerSkill, skillInfo.m_nSkillIndex);
				m_listSkill[i].Init(dataSkill, m_getPlayerUnitInfo.GetActiveSkill(skillInfo.m_nSelectRuneIndex), nIndex, m_getPlayerGameInfo.GetCurGameModeType(), OnUseSkillEvent);

				return;
			}
		}

		// For a slot seen for the first time, a widget is created under the slot parent at zero
		// offset and unit scale, then remembered in m_listSkill.
		GameObject objSkill = Instantiate(m_objSkillPrefabs);
		objSkill.transform.parent = m_tranSkill[nIndex];
		objSkill.transform.localPosition = Vector3.zero;
		objSkill.transform.localScale = Vector3.one;

		UISkill uiSkill = objSkill.GetComponent<UISkill>();

		rtDataPlayerSkill skill = (rtDataPlayerSkill)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.PlayerSkill, skillInfo.m_nSkillIndex);
		uiSkill.Init(skill, m_getPlayerUnitInfo.GetActiveSkill(skillInfo.m_nSelectRuneIndex), nIndex, m_getPlayerGameInfo.GetCurGameModeType(), OnUseSkillEvent);

		m_listSkill.Add(uiSkill);
	}

	public void OnSkillEnable(bool bEnable)
	{
		int nListCount = m_listSkill.Count;

		for (int i = 0; i < nListCount; i++)
		{
			m_listSkill[i].OnSkillEnable(bEnable);
		}
	}

    public void OnAddBuff(Buff buff)
    {
        // The alarm line is posted only when the buff manager reports that it accepted the buff.
        if (m_UIBuffManager.AddBuff(buff) == true)
        {
            GlobalFuntion.strLocal.Clear();
            // This wraps the message in a color tag, one tag when GetBuffDeBuff returns 1 and
            // another otherwise, and closes it with [-].
            GlobalFuntion.strLocal.Append((buff.GetBuffDeBuff() == 1) ? "[6FCFFF]" : "[FF6D6D]");
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Message_Buff_Alram"), NonStopDataManager.ToLocalize(buff.GetBuffName()));
            GlobalFuntion.strLocal.Append("[-]");

            SetAlramLineMessage(GlobalFuntion.strLocal.ToString());
        }
    }

	public void OnSubBuff(Buff buff)
	{
		m_UIBuffManager.SubBuff(buff);
	}

	public void SetSurvivalLiveDay(int nClearDay)
	{
		((UIRebirthWindow)m_UIInfoWindow[3]).SetSurvivalLiveDay(nClearDay);
	}

	private void OnClickRebirth()
	{
		// Rebirth always asks for confirmation first; OnRebirthStart runs only when the box
		// confirms.
		UIMessageBox msgBox = (UIMessageBox)(PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO, false));
		msgBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_Name"), NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_Start_Message"), string.Empty, OnRebirthStart);
	}

	void OnRebirthStart(UIMessageBox box)
	{
		// The box and all menus are closed before the rebirth callback fires, so no window stays
		// open across the rebirth.
		box.Close();
		OnCloseAllMenu();

		if (OnRebirthEvent != null)
		{
			OnRebirthEvent();
		}
	}

	public rtDataItem AddRewardItem(CItemBaseInfo itemBaseInfo, Unit unitMonster, Vector3 vPos)
	{
		// Builds one flight effect for a dropped item. The item type picks the destination,
		// effects and icon count, and the method returns the item data, or null when the item is
		// unknown or is a game item other than a holy bullet or potion.
		rtDataItem dataItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, itemBaseInfo.m_nDataIndex);

		if (dataItem == null)
		{
			return null;
		}

		stGetItemEffect getitemEft = new stGetItemEffect();
		getitemEft.itemInfo = itemBaseInfo;

		getitemEft.itemData = dataItem;
		getitemEft.strEffectName = string.Empty;
		getitemEft.strArriveEffectName = string.Empty;
		getitemEft.strArriveSoundName = string.Empty;
		getitemEft.strText = string.Empty;
		// Default icon width; CalShowRewardItemCountAndSize may enlarge it, and goods items
		// overwrite it with 60 below.
		getitemEft.nImageSizeW = 120;
		getitemEft.vEnd = Vector3.zero;
		getitemEft.fMoveTime = 1f;
		getitemEft.fDelayTime = 0f;
		getitemEft.bHard = false;
		getitemEft.bEffectLayer = false;
		getitemEft.OnAddGetItemEvent = OnAddGetItem;

		// Goods items replace this count with their own tiers below; other item types keep it.
		int nShowCount = CalShowRewardItemCountAndSize(itemBaseInfo.m_dCount, ref getitemEft.nImageSizeW);
		if (dataItem.m_itemType == ITEM_TYPE.IT_GOODS)
		{
			rtDataGoods goodsItem = (rtDataGoods)dataItem;
			getitemEft.vEnd = m_getUIManager.GetGoodsPosition(goodsItem.m_GoodsType);

			// Goods amounts are tiered: 100 or more shows 4 icons, 60 to 99 shows 3, 20 to 59
			// shows 2, and less shows 1.
			if (itemBaseInfo.m_dCount >= 100.0)
			{
				nShowCount = 4;
			}
			else if (itemBaseInfo.m_dCount >= 60.0)
			{
				nShowCount = 3;
			}
			else if (itemBaseInfo.m_dCount >= 20.0)
			{
				nShowCount = 2;
			}
			else
			{
				nShowCount = 1;
			}

			if (unitMonster != null)
			{
				// The monster's gold rate scales the count and truncates it; with 75 goods (3
				// icons) and a rate of 0.5, the result is (int)1.5 = 1.
				nShowCount = (int)(nShowCount * unitMonster.GetUnitInfo().GetUnitRewardGoldApplyRate());
			}

			// A rate that truncates to zero (3 × 0.2 = 0.6) still shows one icon.
			if (nShowCount == 0)
			{
				nShowCount = 1;
			}

			// Goods always fly at width 60, replacing any enlargement from
			// CalShowRewardItemCountAndSize.
			getitemEft.nImageSizeW = 60;

			if (goodsItem.m_GoodsType == GOODS_TYPE.GT_GOLD)
			{
				getitemEft.strEffectName = "FX_UI_gold";
				getitemEft.strArriveSoundName = "FX_getgold";
			}
			else if (getitemEft.vEnd == Vector3.zero)
			{
				// Goods with no counter on the UI manager, reported as a zero position, fly to the
				// campsite icon instead.
				getitemEft.vEnd = m_vCampsiteIconPos;
				getitemEft.strArriveEffectName = "FX_UI_camp_count";
			}
		}
		else if (dataItem.m_itemType == ITEM_TYPE.IT_GAMEITEM)
		{
			getitemEft.strArriveSoundName = "FX_getitem";

			rtDataGameItem gameItem = (rtDataGameItem)dataItem;
			if (gameItem.m_GameItemType == GAMEITEM_TYPE.GAT_HOLYBULLET)
			{
				getitemEft.strArriveEffectName = "FX_UI_holy_count";
				getitemEft.vEnd = m_UIHolyBulletItem.GetPos();
			}
			else if (gameItem.m_GameItemType == GAMEITEM_TYPE.GAT_POTION)
			{
				getitemEft.strArriveEffectName = "FX_UI_potion_count";
				getitemEft.vEnd = m_UIPotionItem.GetPos();
			}
			else
			{
				// Other game item types get no flight and return null, so the caller cannot tell
				// this case from unknown data.
				return null;
			}
		}
		else
		{
			// Every remaining item type flies to the campsite icon; soul stones also post a
			// localized "got" alarm line.
			getitemEft.vEnd = m_vCampsiteIconPos;
			getitemEft.strArriveEffectName = "FX_UI_camp_count";

			if (dataItem.m_itemType == ITEM_TYPE.IT_SOULSTONE)
			{
				GlobalFuntion.strLocal.Clear();
				GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Message_Get_Description"), NonStopDataManager.ToLocalize(dataItem.m_strName));

				SetAlramLineMessage(GlobalFuntion.strLocal.ToString());
			}
		}

        // The drop position is converted from the in-game camera's view into UI camera space,
        // which needs InitHUD to have run.
        getitemEft.vStart = GlobalFuntion.CalcFollowPosition(m_CameraManager.m_InGameCamera, m_getUIManager.m_UICamera, vPos);
		// The start point takes the end point's depth, so the flight stays on one UI plane.
		getitemEft.vStart.z = getitemEft.vEnd.z;
		getitemEft.vStartDir = Vector3.forward;
        
		// The manager spawns nShowCount icons; OnAddGetItem, set above, hands the item to
		// ContentsManager.
		m_UIGetItemManager.AddGetItem(getitemEft, nShowCount);

		return dataItem;
	}

	public void AddGoldRewardItem(CItemBaseInfo itemBaseInfo, Vector3 vPos)
	{
		rtDataItem dataItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, itemBaseInfo.m_nDataIndex);
		if (dataItem == null)
		{
			return;
		}

		// The explicit cast throws for non-goods data, so callers must pass a goods item.
		rtDataGoods goodsItem = (rtDataGoods)dataItem;

		stGetItemEffect getitemEft = new stGetItemEffect();
		getitemEft.itemInfo = itemBaseInfo;

		getitemEft.itemData = dataItem;
		getitemEft.strEffectName = string.Empty;
		getitemEft.strArriveEffectName = string.Empty;
		getitemEft.strArriveSoundName = string.Empty;
		getitemEft.strText = string.Empty;
		getitemEft.nImageSizeW = 60;
		getitemEft.vEnd = m_getUIManager.GetGoodsPosition(goodsItem.m_GoodsType);
		// vPos is used as given, with no camera conversion, so the caller must already supply a
		// UI-space position.
		getitemEft.vStart = vPos;
		getitemEft.vStart.z = getitemEft.vEnd.z;
		getitemEft.vStartDir = Vector3.forward;
		getitemEft.fMoveTime = 1f;
		getitemEft.fDelayTime = 0.3f;
		getitemEft.bHard = true;
		getitemEft.bEffectLayer = false;
		getitemEft.strEffectName = "FX_UI_gold";
		getitemEft.strArriveSoundName = "FX_getgold";
		getitemEft.OnAddGetItemEvent = OnAddGetItem;

		int nShowCount = CalShowRewardItemCountAndSize(itemBaseInfo.m_dCount, ref getitemEft.nImageSizeW);
		// The enlarged width from the calculation is discarded; this flight always uses width 100
		// and only keeps the icon count.
		getitemEft.nImageSizeW = 100;
        m_UIGetItemManager.AddGetItem(getitemEft, nShowCount, false);
    }

	/// <summary>
	/// Turns an amount into an icon count and enlarges nSize by the amount's magnitude. It tries
	/// powers of ten from 10 down to 1, and the first power where dCount / 10^i reaches 1 gives the
	/// count (capped at 10), while nSize grows by i tenths. For 2500 with size 120, i = 3 gives
	/// 2.5, so it returns 2 and the size becomes 120 + 36 = 156.
	/// </summary>
	private int CalShowRewardItemCountAndSize(double dCount, ref int nSize)
	{
		int nShowCount = 1;
		for (int i = 10; i >= 1; i--)
		{
			// Anything at 10^11 or more hits the cap at i = 10 and returns 10 with the size
			// doubled.
			double dShowCount = dCount / Mathf.Pow(10, i);
			if (dShowCount > 10)
			{
				dShowCount = 10;
			}
			else if (dShowCount < 1)
			{
				dShowCount = 0;
			}

			if (dShowCount > 0)
			{
				nShowCount = (int)dShowCount;
				// Fractional results are truncated, so 1.9 shows 1 icon.
				nSize += (int)(nSize * (i * 0.1f));
				return nShowCount;
			}
		}

		// Reached only for amounts under 10, where the size stays unchanged: 5 to 9 give 3, 2 to 4
		// give 2, and anything lower, negatives included, gives 1.
		if (dCount >= 10)
		{
			nShowCount = 4;
		}
		else if (dCount >= 5)
		{
			nShowCount = 3;
		}
		else if (dCount >= 2)
		{
			nShowCount = 2;
		}
		else
		{
			nShowCount = 1;
		}

		return nShowCount;
	}

	public Vector3 ShowKillCount(int nKillCount, double dReward, string strKill)
	{
		// Returns the kill counter's position so the caller can aim something at it.
		m_KillCount.SetInfo(nKillCount, dReward, strKill);
		return m_KillCount.GetPosition();
	}

	public override void UpdateItemInfo(rtDataItem updateItem)
	{
		CheckGameItem(updateItem);
	}

	private void CheckGameItem(rtDataItem checkItem)
	{
		if (checkItem == null)
		{
			return;
		}

		// Only game speed and auto skill items matter here: their widgets are re-shown and
		// re-initialised with the stored callbacks after the item changes. Every other item is
		// ignored.
		if (checkItem.m_itemType == ITEM_TYPE.IT_GAMEITEM)
		{
			rtDataGameItem gameItem = (rtDataGameItem)checkItem;

			if (gameItem.m_GameItemType == GAMEITEM_TYPE.GAT_GAMESPEED)
			{
				RUITools.SetActive(m_UIGameSpeedItem, m_getPlayerGameInfo.GetGameSpeedItem() != null ? true : false);
				m_UIGameSpeedItem.Init(m_getPlayerGameInfo, OnGameSpeedEvent);
			}
			else if (gameItem.m_GameItemType == GAMEITEM_TYPE.GAT_AUTOSKILL)
			{
				RUITools.SetActive(m_UIAutoSkillItem, m_getPlayerGameInfo.GetAutoSkillItem() != null ? true : false);
				m_UIAutoSkillItem.Init(m_getPlayerGameInfo, OnAutoSkillEvent);
			}
			return;
		}
	}

	public void ShowNextStageName(string strStageName, string strStageSubName, Color color, Action callback)
	{
		m_getUIManager.ShowNextStageName(strStageName, strStageSubName, color, callback);
	}

	public void HideNextStageName()
	{
		m_getUIManager.HideNextStageName();
	}

	public void UpdateBuffRouletteADSReward()
	{
		if(m_UIBuffRouletteMenuADS == null)
		{
			return;
		}

		// The ad menu stays hidden until the campsite introduction tutorial is complete.
		if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_CampsiteIntroduction) == false)
		{
			m_UIBuffRouletteMenuADS.SetActive(false);
			return;
		}

		// After the tutorial, visibility follows ad availability, and the remaining cooldown is
		// pushed every frame.
		m_UIBuffRouletteMenuADS.SetActive(UnitySingleton<AdsManager>.Instance.IsShowableAds());

		m_UIBuffRouletteMenuADS.UpdateRewardRemainTime(m_getPlayerGameInfo.GetADSNexBuffRouletteADSTime());
	}

    void StartBuffRoulette(rtDataShop rewardItem, int nCount)
	{
		// This and CancleBuffRouletteADS are ad callbacks. Both close the screen block opened by
		// OnBuffRouletteADSReward and the confirmation box if either is still up.
		UIPopUp	uiBlock = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);
		if (uiBlock != null)
		{
			uiBlock.Close();
		}

		UIPopUp	uiMsgBox = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO);
		if (uiMsgBox != null)
		{
			uiMsgBox.Close();
		}

		UIBuffRoulette uiBuffRoulette = (UIBuffRoulette)(PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BUFF_ROULETTE, false));
		uiBuffRoulette.SetInfo(m_PlayerUnit);

		// The roulette opens for m_PlayerUnit, so InitPlayerUnit must have run, and the ad time is
		// recorded to start the cooldown.
		UnitySingleton<PlayerGameInfo>.Instance.SetBuffRouletteADSTime();
	}

	void CancleBuffRouletteADS()
	{
		UIPopUp	uiBlock = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);
		if (uiBlock != null)
		{
			uiBlock.Close();
		}

		UIPopUp	uiMsgBox = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO);
		if (uiMsgBox != null)
		{
			uiMsgBox.Close();
		}

		// A cancelled or failed ad records the ad time too, so it starts the same cooldown as a
		// finished one.
		UnitySingleton<PlayerGameInfo>.Instance.SetBuffRouletteADSTime();
	}

	private void UpdateGoldDungeon()
	{
		if (m_UIMenuGoldDungeon == null)
		{
			return;
		}

		// The gold dungeon menu follows the same tutorial gate, then shows or hides as
		// PlayerGameInfo reports, refreshing the open point only while shown.
		if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_CampsiteIntroduction) == false)
		{
			m_UIMenuGoldDungeon.SetActive(false);
			return;
		}

		bool showGoldDungeonMenu = m_getPlayerGameInfo.IsShowGoldDungeonMenu();

		m_UIMenuGoldDungeon.SetActive(showGoldDungeonMenu);

		if (showGoldDungeonMenu == true)
		{
			m_UIMenuGoldDungeon.SetInfo(m_getPlayerGameInfo.GetGoldDungeonOpenPoint());
		}
	}

	public void OnStartGoldDungeon()
	{
		// The gold dungeon callback fires only when the dungeon is open, but ContentsManager is
		// notified either way.
		if (UnitySingleton<PlayerGameInfo>.Instance.IsGoldDungeonOpen() == true &&
			OnGoGoldDungeonEvent != null)
		{
			OnGoGoldDungeonEvent();
		}

		UnitySingleton<ContentsManager>.Instance.OnStartGoldDungeon(false);
	}

	public void ShowGetGoldForGoldDungeon(CItemBaseInfo itemBaseInfo, Vector3 vPos, NonStopEventListenerCItemBaseInfoParam addGetItemEvent)
	{
		// The pickup is skipped while the gold dungeon menu is not shown, because that menu is the
		// flight target.
		if(m_UIMenuGoldDungeon == null ||
			UnitySingleton<PlayerGameInfo>.Instance.IsShowGoldDungeonMenu() == false)
		{
			return;
		}

		rtDataItem dataItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, itemBaseInfo.m_nDataIndex);
		if (dataItem == null)
		{
			return;
		}

		rtDataGoods goodsItem = (rtDataGoods)dataItem;

		stGetItemEffect getitemEft = new stGetItemEffect();
		getitemEft.itemInfo = itemBaseInfo;

		getitemEft.itemData = dataItem;
		getitemEft.strEffectName = string.Empty;
		getitemEft.strArriveEffectName = "FX_UI_gold_dungeon";
		getitemEft.strArriveSoundName = "FX_gold_dungeon";
		getitemEft.strText = string.Empty;
		getitemEft.nImageSizeW = 60;
		// The flight ends on the gold dungeon menu itself, always with one icon on the effect
		// layer.
		getitemEft.vEnd = m_UIMenuGoldDungeon.transform.position;
		getitemEft.vStart = GlobalFuntion.CalcFollowPosition(m_CameraManager.m_InGameCamera, m_getUIManager.m_UICamera, vPos);
		getitemEft.vStart.z = getitemEft.vEnd.z;
		getitemEft.vStartDir = Vector3.forward;
		getitemEft.fMoveTime = 1f;
		getitemEft.fDelayTime = 0.3f;
		getitemEft.bHard = true;
		getitemEft.bEffectLayer = true;
		// The caller's callback receives the item instead of OnAddGetItem, so this gold is not
		// added through ContentsManager here.
		getitemEft.OnAddGetItemEvent = addGetItemEvent;

        m_UIGetItemManager.AddGetItem(getitemEft, 1, false);
	}

	public void OnGoCampsite()
	{
		if (OnGoCampsiteEvent != null)
		{
			OnGoCampsiteEvent();
		}
	}

	public void ShowBossBtn(bool bShow, int nBossLevel = 1)
	{
		RUITools.SetActive(m_objBossBtn, bShow);

		if (bShow == true)
		{
			// Sprite names take the boss level as a suffix; level 3 uses "Icon_Boss_Img_3" and
			// "Icon_Boss_Alarm_3".
			RUITools.SetSprite(m_spriteBossIcon, "Icon_Boss_Img_" + nBossLevel);
			RUITools.SetSprite(m_spriteBossAlarm, "Icon_Boss_Alarm_" + nBossLevel);
        }
	}

	public void ShowBossHP(bool bShow)
	{
		RUITools.SetActive(m_progressBossHP, bShow);
	}

	public void StartBossBattle()
	{
		if (OnBossBattleStartEvent != null)
		{
			OnBossBattleStartEvent();
		}
	}

	public void ShowWarnning(bool bShow)
	{
		RUITools.SetActive(m_objWarnning, bShow);
	}

	public void UpdateEXP()
	{
		m_getUIManager.UpdateLevelInfo(m_getPlayerGameInfo.GetPlayerLevel(), m_getPlayerGameInfo.GetCurExpRate(), m_getPlayerGameInfo.IsLevelMax());
	}

	public void UpdateGoods()
	{
		m_getUIManager.UpdateGoods(m_getPlayerGameInfo);
    }

	private void OnItemBuy(GAMEITEM_TYPE eType, int nCount)
	{
		rtDataShop itemData = UnitySingleton<ShopManager>.Instance.GetShopDataForFastBuy(eType);
		UnitySingleton<ContentsManager>.Instance.OnShopItemFastBuy(itemData);
		UnitySingleton<AnalyticsManager>.Instance.GemUseLog(eType, nCount);
	}

	private bool OnGoldExchange(double dExchangeValue)
	{
		return UnitySingleton<ContentsManager>.Instance.OnGoldExchnage(dExchangeValue);
	}

	public void OpenShop()
	{
		m_getUIManager.OpenShop(m_getPlayerGameInfo);
		UnitySingleton<ShopManager>.Instance.InitNewOpenShopItem();
	}

	public void OpenChallenge()
	{
		m_getUIManager.OpenChallenge(m_getPlayerGameInfo);
	}

	public void OpenAchievement()
	{
		m_getUIManager.OpenAchievement(m_getPlayerGameInfo);
	}

	public void OpenHeroInfo()
	{
		// The four Open methods toggle: tapping the menu that is already open closes every window
		// instead of reopening it.
		if (CheckMenuClose(MENU_INGAME_TYPE.MIT_Hero))
		{
			return;
		}

		OpenInfoWindow(MENU_INGAME_TYPE.MIT_Hero);
		m_UIMenuButton.OnClickMenu(MENU_INGAME_TYPE.MIT_Hero);
	}

	public void OpenGuardian()
	{
		if (CheckMenuClose(MENU_INGAME_TYPE.MIT_Guardian))
		{
			return;
		}

		OpenInfoWindow(MENU_INGAME_TYPE.MIT_Guardian);
		m_UIMenuButton.OnClickMenu(MENU_INGAME_TYPE.MIT_Guardian);
	}

	public void OpenItem()
	{
		if (CheckMenuClose(MENU_INGAME_TYPE.MIT_Item))
		{
			return;
		}

		OpenInfoWindow(MENU_INGAME_TYPE.MIT_Item);
        m_UIMenuButton.OnClickMenu(MENU_INGAME_TYPE.MIT_Item);
    }

	public void OpenRevival()
	{
		if (CheckMenuClose(MENU_INGAME_TYPE.MIT_Rebirth))
		{
			return;
		}

		OpenInfoWindow(MENU_INGAME_TYPE.MIT_Rebirth);
		m_UIMenuButton.OnClickMenu(MENU_INGAME_TYPE.MIT_Rebirth);
	}

	public void OpenOption()
	{
		UIOption uiOptipn = (UIOption)(PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_OPTION, false));
		uiOptipn.SetEvent(CheckSocialLogin);
	}

	public void OpenBuffRouletteADSReward()
	{
		// Nothing happens while the ad cooldown is running; otherwise a confirmation box leads to
		// OnBuffRouletteADSReward.
		if (m_UIBuffRouletteMenuADS.IsADSWaitTime() == true)
		{
			return;
		}

		UIMessageBox msgBox = (UIMessageBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO, false);
		   msgBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_BuffRoulette_Name"), 
						  NonStopDataManager.ToLocalize("$strKey_UI_BuffRoulette_Ads_RewardDescription"),
						  NonStopDataManager.ToLocalize("$strKey_UI_Ads_Start"), 
						  OnBuffRouletteADSReward);
	}

	private void OnBuffRouletteADSReward(UIMessageBox box)
	{
		 // When the ad starts, a screen block covers input until the ad callbacks close it; when
		 // it cannot start, only the confirmation box is closed.
		 if (UnitySingleton<AdsManager>.Instance.ShowAds(null, StartBuffRoulette, CancleBuffRouletteADS, CancleBuffRouletteADS) == true)
        {
            PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);
        }
        else
        {
            box.Close();
        }
    }

	private void OpenInfoWindow(MENU_INGAME_TYPE menuType)
	{
		// Exactly the windows whose menu type matches are opened and the rest are closed, all
		// given the old m_bViewWindow, so they can tell switching between windows from opening the
		// first one.
		for(int i = 0; i < m_UIInfoWindow.Length; i++)
		{
			if(m_UIInfoWindow[i].GetMenuType() == menuType)
			{
				m_UIInfoWindow[i].Open(m_bViewWindow);
			}
			else
			{
				m_UIInfoWindow[i].Close(m_bViewWindow);
			}
		}

		// Opening eases the camera into its UI view over 0.3 seconds; OnMenuClose eases it back
		// over 0.2.
		m_CameraManager.ChangeCameraForUI(true, 0.3f, TelrariaMath.EaseType.easeOutQuart);
		m_bViewWindow = true;
	}

	private bool CheckMenuClose(MENU_INGAME_TYPE menuType)
	{
		// Compares against the menu button's record of the open menu, not against the windows
		// themselves.
		if (m_UIMenuButton.GetOpenMenuType() == menuType)
		{
			OnCloseAllMenu();
			return true;
		}

		return false;
	}

	private void OnMenuClose()
	{
		// Also passed to every window as its close callback, so a window closing itself resets the
		// menu buttons, the flag and the camera.
		m_UIMenuButton.OnAllCloseMenu();
		m_bViewWindow = false;
		m_CameraManager.ChangeCameraForUI(false, 0.2f, TelrariaMath.EaseType.easeOutQuart);
	}

	private bool OnUnitEnchantStart(MainAbilityType eAbilityType, double dCost)
	{
		// The hero window refreshes whether or not the enchant succeeded, and the result is
		// returned to the window that asked.
		bool bEnchant = UnitySingleton<ContentsManager>.Instance.OnUnitEnchantStart(m_getPlayerUnitInfo, eAbilityType, dCost);

		((UIHeroInfoWindow)m_UIInfoWindow[0]).UpdateEnchant();

		return bEnchant;
	}

	public bool OnSelectGuardian(rtDataGuardian soulstoneItemInfo)
	{
		// Refuses a new guardian once the selected count reaches the configured maximum; with a
		// maximum of 3 and 3 selected it returns false. It returns true even when no spawn
		// callback is set.
		if ((NonStopDataManager.GetMethod().GetKeyValue("IngameGuardianSpawnMaxCount").m_dValue <= UnitySingleton<PlayerGameInfo>.Instance.GetSelectGuardians().Count))
		{
			return false;
		}

		if(OnSpawnGuardianEvent != null)
		{
			OnSpawnGuardianEvent(soulstoneItemInfo);
		}

		return true;
	}

	public void OnDespawnGuardian(int nGuardianIndex)
	{
		if(OnDespawnGuardianEvent != null)
		{
			OnDespawnGuardianEvent(nGuardianIndex);
		}

		// Hides the widget of the removed guardian and packs the other active widgets into
		// consecutive slots. With guardians A, B and C in slots 0 to 2, despawning B leaves A in 0
		// and C in 1.
		int nIndex = 0;
		int nGuardianSkillCount = m_listGuardianSkill.Count;
		for (int i = 0; i < nGuardianSkillCount; i++)
		{
			if (m_listGuardianSkill[i].GetGuardianIndex() == nGuardianIndex)
			{
				m_listGuardianSkill[i].SetActive(false);
			}
			else if (m_listGuardianSkill[i].GetActive())
			{
				m_listGuardianSkill[i].CalPosition(nIndex);
				++nIndex;
			}
		}

		((UIGuardianWindow)m_UIInfoWindow[1]).OnDespawnGuardian(nGuardianIndex);
	}

	private void OnAddGetItem(CItemBaseInfo info)
	{
		UnitySingleton<ContentsManager>.Instance.AddItem(info);
	}

	public void OnCloseAllMenu()
	{
		// OnMenuClose clears m_bViewWindow first, so every window below is closed with false.
		OnMenuClose();

		for(int i = 0; i < m_UIInfoWindow.Length; i++)
		{
			m_UIInfoWindow[i].Close(m_bViewWindow);
		}
    }

    public bool IsUnitEnchantAlram()
	{
		// The hero window decides whether the enchant alarm should show.
		return ((UIHeroInfoWindow)m_UIInfoWindow[0]).IsDefenceEnchantReady();
	}

    public void OnLockMenu(MENU_INGAME_TYPE eType, bool bLock)
	{
		m_UIMenuButton.OnLockMenu(eType, bLock);
	}

}
