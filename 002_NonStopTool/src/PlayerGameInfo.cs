/*
 * Keeps the player's state as a singleton. It loads one persisted GameData and builds runtime
 * objects from it: items, equipped slots, soul stones, artifacts, title names, skills and enchant
 * levels. Most changes write to both the runtime objects and the matching GameData lists, so the
 * next save stays consistent. Init must run first because almost every member reads
 * m_PlayerGameData or m_rtCurAccountInfo, and Init also sets up several other managers in a fixed
 * order. Stage choice, survival mode, gold dungeon points, experience, rebirth and league scores
 * are all worked out against rows from NonStopDataManager.
 */
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGameInfo : UnitySingleton<PlayerGameInfo>
{
	/// <summary>
	/// Built in Awake from the device identifier plus a fixed suffix and returned by GetPlayerKey.
	/// </summary>
	private string m_strPlayerKey;

	/// <summary>
	/// The persisted player data. It is null until LoadData runs, and ChangeCloudData sets it back
	/// to null so that a forced Init reloads it.
	/// </summary>
	private GameData m_PlayerGameData;

	/// <summary>
	/// Local date at midnight from the time Awake ran; the time of day is dropped.
	/// </summary>
	public DateTime m_PlayStartDate;

	/// <summary>
	/// Set by SetGameModeByStageType when a stage is chosen, set to GMT_NONE when a null stage is
	/// passed, or set directly through SetCurGameModeType.
	/// </summary>
	private GAME_MODE_TYPE m_eCurGameMode = GAME_MODE_TYPE.GMT_TRAINING;

	/// <summary>
	/// One runtime wrapper for each entry of GameData.m_listItem, created by CreateItemInfo.
	/// GetItem, GetItemGoods and GetItemGameItem search this list in order and return the first
	/// match.
	/// </summary>
	public List<ItemInfo> m_listItems = new List<ItemInfo>();

	/// <summary>
	/// At most one equipped item per slot type. UnEquip keeps the key and sets its value to null,
	/// so readers must handle null values.
	/// </summary>
	public Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> m_dicEquipedItemInfo = new Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo>();

	/// <summary>
	/// For each detail type from 1 to 6, every Equip table row of that type. These are table rows,
	/// not items the player owns.
	/// </summary>
	public Dictionary<EQUIP_DETAIL_TYPE, List<rtDataEquip>> m_dicInventoryEquipItemInfo = new Dictionary<EQUIP_DETAIL_TYPE, List<rtDataEquip>>();

	/// <summary>
	/// Slot types marked as holding new or enchant-ready gear. AddExclamationEquipItem never adds a
	/// type twice.
	/// </summary>
	public List<EQUIP_DETAIL_TYPE> m_listExclamationEquipItemType = new List<EQUIP_DETAIL_TYPE>();

	/// <summary>
	/// PK kill records that live only in memory. They are not part of GameData and are cleared by
	/// InitList and InitPlayerKillInfoList.
	/// </summary>
	private List<PlayerGameInfo.stPKPlayerKillInfo> m_listPKPlayerKillInfo = new List<PlayerGameInfo.stPKPlayerKillInfo>();

	/// <summary>
	/// One runtime skill wrapper for each CSkillLearnInfo in GameData.m_listLearnSkill.
	/// </summary>
	public List<PlayerSkillInfo> m_listLearnSkill = new List<PlayerSkillInfo>();

	/// <summary>
	/// Four entries (attack, HP, skill attack, defence). Each level is the bought level plus the
	/// fixed level. InitUnitEnchant rebuilds the list and the Add*UnitEnchant methods change
	/// entries in place.
	/// </summary>
	public List<stMainAbilityInfo> m_listUnitEnchant = new List<stMainAbilityInfo>();

	/// <summary>
	/// A buffer that GetUnitEnchantForBossDungeon clears and refills on each call, so a reference
	/// kept by a caller changes on the next call.
	/// </summary>
	private List<stMainAbilityInfo> m_listUnitEnchantForBossDungeon = new List<stMainAbilityInfo>();

	public List<ArtifactItemInfo> m_listArtifact = new List<ArtifactItemInfo>();

	/// <summary>
	/// Title-name items keyed by item index. Adding an index that is already present throws.
	/// </summary>
	public Dictionary<int, TitleNameItemInfo> m_dicTitleName = new Dictionary<int, TitleNameItemInfo>();

	/// <summary>
	/// Every owned soul stone item; each one is also in m_listItems.
	/// </summary>
	private List<SoulStoneItemInfo> m_listSoulStone = new List<SoulStoneItemInfo>();

	/// <summary>
	/// Owned soul stones whose index is in GameData's selected-guardian list.
	/// </summary>
	private List<SoulStoneItemInfo> m_listSelectSoulStone = new List<SoulStoneItemInfo>();

	/// <summary>
	/// The AccountInfo row for the current player level, chosen by position in InitAccountInfo. A
	/// TargetEXP of 0 on this row means maximum level.
	/// </summary>
	private rtDataAccountInfo m_rtCurAccountInfo;

	/// <summary>
	/// Cached survival mode row whose level range held the last level passed to
	/// SetSurvivalStageMode. The table is scanned again only when a level falls outside this range.
	/// </summary>
	private rtDataSurvivalStageMode m_rtSurvivalStageMode;

	/// <summary>
	/// Row of the stage chosen last; SetCurStageIndex sets it together with m_nSelectStageIndex.
	/// </summary>
	private rtDataStage m_rtCurStageData;

	private int m_nSelectStageIndex;

	/// <summary>
	/// The selected index from before the latest SetCurStageIndex call.
	/// </summary>
	private int m_nPreStageIndex;

	public bool m_bStartCampsiteGoldDungeon;

	private SHOP_MARKET_ID m_eShopMarketID = SHOP_MARKET_ID.SMI_Ios;

	/// <summary>
	/// Rates parsed from the IngamePotion key value in Init and read by the saved potion index.
	/// </summary>
	private float[] m_arrayAutoPotionRate;

	private bool m_bUseGameSpeed;

	private bool m_bUseAutoSkill;

	public GAME_LOCATION_TYPE m_eGameLocation;

	public bool m_bTitleLoaded;

	public bool m_bLoaded;

	public int m_nRebirthLevel = 1;

	public bool m_bUseHollyBullet;

	public bool m_bHaveResetBonusReward;

	public bool m_bRebirthComplete;

	public bool m_bBattleStart;

	/// <summary>
	/// End of the buff-roulette ad cooldown, held only in memory. It starts at a fixed past time,
	/// so the first check finds the cooldown over.
	/// </summary>
	public DateTime m_dateNextBuffRouletteADSReward = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Local);

	public bool m_bCheckedRebirth;

	public BuffItemManager m_BuffItemManager = new BuffItemManager();

	/// <summary>
	/// Open-point target read from the GoldDungeonOpenPoint key in Init. The menu shows at 90% of
	/// this target and the dungeon opens at 100%.
	/// </summary>
	public int m_nGoldDungeonOpenPoint;

	private GiftManager m_GiftManager = new GiftManager();

	private void Awake()
	{
		this.m_strPlayerKey = SystemInfo.deviceUniqueIdentifier + "nonstop";
		this.m_eShopMarketID = SHOP_MARKET_ID.SMI_Ios;
		this.m_eShopMarketID = SHOP_MARKET_ID.SMI_Ios;
		// The date is rebuilt from year, month and day only, so m_PlayStartDate carries no time of
		// day.
		DateTime now = DateTime.Now;
		this.m_PlayStartDate = new DateTime(now.Year, now.Month, now.Day);
	}

	/// <summary>
	/// Builds all runtime state from the persisted data and initializes the dependent managers.
	/// bForce re-runs setup after the first load, for example after ChangeCloudData.
	/// </summary>
	public void Init(bool bForce = false)
	{
		if (this.m_bLoaded && !bForce)
		{
			return;
		}
		UnitySingleton<TimeManager>.Instance.Init();
		// Loads data only when none is held, so a forced Init without ChangeCloudData rebuilds
		// from the same GameData object.
		this.LoadData();
		UnitySingleton<NonStopGameSystem>.Instance.Init(this);
		// The runtime lists are cleared before they are rebuilt, so a forced re-init neither
		// doubles entries nor throws on duplicate dictionary keys.
		this.InitList();
		// Account info is set before anything reads m_rtCurAccountInfo; the experience and level
		// methods depend on it.
		this.InitAccountInfo();
		this.InitItemInfo();
		this.InitUnitEnchant();
		this.InitSkill();
		this.InitQuest();
		this.InitTitleName();
		UnitySingleton<AdsManager>.Instance.Init();
		// ShopManager gets the live shop lists from GameData, so its changes reach the next save.
		UnitySingleton<ShopManager>.Instance.Init(this, this.m_PlayerGameData.m_NewsstandShopItemInfo, this.m_PlayerGameData.m_listShopBuyItemInfo, this.m_eShopMarketID);
		string strValue = NonStopDataManager.GetMethod().GetKeyValue("IngamePotion").m_strValue;
		this.m_arrayAutoPotionRate = TelrariaFuntion.ParsingArrayFloat(strValue);
		// An empty artifact buy list is filled by ItemManager; a list that already has entries is
		// kept as saved.
		if (this.m_PlayerGameData.m_listArtifactBuyList.Count == 0)
		{
			UnitySingleton<ItemManager>.Instance.RefreshArtifactItemList(this.m_PlayerGameData.m_listArtifactBuyList, this);
		}
		// The table stores numbers as doubles, so the cast drops any fractional part.
		this.m_nGoldDungeonOpenPoint = (int)NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonOpenPoint").m_dValue;
		UnitySingleton<TimeManager>.Instance.AddResetTime(ResetTimeType.RTT_CAMPSITE_EVENT, this.m_PlayerGameData.m_NextEventRewardTime, (int)NonStopDataManager.GetMethod().GetKeyValue("EventRewardTime").m_dValue);
		// LeagueManager is given InitLeague as a callback, which updates league flags and saves.
		UnitySingleton<LeagueManager>.Instance.Init(new NonStopEventListener(this.InitLeague));
		// Set last, so the early return at the top only skips once a whole Init has finished.
		this.m_bLoaded = true;
	}

	private void LoadData()
	{
		// Data already in memory is kept; only ChangeCloudData makes the next forced Init read
		// from storage again.
		if (this.m_PlayerGameData != null)
		{
			return;
		}
		this.m_PlayerGameData = NonStopGameSystem.LoadPlayerGameInfo();
	}

	public void SaveData()
	{
		// Nothing is written until the title flag is set and the training tutorial phase is done,
		// so many callers can call this freely before then.
		if (!this.m_bTitleLoaded || !UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_Training))
		{
			return;
		}
		NonStopGameSystem.SavePlayerGameInfo(this.m_PlayerGameData);
	}

	private void InitList()
	{
		this.m_listItems.Clear();
		this.m_dicEquipedItemInfo.Clear();
		this.m_dicInventoryEquipItemInfo.Clear();
		this.m_listLearnSkill.Clear();
		this.m_listUnitEnchant.Clear();
		this.m_listArtifact.Clear();
		this.m_dicTitleName.Clear();
		this.m_listSoulStone.Clear();
		this.m_listSelectSoulStone.Clear();
		this.m_listPKPlayerKillInfo.Clear();
	}

	private void InitAccountInfo()
	{
		// Finds the account row by position: the Nth row in table enumeration order for player
		// level N. For example, level 3 selects the third row. If the level is past the last row,
		// the previous value is kept.
		Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.AccountInfo);
		int num = 1;
		Dictionary<int, rtData>.Enumerator enumerator = table.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, rtData> current = enumerator.Current;
			rtDataAccountInfo rtDataAccountInfo = (rtDataAccountInfo)current.Value;
			if (num == (int)this.m_PlayerGameData.m_PlayerInfo.m_nPlayerLevel)
			{
				this.m_rtCurAccountInfo = rtDataAccountInfo;
				break;
			}
			num++;
		}
	}

	/// <summary>
	/// Builds the runtime wrapper subclass that matches the row's item type and casts both the row
	/// and the save entry to the types that subclass expects. Types not listed here get a plain
	/// ItemInfo.
	/// </summary>
	public ItemInfo CreateItemInfo(rtDataItem rtItem, CItemBaseInfo baseInfo)
	{
		switch (rtItem.m_itemType)
		{
		case ITEM_TYPE.IT_EQUIP:
		{
			EquipItemInfo equipItemInfo = new EquipItemInfo();
			equipItemInfo.SetEquipData((rtDataEquip)rtItem, (CEquipItemInfo)baseInfo);
			return equipItemInfo;
		}
		case ITEM_TYPE.IT_ARTIFACT:
		{
			ArtifactItemInfo artifactItemInfo = new ArtifactItemInfo();
			artifactItemInfo.SetArtifactData((nonstopCommon.Data.rtDataArtifact)rtItem, baseInfo);
			return artifactItemInfo;
		}
		case ITEM_TYPE.IT_GOODS:
		{
			GoodsItemInfo goodsItemInfo = new GoodsItemInfo();
			goodsItemInfo.SetGoodsData((rtDataGoods)rtItem, baseInfo);
			return goodsItemInfo;
		}
		case ITEM_TYPE.IT_SOULSTONE:
		{
			SoulStoneItemInfo soulStoneItemInfo = new SoulStoneItemInfo();
			soulStoneItemInfo.SetSoulStoneData((nonstopCommon.Data.rtDataSoulStone)rtItem, (CSoulStoneItemInfo)baseInfo);
			return soulStoneItemInfo;
		}
		case ITEM_TYPE.IT_GAMEITEM:
		{
			GameItemInfo gameItemInfo = new GameItemInfo();
			gameItemInfo.SetGameItemData((rtDataGameItem)rtItem, baseInfo);
			return gameItemInfo;
		}
		case ITEM_TYPE.IT_TITLENAME:
		{
			TitleNameItemInfo titleNameItemInfo = new TitleNameItemInfo();
			titleNameItemInfo.SetTitleNameData((rtDataTitleName)rtItem, baseInfo);
			return titleNameItemInfo;
		}
		}
		ItemInfo itemInfo = new ItemInfo();
		itemInfo.SetData(rtItem, baseInfo);
		return itemInfo;
	}

	private void InitItemInfo()
	{
		// First pass: one wrapper for each saved item, with its table row looked up by data index.
		int count = this.m_PlayerGameData.m_listItem.Count;
		for (int i = 0; i < count; i++)
		{
			CItemBaseInfo cItemBaseInfo = this.m_PlayerGameData.m_listItem[i];
			rtDataItem rtItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, cItemBaseInfo.m_nDataIndex);
			ItemInfo itemInfo = this.CreateItemInfo(rtItem, cItemBaseInfo);
			this.m_listItems.Add(itemInfo);
		}
		count = this.m_PlayerGameData.m_PlayerInfo.m_listEquiped.Count;
		// Walks the equipped list backwards so that removing entry j does not shift entries not
		// yet visited. If two saved entries share a slot type, the later one wins. For example,
		// with [A, B] both weapons, B is equipped first and A is removed from the saved list.
		for (int j = count - 1; j >= 0; j--)
		{
			CItemBaseInfo cItemBaseInfo2 = this.m_PlayerGameData.m_PlayerInfo.m_listEquiped[j];
			// Each equipped entry must match an owned item by data index; a missing item makes the
			// cast give null, and the next line dereferences it.
			EquipItemInfo equipItemInfo = (EquipItemInfo)this.GetItem(cItemBaseInfo2.m_nDataIndex);
			EquipItemInfo equipItemInfo2 = null;
			if (this.m_dicEquipedItemInfo.TryGetValue(equipItemInfo.GetEquipData().m_equipDetailType, out equipItemInfo2))
			{
				this.m_PlayerGameData.m_PlayerInfo.m_listEquiped.Remove(this.m_PlayerGameData.m_PlayerInfo.m_listEquiped[j]);
			}
			else
			{
				equipItemInfo.SetEquiped(true);
				this.m_dicEquipedItemInfo.Add(equipItemInfo.GetEquipData().m_equipDetailType, equipItemInfo);
			}
		}
		// Third pass: sorts owned items into the soul stone, guardian, artifact and title-name
		// collections.
		count = this.m_listItems.Count;
		for (int k = 0; k < count; k++)
		{
			ItemInfo itemInfo2 = this.m_listItems[k];
			if (itemInfo2.GetItemType() == ITEM_TYPE.IT_SOULSTONE)
			{
				this.m_listSoulStone.Add((SoulStoneItemInfo)itemInfo2);
				int count2 = this.m_PlayerGameData.m_PlayerInfo.m_listSelectGuardian.Count;
				for (int l = 0; l < count2; l++)
				{
					if (this.m_PlayerGameData.m_PlayerInfo.m_listSelectGuardian[l] == itemInfo2.GetItemIndex())
					{
						this.m_listSelectSoulStone.Add((SoulStoneItemInfo)itemInfo2);
					}
				}
			}
			else if (itemInfo2.GetItemType() == ITEM_TYPE.IT_ARTIFACT)
			{
				this.m_listArtifact.Add((ArtifactItemInfo)itemInfo2);
			}
			else if (itemInfo2.GetItemType() == ITEM_TYPE.IT_TITLENAME)
			{
				this.m_dicTitleName.Add(itemInfo2.GetItemIndex(), (TitleNameItemInfo)itemInfo2);
			}
		}
		// Fills the catalogue for detail types 1 to 6, cast from ints; InitList has already
		// cleared the dictionary, so Add does not hit existing keys.
		for (int m = 1; m < 7; m++)
		{
			this.m_dicInventoryEquipItemInfo.Add((EQUIP_DETAIL_TYPE)m, this.SetEquipDataList((EQUIP_DETAIL_TYPE)m));
		}
	}

	/// <summary>
	/// Scans the whole Equip table and returns every row whose detail type equals eType.
	/// </summary>
	private List<rtDataEquip> SetEquipDataList(EQUIP_DETAIL_TYPE eType)
	{
		List<rtDataEquip> list = new List<rtDataEquip>();
		Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Equip);
		Dictionary<int, rtData>.Enumerator enumerator = table.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, rtData> current = enumerator.Current;
			rtDataEquip rtDataEquip = (rtDataEquip)current.Value;
			if (rtDataEquip.m_equipDetailType == eType)
			{
				list.Add(rtDataEquip);
			}
		}
		return list;
	}

	/// <summary>
	/// Rebuilds the four enchant entries in a fixed order. Each level is bought plus fixed: for
	/// example, attack level 3 plus fixed 2 gives 5.
	/// </summary>
	private void InitUnitEnchant()
	{
		this.m_listUnitEnchant.Clear();
		stMainAbilityInfo item = default(stMainAbilityInfo);
		item.m_eMainAbilityType = MainAbilityType.MAT_Attack;
		item.m_nLevel = this.m_PlayerGameData.m_PlayerInfo.m_nAddAttackLevel + this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddAttackLevel;
		this.m_listUnitEnchant.Add(item);
		stMainAbilityInfo item2 = default(stMainAbilityInfo);
		item2.m_eMainAbilityType = MainAbilityType.MAT_HP;
		item2.m_nLevel = this.m_PlayerGameData.m_PlayerInfo.m_nAddHPLevel + this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddHPLevel;
		this.m_listUnitEnchant.Add(item2);
		stMainAbilityInfo item3 = default(stMainAbilityInfo);
		item3.m_eMainAbilityType = MainAbilityType.MAT_SkillAttack;
		item3.m_nLevel = this.m_PlayerGameData.m_PlayerInfo.m_nAddSkillAttackLevel + this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddSkillAttackLevel;
		this.m_listUnitEnchant.Add(item3);
		stMainAbilityInfo item4 = default(stMainAbilityInfo);
		item4.m_eMainAbilityType = MainAbilityType.MAT_Defence;
		item4.m_nLevel = this.m_PlayerGameData.m_PlayerInfo.m_nAddDefenceLevel + this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddDefenceLevel;
		this.m_listUnitEnchant.Add(item4);
	}

	/// <summary>
	/// Boss-dungeon levels ignore bought levels and use 1 plus the fixed level. For example, fixed
	/// attack 2 gives 3.
	/// </summary>
	public List<stMainAbilityInfo> GetUnitEnchantForBossDungeon()
	{
		this.m_listUnitEnchantForBossDungeon.Clear();
		stMainAbilityInfo item = default(stMainAbilityInfo);
		item.m_eMainAbilityType = MainAbilityType.MAT_Attack;
		item.m_nLevel = 1 + (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddAttackLevel;
		this.m_listUnitEnchantForBossDungeon.Add(item);
		stMainAbilityInfo item2 = default(stMainAbilityInfo);
		item2.m_eMainAbilityType = MainAbilityType.MAT_HP;
		item2.m_nLevel = 1 + (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddHPLevel;
		this.m_listUnitEnchantForBossDungeon.Add(item2);
		stMainAbilityInfo item3 = default(stMainAbilityInfo);
		item3.m_eMainAbilityType = MainAbilityType.MAT_SkillAttack;
		item3.m_nLevel = 1 + (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddSkillAttackLevel;
		this.m_listUnitEnchantForBossDungeon.Add(item3);
		stMainAbilityInfo item4 = default(stMainAbilityInfo);
		item4.m_eMainAbilityType = MainAbilityType.MAT_Defence;
		item4.m_nLevel = 1 + (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddDefenceLevel;
		this.m_listUnitEnchantForBossDungeon.Add(item4);
		return this.m_listUnitEnchantForBossDungeon;
	}

	public void InitQuest()
	{
		// QuestManager gets the live quest, challenge and achievement data from GameData.
		UnitySingleton<QuestManager>.Instance.Init(this, this.m_PlayerGameData.m_listQuest, this.m_PlayerGameData.m_ChallengeInfo, this.m_PlayerGameData.m_listAchievement);
	}

	/// <summary>
	/// Wraps each saved learned-skill record; InitList has already emptied m_listLearnSkill.
	/// </summary>
	private void InitSkill()
	{
		int count = this.m_PlayerGameData.m_listLearnSkill.Count;
		for (int i = 0; i < count; i++)
		{
			PlayerSkillInfo playerSkillInfo = new PlayerSkillInfo();
			playerSkillInfo.SetInfo(this.m_PlayerGameData.m_listLearnSkill[i]);
			this.m_listLearnSkill.Add(playerSkillInfo);
		}
	}

	private void InitTitleName()
	{
		UnitySingleton<TitleNameManager>.Instance.Init(this);
	}

	/// <summary>
	/// Adds a saved item entry. If an item with the same data index is already owned, only its
	/// count grows by the entry's count and the entry itself is dropped. Stacked equipment whose
	/// enchant rate reaches 1 is flagged for its slot.
	/// </summary>
	public ItemInfo AddItem(CItemBaseInfo itemInfo)
	{
		rtDataItem rtItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, itemInfo.m_nDataIndex);
		ItemInfo item = this.GetItem(itemInfo.m_nDataIndex);
		if (item != null)
		{
			item.AddCount((double)itemInfo.m_dCount);
			if (item.GetEquipDeatilType() != EQUIP_DETAIL_TYPE.EDT_NONE)
			{
				EquipItemInfo equipItemInfo = (EquipItemInfo)item;
				if (equipItemInfo.GetRateEnchantCount() >= 1f)
				{
					this.AddExclamationEquipItem(item);
				}
			}
			return item;
		}
		// A new item's save entry joins GameData's item list, and its wrapper joins m_listItems.
		this.m_PlayerGameData.m_listItem.Add(itemInfo);
		ItemInfo itemInfo2 = this.CreateItemInfo(rtItem, itemInfo);
		this.m_listItems.Add(itemInfo2);
		// New items are marked as new. AddExclamationEquipItem returns without change for items
		// that are not equipment.
		itemInfo2.SetNewGetItem(true);
		this.AddExclamationEquipItem(itemInfo2);
		if (itemInfo2.GetItemType() == ITEM_TYPE.IT_SOULSTONE)
		{
			this.m_listSoulStone.Add((SoulStoneItemInfo)itemInfo2);
		}
		if (itemInfo2.GetItemType() == ITEM_TYPE.IT_ARTIFACT)
		{
			this.m_listArtifact.Add((ArtifactItemInfo)itemInfo2);
		}
		if (itemInfo2.GetItemType() == ITEM_TYPE.IT_TITLENAME)
		{
			this.m_dicTitleName.Add(itemInfo2.GetItemIndex(), (TitleNameItemInfo)itemInfo2);
			// New title names are also registered with TitleNameManager, besides the local
			// dictionary.
			UnitySingleton<TitleNameManager>.Instance.AddTitleNameItem(itemInfo2.GetItemIndex());
		}
		// Quest progress for getting, collecting and accruing items is reported only for items not
		// owned before; stacking does not report it.
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill(itemInfo2, 1.0, QuestType.QT_ItemGet);
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill(itemInfo2, 1.0, QuestType.QT_ItemCollection);
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill(itemInfo2, 1.0, QuestType.QT_ItemAccrue);
		return itemInfo2;
	}

	/// <summary>
	/// Stacks onto an owned item of the same index. Otherwise ItemManager builds a save entry with
	/// dCount, which goes through the save-entry overload.
	/// </summary>
	public ItemInfo AddItem(nonstopCommon.Data.rtDataItem itemData, double dCount = 1.0)
	{
		ItemInfo item = this.GetItem(itemData.Index);
		if (item != null)
		{
			this.AddItem(item, dCount);
			return item;
		}
		CItemBaseInfo itemInfo = UnitySingleton<ItemManager>.Instance.CreateItem(itemData, dCount);
		return this.AddItem(itemInfo);
	}

	/// <summary>
	/// Only changes the count: no quest progress, slot flag or save.
	/// </summary>
	public void AddItem(ItemInfo itemInfo, double dCount)
	{
		itemInfo.AddCount(dCount);
	}

	/// <summary>
	/// Finds the wrapper by reference, removes the first saved entry with the same data index, then
	/// removes the wrapper. Returns false when the wrapper is not owned. The equipped slot is left
	/// for the caller, as ItemEnchantBroken does.
	/// </summary>
	public bool DelItem(ItemInfo itemInfo)
	{
		int count = this.m_listItems.Count;
		for (int i = 0; i < count; i++)
		{
			ItemInfo itemInfo2 = this.m_listItems[i];
			if (itemInfo2 == itemInfo)
			{
				this.DelItem(itemInfo2.GetItemIndex());
				this.m_listItems.Remove(itemInfo2);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes the first saved entry with this data index; the loop breaks at once, so the change
	/// to the list during the loop does not matter.
	/// </summary>
	private void DelItem(int nIndex)
	{
		int count = this.m_PlayerGameData.m_listItem.Count;
		for (int i = 0; i < count; i++)
		{
			CItemBaseInfo cItemBaseInfo = this.m_PlayerGameData.m_listItem[i];
			if (cItemBaseInfo.m_nDataIndex == nIndex)
			{
				this.m_PlayerGameData.m_listItem.Remove(this.m_PlayerGameData.m_listItem[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Flags the item's slot type once; items with detail type EDT_NONE are ignored.
	/// </summary>
	private void AddExclamationEquipItem(ItemInfo newItemInfo)
	{
		if (newItemInfo.GetEquipDeatilType() == EQUIP_DETAIL_TYPE.EDT_NONE)
		{
			return;
		}
		int count = this.m_listExclamationEquipItemType.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_listExclamationEquipItemType[i] == newItemInfo.GetEquipDeatilType())
			{
				return;
			}
		}
		this.m_listExclamationEquipItemType.Add(newItemInfo.GetEquipDeatilType());
	}

	/// <summary>
	/// Removes one occurrence of the slot type if present; AddExclamationEquipItem keeps at most
	/// one.
	/// </summary>
	public void DelNewGetEquipItem(EQUIP_DETAIL_TYPE equipDetailType)
	{
		int count = this.m_listExclamationEquipItemType.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_listExclamationEquipItemType[i] == equipDetailType)
			{
				this.m_listExclamationEquipItemType.Remove(equipDetailType);
				break;
			}
		}
	}

	/// <summary>
	/// Clears whatever sits in the slot first, so its saved entry is removed before the new item's
	/// entry is added. nIndex must be an owned equipment item.
	/// </summary>
	public void Equip(EQUIP_DETAIL_TYPE eType, int nIndex)
	{
		this.UnEquip(eType);
		EquipItemInfo equipItemInfo = (EquipItemInfo)this.GetItem(nIndex);
		equipItemInfo.SetEquiped(true);
		this.m_dicEquipedItemInfo[eType] = equipItemInfo;
		this.m_PlayerGameData.m_PlayerInfo.m_listEquiped.Add(equipItemInfo.GetEquipItemInfo());
	}

	/// <summary>
	/// Clears the equipped flag, removes the first saved equipped entry with the same data index,
	/// then sets the slot to null without removing the key.
	/// </summary>
	public void UnEquip(EQUIP_DETAIL_TYPE eType)
	{
		EquipItemInfo equipItemInfo;
		if (this.m_dicEquipedItemInfo.TryGetValue(eType, out equipItemInfo))
		{
			equipItemInfo.SetEquiped(false);
			int count = this.m_PlayerGameData.m_PlayerInfo.m_listEquiped.Count;
			for (int i = 0; i < count; i++)
			{
				if (this.m_PlayerGameData.m_PlayerInfo.m_listEquiped[i].m_nDataIndex == equipItemInfo.GetItemIndex())
				{
					this.m_PlayerGameData.m_PlayerInfo.m_listEquiped.Remove(this.m_PlayerGameData.m_PlayerInfo.m_listEquiped[i]);
					break;
				}
			}
			this.m_dicEquipedItemInfo[eType] = null;
		}
	}

	/// <summary>
	/// Unequips only when this exact object occupies its slot, so a different item in the same slot
	/// stays equipped.
	/// </summary>
	public void UnEquip(ItemInfo itemInfo)
	{
		EquipItemInfo equipItemInfo;
		if (this.m_dicEquipedItemInfo.TryGetValue(itemInfo.GetEquipDeatilType(), out equipItemInfo) && equipItemInfo == itemInfo)
		{
			this.UnEquip(itemInfo.GetEquipDeatilType());
		}
	}

	/// <summary>
	/// Levels up an owned artifact with the same index. If none is owned, it adds one with count 1,
	/// and SetLevelUp is not called on the new artifact.
	/// </summary>
	public ItemInfo ArtifactLevelUp(nonstopCommon.Data.rtDataItem itemData, int nLevel)
	{
		int count = this.m_listArtifact.Count;
		for (int i = 0; i < count; i++)
		{
			ArtifactItemInfo artifactItemInfo = this.m_listArtifact[i];
			if (artifactItemInfo.GetItemIndex() == itemData.Index)
			{
				artifactItemInfo.SetLevelUp(nLevel);
				return artifactItemInfo;
			}
		}
		return this.AddItem(itemData, 1.0);
	}

	public List<CItemBaseInfo> GetArtifactBuyItemList()
	{
		// Returns the live saved list, so changes by callers are persisted.
		return this.m_PlayerGameData.m_listArtifactBuyList;
	}

	/// <summary>
	/// Raises the bought level by one and stores bought plus fixed in the matching entry. For
	/// example, bought 4 and fixed 1 become bought 5 and level 6. Types outside the four leave
	/// everything unchanged.
	/// </summary>
	public void AddUnitEnchant(MainAbilityType eType)
	{
		int num = 0;
		if (eType == MainAbilityType.MAT_Attack)
		{
			num = (int)(++this.m_PlayerGameData.m_PlayerInfo.m_nAddAttackLevel) + (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddAttackLevel;
		}
		else if (eType == MainAbilityType.MAT_Defence)
		{
			num = (int)(++this.m_PlayerGameData.m_PlayerInfo.m_nAddDefenceLevel) + (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddDefenceLevel;
		}
		else if (eType == MainAbilityType.MAT_SkillAttack)
		{
			num = (int)(++this.m_PlayerGameData.m_PlayerInfo.m_nAddSkillAttackLevel) + (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddSkillAttackLevel;
		}
		else if (eType == MainAbilityType.MAT_HP)
		{
			num = (int)(++this.m_PlayerGameData.m_PlayerInfo.m_nAddHPLevel) + (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddHPLevel;
		}
		int count = this.m_listUnitEnchant.Count;
		for (int i = 0; i < count; i++)
		{
			// stMainAbilityInfo is a value type, so the changed copy must be written back to the
			// list.
			stMainAbilityInfo value = this.m_listUnitEnchant[i];
			if (value.m_eMainAbilityType == eType)
			{
				value.m_nLevel = num;
				this.m_listUnitEnchant[i] = value;
			}
		}
	}

	/// <summary>
	/// Same as AddUnitEnchant but raises the fixed level. For example, fixed 1 and bought 4 become
	/// fixed 2 and level 6.
	/// </summary>
	public void AddFixedUnitEnchant(MainAbilityType eType)
	{
		int num = 0;
		if (eType == MainAbilityType.MAT_Attack)
		{
			num = (int)(++this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddAttackLevel) + (int)this.m_PlayerGameData.m_PlayerInfo.m_nAddAttackLevel;
		}
		else if (eType == MainAbilityType.MAT_Defence)
		{
			num = (int)(++this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddDefenceLevel) + (int)this.m_PlayerGameData.m_PlayerInfo.m_nAddDefenceLevel;
		}
		else if (eType == MainAbilityType.MAT_SkillAttack)
		{
			num = (int)(++this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddSkillAttackLevel) + (int)this.m_PlayerGameData.m_PlayerInfo.m_nAddSkillAttackLevel;
		}
		else if (eType == MainAbilityType.MAT_HP)
		{
			num = (int)(++this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddHPLevel) + (int)this.m_PlayerGameData.m_PlayerInfo.m_nAddHPLevel;
		}
		int count = this.m_listUnitEnchant.Count;
		for (int i = 0; i < count; i++)
		{
			stMainAbilityInfo value = this.m_listUnitEnchant[i];
			if (value.m_eMainAbilityType == eType)
			{
				value.m_nLevel = num;
				this.m_listUnitEnchant[i] = value;
			}
		}
	}

	/// <summary>
	/// Returns a copy of the matching entry, or level 0 when the type is not in the list.
	/// </summary>
	public stMainAbilityInfo GetUnitEnchantValue(MainAbilityType eType)
	{
		int count = this.m_listUnitEnchant.Count;
		for (int i = 0; i < count; i++)
		{
			stMainAbilityInfo result = this.m_listUnitEnchant[i];
			if (result.m_eMainAbilityType == eType)
			{
				return result;
			}
		}
		return new stMainAbilityInfo
		{
			m_eMainAbilityType = eType,
			m_nLevel = 0
		};
	}

	/// <summary>
	/// Returns the bought level alone, without the fixed level that m_listUnitEnchant adds in.
	/// </summary>
	public int GetUnitEnchantLevel(MainAbilityType eType)
	{
		if (eType == MainAbilityType.MAT_Attack)
		{
			return (int)this.m_PlayerGameData.m_PlayerInfo.m_nAddAttackLevel;
		}
		if (eType == MainAbilityType.MAT_Defence)
		{
			return (int)this.m_PlayerGameData.m_PlayerInfo.m_nAddDefenceLevel;
		}
		if (eType == MainAbilityType.MAT_SkillAttack)
		{
			return (int)this.m_PlayerGameData.m_PlayerInfo.m_nAddSkillAttackLevel;
		}
		if (eType == MainAbilityType.MAT_HP)
		{
			return (int)this.m_PlayerGameData.m_PlayerInfo.m_nAddHPLevel;
		}
		return 0;
	}

	public int GetFixedUnitEnchantLevel(MainAbilityType eType)
	{
		if (eType == MainAbilityType.MAT_Attack)
		{
			return (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddAttackLevel;
		}
		if (eType == MainAbilityType.MAT_Defence)
		{
			return (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddDefenceLevel;
		}
		if (eType == MainAbilityType.MAT_SkillAttack)
		{
			return (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddSkillAttackLevel;
		}
		if (eType == MainAbilityType.MAT_HP)
		{
			return (int)this.m_PlayerGameData.m_PlayerInfo.m_nFixedAddHPLevel;
		}
		return 0;
	}

	/// <summary>
	/// For equipment only, uses up m_EnchantCount copies from the stack and raises the level by
	/// one. For example, count 5 with an enchant cost of 3 leaves 2 at the next level.
	/// </summary>
	public void ItemEnchantSuccess(ItemInfo itemInfo)
	{
		if (itemInfo.GetItemType() == ITEM_TYPE.IT_EQUIP)
		{
			EquipItemInfo equipItemInfo = (EquipItemInfo)itemInfo;
			equipItemInfo.AddCount((double)(-(double)equipItemInfo.GetEquipEnchantData().m_EnchantCount));
			CEquipItemInfo equipItemInfo2 = equipItemInfo.GetEquipItemInfo();
			equipItemInfo2.m_nLevel++;
			// The changed save info is passed back through SetEquipInfo.
			equipItemInfo.SetEquipInfo(equipItemInfo2);
		}
	}

	public void ItemEnchantBroken(ItemInfo itemInfo)
	{
		// DelItem runs first; UnEquip still works afterwards because it checks the slot
		// dictionary, not the item list.
		this.DelItem(itemInfo);
		this.UnEquip(itemInfo);
	}

	/// <summary>
	/// Only items still owned are changed. The gem cost is subtracted as given, then ItemManager
	/// rerolls the sub abilities and the result is written back.
	/// </summary>
	public void EquipOptionChange(EquipItemInfo equipItem)
	{
		ItemInfo item = this.GetItem(equipItem.GetItemIndex());
		if (item == null)
		{
			return;
		}
		this.AddGem((double)(-(double)equipItem.GetEquipEnchantData().m_SubAbilityChangeCost));
		CEquipItemInfo equipItemInfo = equipItem.GetEquipItemInfo();
		UnitySingleton<ItemManager>.Instance.SetSubAbility(equipItemInfo, equipItem.GetEquipData());
		equipItem.SetEquipInfo(equipItemInfo);
	}

	/// <summary>
	/// Adds to an owned soul stone or, if none is owned, looks up the SoulStone table row and adds
	/// a new item with nCount.
	/// </summary>
	public void AddSoulStone(int nIndex, int nCount = 1)
	{
		SoulStoneItemInfo soulStoneInfo = this.GetSoulStoneInfo(nIndex);
		if (soulStoneInfo != null)
		{
			soulStoneInfo.AddCount(nCount);
		}
		else
		{
			rtDataSoulStone rtItem = (rtDataSoulStone)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.SoulStone, nIndex);
			soulStoneInfo = (SoulStoneItemInfo)this.AddItem(rtItem, nCount);
		}
	}

	/// <summary>
	/// Selects a guardian only if that soul stone is owned and not already selected. It is added to
	/// the saved index list and to the runtime list.
	/// </summary>
	public void SelectGuardian(int nIndex)
	{
		int count = this.m_listSoulStone.Count;
		for (int i = 0; i < count; i++)
		{
			SoulStoneItemInfo soulStoneItemInfo = this.m_listSoulStone[i];
			if (soulStoneItemInfo.GetItemIndex() == nIndex)
			{
				int count2 = this.m_PlayerGameData.m_PlayerInfo.m_listSelectGuardian.Count;
				for (int j = 0; j < count2; j++)
				{
					if (this.m_PlayerGameData.m_PlayerInfo.m_listSelectGuardian[j] == nIndex)
					{
						return;
					}
				}
				this.m_PlayerGameData.m_PlayerInfo.m_listSelectGuardian.Add(nIndex);
				this.m_listSelectSoulStone.Add(soulStoneItemInfo);
			}
		}
	}

	public List<QuestInfo> GetChallengeInfo()
	{
		return UnitySingleton<QuestManager>.Instance.GetChallengeInfo();
	}

	public List<QuestInfo> GetAchievemneInfo()
	{
		return UnitySingleton<QuestManager>.Instance.GetAchievementInfo();
	}

	public List<QuestInfo> GetQuestInfo()
	{
		return UnitySingleton<QuestManager>.Instance.GetQuestInfo();
	}

	/// <summary>
	/// Searches QuestManager's list by quest index and returns null when no quest matches.
	/// </summary>
	public QuestInfo GetQuestInfo(int nIndex)
	{
		int count = this.GetQuestInfo().Count;
		for (int i = 0; i < count; i++)
		{
			QuestInfo questInfo = this.GetQuestInfo()[i];
			if (questInfo.GetQuestIndex() == nIndex)
			{
				return questInfo;
			}
		}
		return null;
	}

	public QuestInfo GetCurQuestInfo()
	{
		return UnitySingleton<QuestManager>.Instance.GetCurQuestInfo();
	}

	public void ChangeNextQuest()
	{
		UnitySingleton<QuestManager>.Instance.ChangeNextQuest();
	}

	public int GetCurChallengeSucess5Count()
	{
		return UnitySingleton<QuestManager>.Instance.GetCurChallengeSucess5Count();
	}

	public int GetCurChallengeSucess10Count()
	{
		return UnitySingleton<QuestManager>.Instance.GetCurChallengeSucess10Count();
	}

	/// <summary>
	/// Adds each reward row for challenge count n as one item, stacking onto owned items, and
	/// returns the wrappers involved.
	/// </summary>
	public List<ItemInfo> ChallengeSucessCountReward(int n)
	{
		List<rtData> challengeSucessCountReward = UnitySingleton<QuestManager>.Instance.GetChallengeSucessCountReward(n);
		List<ItemInfo> list = new List<ItemInfo>();
		int count = challengeSucessCountReward.Count;
		for (int i = 0; i < count; i++)
		{
			list.Add(this.AddItem((rtDataItem)challengeSucessCountReward[i], 1.0));
		}
		return list;
	}

	/// <summary>
	/// The first rune of a skill creates a saved record with that rune learned and selected, plus a
	/// wrapper. For a known skill, the rune is appended to the matching saved records without a
	/// duplicate check.
	/// </summary>
	public void LearnRune(int nSkillIndex, int nRuneIndex)
	{
		PlayerSkillInfo learnSkillInfo = this.GetLearnSkillInfo(nSkillIndex);
		if (learnSkillInfo == null)
		{
			CSkillLearnInfo cSkillLearnInfo = new CSkillLearnInfo();
			cSkillLearnInfo.m_nSkillIndex = nSkillIndex;
			cSkillLearnInfo.m_nSelectRuneIndex = nRuneIndex;
			cSkillLearnInfo.m_listLearnRuneIndex.Add(nRuneIndex);
			this.m_PlayerGameData.m_listLearnSkill.Add(cSkillLearnInfo);
			learnSkillInfo = new PlayerSkillInfo();
			learnSkillInfo.SetInfo(cSkillLearnInfo);
			this.m_listLearnSkill.Add(learnSkillInfo);
		}
		else
		{
			int count = this.m_PlayerGameData.m_listLearnSkill.Count;
			for (int i = 0; i < count; i++)
			{
				if (this.m_PlayerGameData.m_listLearnSkill[i].m_nSkillIndex == nSkillIndex)
				{
					this.m_PlayerGameData.m_listLearnSkill[i].m_listLearnRuneIndex.Add(nRuneIndex);
				}
			}
		}
	}

	/// <summary>
	/// Changes the selected rune in three places: the wrapper, any skill slot holding this skill,
	/// and the saved learn record.
	/// </summary>
	public void ChangeRune(int nSkillIndex, int nRuneIndex)
	{
		PlayerSkillInfo learnSkillInfo = this.GetLearnSkillInfo(nSkillIndex);
		if (learnSkillInfo != null)
		{
			learnSkillInfo.SetRuneInfo(nRuneIndex);
		}
		for (int i = 0; i < this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill.Length; i++)
		{
			if (this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill[i].m_nSkillIndex == nSkillIndex)
			{
				this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill[i].m_nSelectRuneIndex = nRuneIndex;
			}
		}
		int count = this.m_PlayerGameData.m_listLearnSkill.Count;
		for (int j = 0; j < count; j++)
		{
			if (this.m_PlayerGameData.m_listLearnSkill[j].m_nSkillIndex == nSkillIndex)
			{
				this.m_PlayerGameData.m_listLearnSkill[j].m_nSelectRuneIndex = nRuneIndex;
			}
		}
	}

	/// <summary>
	/// Copies the learned skill's parent index and selected rune into the slot; unlearned skills
	/// are ignored. nSlotIndex must be within the slot array.
	/// </summary>
	public void EquipSkill(int nSkillIndex, int nSlotIndex)
	{
		PlayerSkillInfo learnSkillInfo = this.GetLearnSkillInfo(nSkillIndex);
		if (learnSkillInfo != null)
		{
			this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill[nSlotIndex].m_nSkillIndex = learnSkillInfo.GetParentSkillIndex();
			this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill[nSlotIndex].m_nSelectRuneIndex = learnSkillInfo.GetSelectRuneSkillIndex();
		}
	}

	public void UnEquipSkill(int nSlotIndex)
	{
		// Resets both the skill and rune indices of the slot to 0.
		this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill[nSlotIndex].m_nSkillIndex = 0;
		this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill[nSlotIndex].m_nSelectRuneIndex = 0;
	}

	/// <summary>
	/// Matches the parent skill index and returns null when the skill is not learned.
	/// </summary>
	public PlayerSkillInfo GetLearnSkillInfo(int nIndex)
	{
		int count = this.m_listLearnSkill.Count;
		for (int i = 0; i < count; i++)
		{
			PlayerSkillInfo playerSkillInfo = this.m_listLearnSkill[i];
			if (playerSkillInfo.GetParentSkillIndex() == nIndex)
			{
				return playerSkillInfo;
			}
		}
		return null;
	}

	public List<PlayerSkillInfo> GetLearnSkillInfo()
	{
		return this.m_listLearnSkill;
	}

	public CSkillSlotInfo[] GetSlotSkillInfo()
	{
		return this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill;
	}

	/// <summary>
	/// Returns null only for indexes at or beyond the array length.
	/// </summary>
	public CSkillSlotInfo GetSlotSkillInfo(int nSlotIndex)
	{
		if (nSlotIndex >= this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill.Length)
		{
			return null;
		}
		return this.m_PlayerGameData.m_PlayerInfo.m_SlotSkill[nSlotIndex];
	}

	public void SetCurStageIndex(int nStageIndex)
	{
		// A missing Stage row gives null, which the other overload turns into GMT_NONE.
		rtDataStage stageData = (rtDataStage)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Stage, nStageIndex);
		this.SetCurStageIndex(stageData);
	}

	/// <summary>
	/// Chooses a stage: shifts the current index into previous, loads the stage's level XML, sets
	/// the mode from the stage type, then saves. A null stage sets GMT_NONE and leaves the indexes
	/// unchanged.
	/// </summary>
	public void SetCurStageIndex(rtDataStage stageData)
	{
		if (stageData == null)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_NONE;
			return;
		}
		this.m_nPreStageIndex = this.m_nSelectStageIndex;
		this.m_nSelectStageIndex = stageData.Index;
		this.m_rtCurStageData = stageData;
		Singleton<LevelInfoManager>.Instance.ChangeLevelInfo(this.m_rtCurStageData.m_strLevelXmlFile);
		this.SetGameModeByStageType(this.m_rtCurStageData.m_GameStageType);
		this.SaveData();
	}

	/// <summary>
	/// Maps the stage type to a game mode. Types not listed leave m_eCurGameMode unchanged.
	/// </summary>
	private void SetGameModeByStageType(GameStageType type)
	{
		if (type == GameStageType.GST_Tutorial)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_TRAINING;
		}
		else if (type == GameStageType.GST_Quest)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_QUEST;
		}
		else if (type == GameStageType.GST_Adventure)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_ADVENTURE;
		}
		else if (type == GameStageType.GST_PK)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_PK;
		}
		else if (type == GameStageType.GST_PVPReady)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_PVP_READY;
		}
		else if (type == GameStageType.GST_PVP)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_PVP;
		}
		else if (type == GameStageType.GST_Bar)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_BAR;
		}
		else if (type == GameStageType.GST_Survival)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_SURVIVAL;
		}
		else if (type == GameStageType.GST_GoldDungeon)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_GOLD_DUNGEON;
		}
		else if (type == GameStageType.GST_BossDungeon)
		{
			this.m_eCurGameMode = GAME_MODE_TYPE.GMT_BOSS_DUNGEON;
		}
	}

	/// <summary>
	/// Chooses the stage for a survival level. If the level is outside the cached row's range, it
	/// finds the first row in enumeration order that covers the level; an EndLevel of 0 means no
	/// upper limit. If no row is cached or found, it returns without changing the stage.
	/// </summary>
	public void SetSurvivalStageMode(int nLevel, bool bCampsiteStart = false)
	{
		bool flag = true;
		// The cached check uses EndLevel directly, so a row with EndLevel 0 fails it and the table
		// is scanned on every call.
		if (this.m_rtSurvivalStageMode != null && nLevel >= this.m_rtSurvivalStageMode.m_StartLevel && nLevel <= this.m_rtSurvivalStageMode.m_EndLevel)
		{
			flag = false;
		}
		if (flag)
		{
			Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.SurvivalStageMode);
			Dictionary<int, rtData>.Enumerator enumerator = table.GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, rtData> current = enumerator.Current;
				rtDataSurvivalStageMode rtDataSurvivalStageMode = (rtDataSurvivalStageMode)current.Value;
				if (nLevel >= rtDataSurvivalStageMode.m_StartLevel && (rtDataSurvivalStageMode.m_EndLevel == 0 || nLevel <= rtDataSurvivalStageMode.m_EndLevel))
				{
					this.m_rtSurvivalStageMode = rtDataSurvivalStageMode;
					break;
				}
			}
		}
		if (this.m_rtSurvivalStageMode == null)
		{
			return;
		}
		// Every level that is a multiple of the SurvivalModeBossStageCount value gets a random
		// boss stage. With a value of 10, level 20 gives 0 (boss) and level 23 gives 3.
		double num = nLevel % NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeBossStageCount").m_dValue;
		if (num == 0.0)
		{
			rtDataStage stageData = TelrariaFuntion.Random<rtDataStage>(this.m_rtSurvivalStageMode.linkInstanceSurvivalBossStage.ToList().ToArray());
			this.SetCurStageIndex(stageData);
		}
		else
		{
			// Bonus stage when a roll in 0 to 100 is at most m_BonusStageProb, except on a
			// campsite start.
			float num2 = UnityEngine.Random.Range(0f, 100f);
			if (num2 <= this.m_rtSurvivalStageMode.m_BonusStageProb && !bCampsiteStart)
			{
				this.SetCurStageIndex(this.m_rtSurvivalStageMode.linkInstanceSurvivalBonusStage.GetData());
			}
			else if (this.m_rtSurvivalStageMode.m_ChoiceType == GameStageSurvivalChoiceType.GSSCT_Random)
			{
				rtDataStage stageData2 = TelrariaFuntion.Random<rtDataStage>(this.m_rtSurvivalStageMode.linkInstanceSurvivalStage.ToList().ToArray());
				this.SetCurStageIndex(stageData2);
			}
			else
			{
				// Sequential choice by the level's offset in the range. For example, StartLevel
				// 11, level 23 and 5 stages give (23-11)%5 = 2, the third stage.
				int index = (nLevel - this.m_rtSurvivalStageMode.m_StartLevel) % this.m_rtSurvivalStageMode.linkInstanceSurvivalStage.GetCount();
				this.SetCurStageIndex(this.m_rtSurvivalStageMode.linkInstanceSurvivalStage.ToList()[index]);
			}
		}
	}

	public void SetCurGameModeType(GAME_MODE_TYPE eGameMode)
	{
		this.m_eCurGameMode = eGameMode;
	}

	public GAME_MODE_TYPE GetCurGameModeType()
	{
		return this.m_eCurGameMode;
	}

	public void SetAdventureStageClearInfo(int nStageIndex, byte byStarCount)
	{
		this.m_PlayerGameData.m_StageClearInfo.SetAdventureStageClearInfo(nStageIndex, byStarCount);
	}

	public int GetPreStageIndex()
	{
		return this.m_nPreStageIndex;
	}

	public int GetCurStageIndex()
	{
		return this.m_nSelectStageIndex;
	}

	public rtDataStage GetCurStageData()
	{
		return this.m_rtCurStageData;
	}

	public rtDataSurvivalStageMode GetCurSurvivalModeData()
	{
		return this.m_rtSurvivalStageMode;
	}

	/// <summary>
	/// Returns the stage index of the last entry in the clear list, not the highest index, or 0
	/// when nothing is cleared.
	/// </summary>
	public int GetLastClearStageIndex()
	{
		int count = this.m_PlayerGameData.m_StageClearInfo.m_listAdventureStageClear.Count;
		if (count > 0)
		{
			return this.m_PlayerGameData.m_StageClearInfo.m_listAdventureStageClear[count - 1].m_nStageIndex;
		}
		return 0;
	}

	/// <summary>
	/// A stage with no clear entry gives a value with stage index -1 and 0 stars.
	/// </summary>
	public stStageClear GetStageClearInfo(int nStageIndex)
	{
		int count = this.m_PlayerGameData.m_StageClearInfo.m_listAdventureStageClear.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_PlayerGameData.m_StageClearInfo.m_listAdventureStageClear[i].m_nStageIndex == nStageIndex)
			{
				return this.m_PlayerGameData.m_StageClearInfo.m_listAdventureStageClear[i];
			}
		}
		return new stStageClear
		{
			m_nStageIndex = -1,
			m_byStarCount = 0
		};
	}

	/// <summary>
	/// Records a survival day count. Analytics play time is first added to GameData and reset to
	/// zero. Then it updates the best day (with an analytics log only on a new best), league scores
	/// and the best day of the current rebirth, sends the leaderboard score and saves.
	/// </summary>
	public void SetSurvivalModeLiveDay(int nDay)
	{
		UnitySingleton<AnalyticsManager>.Instance.UpdatePlayTime();
		this.UpdatePlayTime(ref UnitySingleton<AnalyticsManager>.Instance.m_PlayTime);
		this.m_PlayerGameData.m_nSurvivalStageLiveDay = nDay;
		if ((int)this.m_PlayerGameData.m_nSurvivalStageBestLiveDay < nDay)
		{
			this.m_PlayerGameData.m_nSurvivalStageBestLiveDay = nDay;
			UnitySingleton<AnalyticsManager>.Instance.BestSurvivalDayLog(this.m_PlayerGameData);
		}
		this.SetJoinLeaguePoint(nDay);
		if (this.m_PlayerGameData.m_nCurRebirthBestLiveDay < nDay)
		{
			this.m_PlayerGameData.m_nCurRebirthBestLiveDay = nDay;
		}
		UnitySingleton<SocialManager>.Instance.SendLeaderBoardScore((int)this.m_PlayerGameData.m_nSurvivalStageLiveDay);
		this.SaveData();
	}

	public int GetSurvivalModeLiveDay()
	{
		return (int)this.m_PlayerGameData.m_nSurvivalStageLiveDay;
	}

	public int GetSurvivalModeBestLiveDay()
	{
		return (int)this.m_PlayerGameData.m_nSurvivalStageBestLiveDay;
	}

	/// <summary>
	/// Adds kills to the total, then gives one title promotion if the new total earns it.
	/// </summary>
	public rtDataTitleValue AddPlayerKill(int nKillCount)
	{
		this.m_PlayerGameData.m_PKModeInfo.m_nTotalPlayerKillCount += nKillCount;
		rtDataTitleValue result = this.SetNextTitleValue();
		this.SaveData();
		return result;
	}

	public int GetTotalPlayerKill()
	{
		return this.m_PlayerGameData.m_PKModeInfo.m_nTotalPlayerKillCount;
	}

	public void SetPKLastChallengeLevel(int nLevel)
	{
		this.m_PlayerGameData.m_PKModeInfo.m_nLastChallengeLevel = nLevel;
	}

	public int GetPKLastChallengeLevel()
	{
		return this.m_PlayerGameData.m_PKModeInfo.m_nLastChallengeLevel;
	}

	public void AddPlayerKillInfo(PlayerGameInfo.stPKPlayerKillInfo killInfo)
	{
		this.m_listPKPlayerKillInfo.Add(killInfo);
	}

	public List<PlayerGameInfo.stPKPlayerKillInfo> GetPlayerKillInfoList()
	{
		return this.m_listPKPlayerKillInfo;
	}

	public void InitPlayerKillInfoList()
	{
		this.m_listPKPlayerKillInfo.Clear();
	}

	/// <summary>
	/// Returns the first TitleValue row, in enumeration order, whose cost the kill total meets and
	/// whose title value is below the stored one. It stores that value and the title name. Returns
	/// null when no row qualifies.
	/// </summary>
	public rtDataTitleValue SetNextTitleValue()
	{
		Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.TitleValue);
		Dictionary<int, rtData>.Enumerator enumerator = table.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<int, rtData> current = enumerator.Current;
			rtDataTitleValue rtDataTitleValue = (rtDataTitleValue)current.Value;
			if (this.m_PlayerGameData.m_PKModeInfo.m_nTotalPlayerKillCount >= rtDataTitleValue.m_TitleCost && this.m_PlayerGameData.m_byTitleValue > rtDataTitleValue.m_TitleValue)
			{
				this.m_PlayerGameData.m_byTitleValue = rtDataTitleValue.m_TitleValue;
				this.m_PlayerGameData.m_PlayerInfo.m_strTitleName = rtDataTitleValue.m_TitleName;
				return rtDataTitleValue;
			}
		}
		return null;
	}

	public string GetTitleName()
	{
		return this.m_PlayerGameData.m_PlayerInfo.m_strTitleName;
	}

	public bool IsExistTitleName(int nIndex)
	{
		TitleNameItemInfo titleNameItemInfo;
		return this.m_dicTitleName.TryGetValue(nIndex, out titleNameItemInfo);
	}

	/// <summary>
	/// Returns false at maximum level or when no EXP goods item exists. The gain is
	/// truncate((MonsterMinEXP + live day) * rate): for example (10 + 5) * 1.5 = 22.5 gives 22,
	/// added to the running EXP total.
	/// </summary>
	public bool AddExp(float fEnemyExpRate)
	{
		if (this.m_rtCurAccountInfo.m_TargetEXP == 0)
		{
			return false;
		}
		double num = Math.Truncate((NonStopDataManager.GetMethod().GetKeyValue("MonsterMinEXP").m_dValue + (int)this.m_PlayerGameData.m_nSurvivalStageLiveDay) * (double)fEnemyExpRate);
		ItemInfo itemInfo = this.GetItemGoods(GOODS_TYPE.GT_EXP);
		if (itemInfo == null)
		{
			return false;
		}
		itemInfo.AddCount(num);
		return this.CheckExpLevelUp(itemInfo);
	}

	/// <summary>
	/// Progress is the running EXP minus the current level's AccrueEXP. For example, 150 - 100 = 50
	/// against a target of 40 is a level-up. A call raises the level by at most one, then reloads
	/// the account row and saves.
	/// </summary>
	public bool CheckExpLevelUp(ItemInfo expItemInfo)
	{
		double num = expItemInfo.GetItemCount() - this.m_rtCurAccountInfo.m_AccrueEXP;
		if (this.m_rtCurAccountInfo.m_TargetEXP > 0 && num >= this.m_rtCurAccountInfo.m_TargetEXP)
		{
			this.m_PlayerGameData.m_PlayerInfo.m_nPlayerLevel++;
			this.InitAccountInfo();
			this.SaveData();
			return true;
		}
		return false;
	}

	public bool CheckExpLevelUp()
	{
		ItemInfo itemGoods = this.GetItemGoods(GOODS_TYPE.GT_EXP);
		if (itemGoods == null)
		{
			return false;
		}
		return this.CheckExpLevelUp(itemGoods);
	}

	private double GetPlayerExp()
	{
		ItemInfo itemGoods = this.GetItemGoods(GOODS_TYPE.GT_EXP);
		if (itemGoods != null)
		{
			return itemGoods.GetItemCount();
		}
		return 0.0;
	}

	/// <summary>
	/// Fraction of the current level completed: for example (130 - 100) / 40 = 0.75. It can pass 1
	/// until CheckExpLevelUp runs.
	/// </summary>
	public float GetCurExpRate()
	{
		if (this.m_rtCurAccountInfo.m_TargetEXP == 0)
		{
			return 0f;
		}
		float num = (float)this.GetPlayerExp() - this.m_rtCurAccountInfo.m_AccrueEXP;
		return num / this.m_rtCurAccountInfo.m_TargetEXP;
	}

	public bool IsLevelMax()
	{
		return this.m_rtCurAccountInfo.m_TargetEXP == 0;
	}

	public bool IsHaveLevelUpReward()
	{
		return this.m_PlayerGameData.m_listLevelUpReward.Count > 0;
	}

	/// <summary>
	/// m_nRebirthLevel takes the token day count before that count is reset to 1. Gold drops to
	/// zero by adding minus its balance, and bought enchants reset to 1 while fixed ones are kept.
	/// This method does not save.
	/// </summary>
	public void RebirthStart()
	{
		this.m_nRebirthLevel = this.m_PlayerGameData.m_nTokenRewardDayCount;
		this.AddGold((double)(-(double)this.GetGold()));
		this.m_PlayerGameData.m_PlayerInfo.m_nAddAttackLevel = 1;
		this.m_PlayerGameData.m_PlayerInfo.m_nAddSkillAttackLevel = 1;
		this.m_PlayerGameData.m_PlayerInfo.m_nAddHPLevel = 1;
		this.m_PlayerGameData.m_PlayerInfo.m_nAddDefenceLevel = 1;
		this.InitUnitEnchant();
		this.m_PlayerGameData.m_nRebirthCount++;
		UnitySingleton<QuestManager>.Instance.SetQuestFullFill(1.0, 0, QuestType.QT_Rebirth);
		this.m_PlayerGameData.m_nTokenRewardDayCount = 1;
		this.m_PlayerGameData.m_nCurRebirthBestLiveDay = 1;
		this.m_bRebirthComplete = true;
	}

	public void AddClearDayCount()
	{
		this.m_PlayerGameData.m_nTokenRewardDayCount++;
	}

	public int GetClearDayCount()
	{
		return this.m_PlayerGameData.m_nTokenRewardDayCount;
	}

	public int GetCurRebirthBestLiveDay()
	{
		return this.m_PlayerGameData.m_nCurRebirthBestLiveDay;
	}

	public int GetRebirthCount()
	{
		return this.m_PlayerGameData.m_nRebirthCount;
	}

	/// <summary>
	/// Each reward is inserted at the front, so a batch ends up reversed and ahead of older
	/// entries. For example, [A, B] added to [X] gives [B, A, X].
	/// </summary>
	public void SetUnconfirmedRewardInfo(List<CItemBaseInfo> listReward)
	{
		int count = listReward.Count;
		for (int i = 0; i < count; i++)
		{
			this.m_PlayerGameData.m_listUnconfirmedReward.Insert(0, listReward[i]);
		}
		this.SaveData();
	}

	public bool IsHaveUnconfirmedReward()
	{
		return this.m_PlayerGameData.m_listUnconfirmedReward.Count > 0;
	}

	public List<CItemBaseInfo> GetUnconfirmedRewardInfo()
	{
		return this.m_PlayerGameData.m_listUnconfirmedReward;
	}

	public void RemoveOneUnconfirmedRewadInfo()
	{
		if (!this.IsHaveUnconfirmedReward())
		{
			return;
		}
		// Removes the front entry, which is the most recently added.
		this.m_PlayerGameData.m_listUnconfirmedReward.RemoveAt(0);
		this.SaveData();
	}

	public void RemoveAllUnconfirmedRewadInfo()
	{
		if (!this.IsHaveUnconfirmedReward())
		{
			return;
		}
		this.m_PlayerGameData.m_listUnconfirmedReward.Clear();
		this.SaveData();
	}

	public void SetRestBonusLastPlayTime()
	{
		this.m_PlayerGameData.m_RestBonusRewardInfo.SetLastPlayInfo(this.GetSurvivalModeLiveDay());
		// The rest-bonus info is saved through its own call, not through SaveData and its tutorial
		// check.
		NonStopGameSystem.SaveRestBonusRewardInfo(this.m_PlayerGameData.m_RestBonusRewardInfo);
	}

	public void CalRestBonusReward(PlayerUnitInfo unitInfo, ref int nHunterMonsterCount, ref double dReward, ref string strDebugString)
	{
		// Both the in-memory flag and the saved flag are cleared before the calculation, so a
		// pending reward is used once. Results come back through the ref parameters.
		this.m_bHaveResetBonusReward = false;
		this.m_PlayerGameData.m_RestBonusRewardInfo.m_bActive = false;
		RewardManager.CalRestBonusReward(this.m_PlayerGameData.m_RestBonusRewardInfo, unitInfo, ref nHunterMonsterCount, ref dReward, ref strDebugString);
		NonStopGameSystem.SaveRestBonusRewardInfo(this.m_PlayerGameData.m_RestBonusRewardInfo);
		this.SaveData();
	}

	/// <summary>
	/// bAll also writes the value to the saved flag.
	/// </summary>
	public void SetResetBonusReward(bool bReward, bool bAll = false)
	{
		this.m_bHaveResetBonusReward = bReward;
		if (bAll)
		{
			this.m_PlayerGameData.m_RestBonusRewardInfo.m_bActive = bReward;
		}
	}

	public bool GetRestBonusReward()
	{
		return this.m_bHaveResetBonusReward || this.m_PlayerGameData.m_RestBonusRewardInfo.m_bActive;
	}

	public void SetADSRewardTime()
	{
		// The next ad reward time is now plus the ADSCoolTime value in seconds, and it is saved.
		this.m_PlayerGameData.m_dateNextADSReward = DateTime.Now + new TimeSpan(0, 0, (int)NonStopDataManager.GetMethod().GetKeyValue("ADSCoolTime").m_dValue);
		this.SaveData();
	}

	public DateTime GetADSNexADSRewardTime()
	{
		return this.m_PlayerGameData.m_dateNextADSReward;
	}

	public void SetADSRewardIndex(int nIndex)
	{
		this.m_PlayerGameData.m_ADSRewardIndex = nIndex;
	}

	public int GetADSRewardIndex()
	{
		return this.m_PlayerGameData.m_ADSRewardIndex;
	}

	public DateTime GetADSNexBuffRouletteADSTime()
	{
		return this.m_dateNextBuffRouletteADSReward;
	}

	public void SetBuffRouletteADSTime()
	{
		// Memory only: this cooldown is not saved, unlike the ad reward time.
		this.m_dateNextBuffRouletteADSReward = DateTime.Now + new TimeSpan(0, 0, (int)NonStopDataManager.GetMethod().GetKeyValue("BuffRouletteADSCoolTime").m_dValue);
	}

	public void SetInAppPurchaser()
	{
	}

	/// <summary>
	/// True if any saved record reports the index as rewarded.
	/// </summary>
	public bool IsGetedSecretReward(int nIndex)
	{
		int count = this.m_PlayerGameData.m_listSecretRewarded.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_PlayerGameData.m_listSecretRewarded[i].IsRewarded(nIndex))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Adds one to the count of an existing record or creates a record with count 1, then saves.
	/// </summary>
	public void SetSecretReward(int nIndex)
	{
		int count = this.m_PlayerGameData.m_listSecretRewarded.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_PlayerGameData.m_listSecretRewarded[i].m_nSecretRewardedIndex == nIndex)
			{
				this.m_PlayerGameData.m_listSecretRewarded[i].m_nSecretRewardedCount++;
				this.SaveData();
				return;
			}
		}
		CSecretRewardInfo cSecretRewardInfo = new CSecretRewardInfo();
		cSecretRewardInfo.m_nSecretRewardedIndex = nIndex;
		cSecretRewardInfo.m_nSecretRewardedCount = 1;
		this.m_PlayerGameData.m_listSecretRewarded.Add(cSecretRewardInfo);
		this.SaveData();
	}

	/// <summary>
	/// Counts kills after the campsite tutorial. Once the minimum kill count is reached, each kill
	/// rolls 0 to 99 and succeeds when the roll is at most the chance (threshold 30 gives 31
	/// winning values). Below 90% it adds an open point and returns false; at 90% or more it
	/// returns true and adds no point.
	/// </summary>
	public bool AddMonsterKillCount()
	{
		if (!this.GetTutorialCompleted(FirstTutorialPhase.FTP_CampsiteIntroduction))
		{
			return false;
		}
		this.m_PlayerGameData.m_GoldDungeonInfo.m_nMonsterKillCount++;
		if (this.m_PlayerGameData.m_GoldDungeonInfo.m_nMonsterKillCount >= NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonMinKillCount").m_dValue)
		{
			int num = (int)NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonPointProb_1").m_dValue;
			if (this.IsShowGoldDungeonMenu())
			{
				num = (int)NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonLastPointProb_1").m_dValue;
			}
			int num2 = UnityEngine.Random.Range(0, 100);
			if (num2 <= num)
			{
				if (!this.IsShowGoldDungeonMenu())
				{
					this.m_PlayerGameData.m_GoldDungeonInfo.m_nOpenPoint++;
				}
				else
				{
					return true;
				}
			}
		}
		return false;
	}

	public void AddGoldDungeonOpenPoint(CItemBaseInfo info)
	{
		// Adds one open point and saves.
		this.m_PlayerGameData.m_GoldDungeonInfo.m_nOpenPoint++;
		this.SaveData();
	}

	public void StartGoldDungeon()
	{
		// Resets the kill count and the open points; AddMonsterKillCount never resets them.
		this.m_PlayerGameData.m_GoldDungeonInfo.m_nMonsterKillCount = 0;
		this.m_PlayerGameData.m_GoldDungeonInfo.m_nOpenPoint = 0;
	}

	public void InitGoldDungeonStage()
	{
		this.m_bStartCampsiteGoldDungeon = false;
	}

	public int GetGoldDungeonOpenPoint()
	{
		return this.m_PlayerGameData.m_GoldDungeonInfo.m_nOpenPoint;
	}

	public bool IsShowGoldDungeonMenu()
	{
		// The menu shows at 90% of the target. For example, a target of 20 gives 18.
		return this.m_PlayerGameData.m_GoldDungeonInfo.m_nOpenPoint >= this.m_nGoldDungeonOpenPoint * 0.9f;
	}

	public bool IsGoldDungeonOpen()
	{
		return this.m_PlayerGameData.m_GoldDungeonInfo.m_nOpenPoint >= this.m_nGoldDungeonOpenPoint;
	}

	public void SetNickName(string strNickName)
	{
		this.m_PlayerGameData.m_PlayerInfo.m_strNickName = strNickName;
	}

	public void SetUniqueID(string strID)
	{
		this.m_PlayerGameData.m_strUniqueID = strID;
	}

	/// <summary>
	/// Negative amounts reduce the balance, but only positive amounts add to the accrued total.
	/// Without a gold item the balance stays the same while the accrued total still grows.
	/// </summary>
	public void AddGold(double dCount)
	{
		ItemInfo itemGoods = this.GetItemGoods(GOODS_TYPE.GT_GOLD);
		if (itemGoods != null)
		{
			itemGoods.AddCount(dCount);
		}
		if (dCount > 0.0)
		{
			this.m_PlayerGameData.m_dAccrueGold += dCount;
		}
	}

	/// <summary>
	/// The balance changes only when a goods item of this type exists; the same holds for the
	/// methods below.
	/// </summary>
	public void AddGem(double dCount)
	{
		ItemInfo itemGoods = this.GetItemGoods(GOODS_TYPE.GT_GEM);
		if (itemGoods != null)
		{
			itemGoods.AddCount(dCount);
		}
	}

	public void AddToken(double dCount)
	{
		ItemInfo itemGoods = this.GetItemGoods(GOODS_TYPE.GT_TOKEN);
		if (itemGoods != null)
		{
			itemGoods.AddCount(dCount);
		}
	}

	public void AddMedal(double dCount)
	{
		ItemInfo itemGoods = this.GetItemGoods(GOODS_TYPE.GT_MEDAL);
		if (itemGoods != null)
		{
			itemGoods.AddCount(dCount);
		}
	}

	public void AddEnchantSton(double dCount)
	{
		ItemInfo itemGoods = this.GetItemGoods(GOODS_TYPE.GT_ENCHANTSTONE);
		if (itemGoods != null)
		{
			itemGoods.AddCount(dCount);
		}
	}

	/// <summary>
	/// An index past the parsed rates wraps to 0. For example, with 3 rates, index 3 becomes 0.
	/// Init must have parsed the rates first.
	/// </summary>
	public void SetAutoPotionRateIndex(byte byIndex)
	{
		this.m_PlayerGameData.m_byPotionIndex = byIndex;
		if (this.m_PlayerGameData.m_byPotionIndex >= this.m_arrayAutoPotionRate.Length)
		{
			this.m_PlayerGameData.m_byPotionIndex = 0;
		}
	}

	public void SetUseGameSpeedItem(bool bUse)
	{
		this.m_bUseGameSpeed = bUse;
	}

	public void SetUseAutoSkillItem(bool bUse)
	{
		this.m_bUseAutoSkill = bUse;
	}

	public void SetIntroDone()
	{
		this.m_PlayerGameData.m_bIntroDone = true;
	}

	public void InitAccrueGold()
	{
		this.m_PlayerGameData.m_dAccrueGold = 0.0;
	}

	public void AddGoldExchangeCount()
	{
		this.m_PlayerGameData.m_nCurGoldExchangeCount++;
	}

	public void InitGoldExchangeCount()
	{
		this.m_PlayerGameData.m_nCurGoldExchangeCount = 0;
	}

	public string GetPlayerKey()
	{
		return this.m_strPlayerKey;
	}

	public SHOP_MARKET_ID GetShopMarketID()
	{
		return this.m_eShopMarketID;
	}

	public int GetPlayerIndex()
	{
		return this.m_PlayerGameData.m_PlayerInfo.m_nPlayerUnitIndex;
	}

	public int GetPlayerLevel()
	{
		return (int)this.m_PlayerGameData.m_PlayerInfo.m_nPlayerLevel;
	}

	public string GetNickName()
	{
		return this.m_PlayerGameData.m_PlayerInfo.m_strNickName;
	}

	public string GetUniqueID()
	{
		return this.m_PlayerGameData.m_strUniqueID;
	}

	public rtDataAccountInfo GetAccountInfo()
	{
		return this.m_rtCurAccountInfo;
	}

	public List<SoulStoneItemInfo> GetSoulStone()
	{
		return this.m_listSoulStone;
	}

	public List<SoulStoneItemInfo> GetSelectGuardians()
	{
		return this.m_listSelectSoulStone;
	}

	public double GetGold()
	{
		return this.GetGoodsCount(GOODS_TYPE.GT_GOLD);
	}

	public double GetAccrueGold()
	{
		return this.m_PlayerGameData.m_dAccrueGold;
	}

	public double GetGem()
	{
		return this.GetGoodsCount(GOODS_TYPE.GT_GEM);
	}

	public double GetToken()
	{
		return this.GetGoodsCount(GOODS_TYPE.GT_TOKEN);
	}

	public double GetMedal()
	{
		return this.GetGoodsCount(GOODS_TYPE.GT_MEDAL);
	}

	public double GetEnchantStone()
	{
		return this.GetGoodsCount(GOODS_TYPE.GT_ENCHANTSTONE);
	}

	/// <summary>
	/// Returns 0 when no goods item of the type is owned.
	/// </summary>
	public double GetGoodsCount(GOODS_TYPE eGoodsType)
	{
		ItemInfo itemGoods = this.GetItemGoods(eGoodsType);
		if (itemGoods != null)
		{
			return itemGoods.GetItemCount();
		}
		return 0.0;
	}

	public double GetItemCount(int nIndex)
	{
		ItemInfo item = this.GetItem(nIndex);
		if (item != null)
		{
			return item.GetItemCount();
		}
		return 0.0;
	}

	public GameItemInfo GetPotionItem()
	{
		return this.GetItemGameItem(GAMEITEM_TYPE.GAT_POTION);
	}

	public GameItemInfo GetHolyBulletItem()
	{
		return this.GetItemGameItem(GAMEITEM_TYPE.GAT_HOLYBULLET);
	}

	public GameItemInfo GetGameSpeedItem()
	{
		return this.GetItemGameItem(GAMEITEM_TYPE.GAT_GAMESPEED);
	}

	public GameItemInfo GetAutoSkillItem()
	{
		return this.GetItemGameItem(GAMEITEM_TYPE.GAT_AUTOSKILL);
	}

	public GameItemInfo GetRevivalItem()
	{
		return this.GetItemGameItem(GAMEITEM_TYPE.GAT_REVIVAL);
	}

	/// <summary>
	/// Returns the first owned item with this data index, or null.
	/// </summary>
	public ItemInfo GetItem(int nIndex)
	{
		int count = this.m_listItems.Count;
		for (int i = 0; i < count; i++)
		{
			ItemInfo itemInfo = this.m_listItems[i];
			if (itemInfo.GetItemIndex() == nIndex)
			{
				return itemInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Only items of type IT_GOODS are cast and compared by goods type.
	/// </summary>
	public ItemInfo GetItemGoods(GOODS_TYPE type)
	{
		int count = this.m_listItems.Count;
		for (int i = 0; i < count; i++)
		{
			ItemInfo itemInfo = this.m_listItems[i];
			if (itemInfo.GetItemType() == ITEM_TYPE.IT_GOODS && ((GoodsItemInfo)itemInfo).GetGoodsType() == type)
			{
				return itemInfo;
			}
		}
		return null;
	}

	private GameItemInfo GetItemGameItem(GAMEITEM_TYPE type)
	{
		int count = this.m_listItems.Count;
		for (int i = 0; i < count; i++)
		{
			ItemInfo itemInfo = this.m_listItems[i];
			if (itemInfo.GetItemType() == ITEM_TYPE.IT_GAMEITEM && ((GameItemInfo)itemInfo).GetGameItemType() == type)
			{
				return (GameItemInfo)itemInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Counts equipment entries in the item list; the stack count of each is not added.
	/// </summary>
	public int GetEquipItemCount()
	{
		int num = 0;
		int count = this.m_listItems.Count;
		for (int i = 0; i < count; i++)
		{
			ItemInfo itemInfo = this.m_listItems[i];
			if (itemInfo.GetItemType() == ITEM_TYPE.IT_EQUIP)
			{
				num++;
			}
		}
		return num;
	}

	public int GetUnitEnchantLevel(AbilityType eType)
	{
		return 0;
	}

	public SoulStoneItemInfo GetSoulStoneInfo(int nIndex)
	{
		int count = this.m_listSoulStone.Count;
		for (int i = 0; i < count; i++)
		{
			SoulStoneItemInfo soulStoneItemInfo = this.m_listSoulStone[i];
			if (soulStoneItemInfo.GetItemIndex() == nIndex)
			{
				return soulStoneItemInfo;
			}
		}
		return null;
	}

	public CShopItemInfo GetNewsstandShopItemInfo()
	{
		return this.m_PlayerGameData.m_NewsstandShopItemInfo;
	}

	public CAttendanceInfo GetAttendanceInfo()
	{
		return this.m_PlayerGameData.m_AttendanceInfo;
	}

	public int GetInvetorySlotCount()
	{
		return this.m_PlayerGameData.m_nInventorySlotCount;
	}

	public float GetCurAutoPotionRate()
	{
		return this.GetAutoPotionRate(this.m_PlayerGameData.m_byPotionIndex);
	}

	public int GetCurAutoPotionRateIndex()
	{
		return this.m_PlayerGameData.m_byPotionIndex;
	}

	/// <summary>
	/// Returns 0 without rates and clamps an index that is too large to the last rate. For example,
	/// with 3 rates, index 7 reads rate 2.
	/// </summary>
	public float GetAutoPotionRate(byte byIndex)
	{
		if (this.m_arrayAutoPotionRate == null || this.m_arrayAutoPotionRate.Length == 0)
		{
			return 0f;
		}
		if (byIndex >= this.m_arrayAutoPotionRate.Length)
		{
			byIndex = (byte)(this.m_arrayAutoPotionRate.Length - 1);
		}
		else if (byIndex < 0)
		{
			byIndex = 0;
		}
		return this.m_arrayAutoPotionRate[byIndex];
	}

	public bool GetUseGameSpeedItem()
	{
		return this.m_bUseGameSpeed;
	}

	public bool GetUseAutoSkillItem()
	{
		return this.m_bUseAutoSkill;
	}

	public bool IsIntroDone()
	{
		return this.m_PlayerGameData.m_bIntroDone;
	}

	public int GetGoldExchangeCount()
	{
		return this.m_PlayerGameData.m_nCurGoldExchangeCount;
	}

	/// <summary>
	/// The phase's enum value is its position in the saved tutorial list. Phases past the list end
	/// are ignored. When this call marks training done, the save inside can already go through.
	/// </summary>
	public void SetTutorialComplete(FirstTutorialPhase ePhase)
	{
		int count = this.m_PlayerGameData.m_listFirstTutorialInfo.Count;
		for (int i = 0; i < count; i++)
		{
			if (i == (int)ePhase)
			{
				this.m_PlayerGameData.m_listFirstTutorialInfo[i].m_bDone = true;
				this.SaveData();
				break;
			}
		}
	}

	/// <summary>
	/// Phases past the list end count as not done.
	/// </summary>
	public bool GetTutorialCompleted(FirstTutorialPhase ePhase)
	{
		int count = this.m_PlayerGameData.m_listFirstTutorialInfo.Count;
		for (int i = 0; i < count; i++)
		{
			if (i == (int)ePhase)
			{
				return this.m_PlayerGameData.m_listFirstTutorialInfo[i].m_bDone;
			}
		}
		return false;
	}

	public void ChangeCloudData()
	{
		// Dropping the data makes the next forced Init reload it through LoadData.
		this.m_PlayerGameData = null;
	}

	/// <summary>
	/// Uses the same check as SaveData and also needs cloud authentication and a passing unique-ID
	/// check. Returns true once the cloud request is made, not when it finishes; the result arrives
	/// through resultCallBack, which may be null.
	/// </summary>
	public bool SaveDataToSocial(NonStopEventListenerstResultCloudDataParam resultCallBack)
	{
		if (!this.m_bTitleLoaded || !UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_Training))
		{
			return false;
		}
		if (UnitySingleton<SocialManager>.Instance.IsCloudDataAuthenticated() && UnitySingleton<CloudDataManager>.Instance.CheckUniqueID())
		{
			// The save time is stamped and sent to CloudDataManager before the upload.
			this.m_PlayerGameData.m_SaveTime = DateTime.Now;
			UnitySingleton<CloudDataManager>.Instance.SetSimpleCloudLastSaveDataTime(this.m_PlayerGameData.m_SaveTime);
			UnitySingleton<SocialManager>.Instance.SaveLoadCloudData(false, this.m_PlayerGameData, resultCallBack);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares the given coupon string with each used coupon using ordinal string equality.
	/// </summary>
	public bool IsUsedCouponNumber(string strCouponNumber)
	{
		int count = this.m_PlayerGameData.m_listUsedCouponNumber.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_PlayerGameData.m_listUsedCouponNumber[i] == strCouponNumber)
			{
				return true;
			}
		}
		return false;
	}

	public void SetUseCouponNumber(string strCouponNumber)
	{
		// Records the coupon, then saves locally and to the cloud.
		this.m_PlayerGameData.m_listUsedCouponNumber.Add(strCouponNumber);
		this.SaveData();
		this.SaveDataToSocial(null);
	}

	public void SetNextEventReward(DateTime nextDateTime)
	{
		this.m_PlayerGameData.m_NextEventRewardTime = nextDateTime;
		this.SaveData();
		this.SaveDataToSocial(null);
	}

	/// <summary>
	/// Coroutine, so it must be started with StartCoroutine. On a request error nothing is decoded
	/// and the gift list stays as it was.
	/// </summary>
	public IEnumerator LoadGiftData()
	{
		WWW www = new WWW(GiftManager.NONSTOP_GIFT_URL);
		yield return www;
		if (www.error == null)
		{
			this.m_GiftManager.StartJsonDecode(www.text);
			this.m_GiftManager.SetInfo(UnitySingleton<PlayerGameInfo>.Instance);
		}
		yield break;
	}

	public void SetRewardGiftItem(string strCouponNumber)
	{
		// The coupon is marked used and saved before GiftManager uses the gift.
		this.SetUseCouponNumber(strCouponNumber);
		this.m_GiftManager.UseGiftItem(strCouponNumber);
	}

	public bool IsNewGiftItem()
	{
		return this.m_GiftManager.GetGiftList().Count > 0;
	}

	public List<stCouponData> GetGiftList()
	{
		return this.m_GiftManager.GetGiftList();
	}

	/// <summary>
	/// Called back by LeagueManager after its Init. It updates league done flags before handing
	/// over the live league list, then saves.
	/// </summary>
	public void InitLeague()
	{
		this.UpdateLeague();
		UnitySingleton<LeagueManager>.Instance.CreateLeague(this.m_PlayerGameData.m_listLeagueData);
		this.SaveData();
	}

	/// <summary>
	/// A league is done when its end time is at or before the current time from TimeManager.
	/// </summary>
	private void UpdateLeague()
	{
		int count = this.m_PlayerGameData.m_listLeagueData.Count;
		for (int i = 0; i < count; i++)
		{
			DateTime leagueEndDateTime = UnitySingleton<LeagueManager>.Instance.GetLeagueEndDateTime(this.m_PlayerGameData.m_listLeagueData[i].m_strLeagueID);
			TimeSpan timeSpan = leagueEndDateTime - UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone();
			this.m_PlayerGameData.m_listLeagueData[i].m_bDone = (timeSpan.TotalSeconds <= 0.0);
		}
	}

	/// <summary>
	/// Raises the score of each joined league that is not done, and only when the new score is
	/// higher. For example, 12 becomes 15, but 15 stays when 12 is passed.
	/// </summary>
	public void SetJoinLeaguePoint(int nScore)
	{
		this.UpdateLeague();
		int count = this.m_PlayerGameData.m_listLeagueData.Count;
		for (int i = 0; i < count; i++)
		{
			if (!this.m_PlayerGameData.m_listLeagueData[i].m_bDone && this.m_PlayerGameData.m_listLeagueData[i].m_bJoinLeague && (int)this.m_PlayerGameData.m_listLeagueData[i].m_nLeagueScore < nScore)
			{
				this.m_PlayerGameData.m_listLeagueData[i].m_nLeagueScore = nScore;
				UnitySingleton<LeagueManager>.Instance.SetLeagueScore(nScore);
			}
		}
	}

	public List<CLeagueData> GetJoinTheLeague()
	{
		return this.m_PlayerGameData.m_listLeagueData;
	}

	public CLeagueData GetJoinTheLeague(string strLeagueID)
	{
		int count = this.m_PlayerGameData.m_listLeagueData.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_PlayerGameData.m_listLeagueData[i].m_strLeagueID.ToString() == strLeagueID)
			{
				return this.m_PlayerGameData.m_listLeagueData[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the score of the first league that is not done, or 0.
	/// </summary>
	public int GetJoinLeaguePoint()
	{
		this.UpdateLeague();
		int count = this.m_PlayerGameData.m_listLeagueData.Count;
		for (int i = 0; i < count; i++)
		{
			if (!this.m_PlayerGameData.m_listLeagueData[i].m_bDone)
			{
				return (int)this.m_PlayerGameData.m_listLeagueData[i].m_nLeagueScore;
			}
		}
		return 0;
	}

	/// <summary>
	/// Adds a joined league record with score 0, not done, and saves.
	/// </summary>
	public void JoinLeague(LeagueData leagueData)
	{
		CLeagueData cLeagueData = new CLeagueData();
		cLeagueData.m_strLeagueID = leagueData.strLeagueID;
		cLeagueData.m_nLeagueScore = 0;
		cLeagueData.m_bJoinLeague = true;
		cLeagueData.m_bDone = false;
		this.m_PlayerGameData.m_listLeagueData.Add(cLeagueData);
		this.SaveData();
	}

	/// <summary>
	/// True when any record is flagged joined, including leagues that are done.
	/// </summary>
	public bool IsJoinLeague()
	{
		this.UpdateLeague();
		int count = this.m_PlayerGameData.m_listLeagueData.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_PlayerGameData.m_listLeagueData[i].m_bJoinLeague)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when any record has the ID, whatever its flags.
	/// </summary>
	public bool IsJoinLeague(string strLeagueID)
	{
		int count = this.m_PlayerGameData.m_listLeagueData.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_PlayerGameData.m_listLeagueData[i].m_strLeagueID.ToString() == strLeagueID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Updates the first league record, if there is one.
	/// </summary>
	public void UpdateLeagueInfo(int nPoint)
	{
		if (this.m_PlayerGameData.m_listLeagueData.Count == 0)
		{
			return;
		}
		this.UpdateLeagueInfo(this.m_PlayerGameData.m_listLeagueData[0].m_strLeagueID.ToString(), nPoint);
	}

	/// <summary>
	/// Sets the score of every matching league that is not done, even to a lower value. It saves
	/// locally and to the cloud even when nothing matched.
	/// </summary>
	public void UpdateLeagueInfo(string strLeagueID, int nPoint)
	{
		int count = this.m_PlayerGameData.m_listLeagueData.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_PlayerGameData.m_listLeagueData[i].m_strLeagueID.ToString() == strLeagueID && !this.m_PlayerGameData.m_listLeagueData[i].m_bDone)
			{
				this.m_PlayerGameData.m_listLeagueData[i].m_nLeagueScore = nPoint;
			}
		}
		this.SaveData();
		this.SaveDataToSocial(null);
	}

	public GameData GetGameData()
	{
		return this.m_PlayerGameData;
	}

	/// <summary>
	/// Adds the caller's time span to total play time and sets the caller's value to zero, so a
	/// second call does not count it again.
	/// </summary>
	public void UpdatePlayTime(ref TimeSpan addPlayTime)
	{
		this.m_PlayerGameData.m_GamePlayTime += addPlayTime;
		addPlayTime = new TimeSpan();
	}

	/// <summary>
	/// One PK kill record stored in m_listPKPlayerKillInfo.
	/// </summary>
	public struct stPKPlayerKillInfo
	{
		public string strNickName;

		public DateTime deadTime;

		public EquipItemInfo getEquipItem;
	}
}
