// The engine's assets that the tree lacks (prefabs, unit models, effects, and the prefabs and lists
// that scenes and prefabs reference), as blank placeholders: each an object holding the game scripts
// that the code takes from it and nothing else (no art, no positions or sizes), its references filled
// as a scene's are (Scenes.Fill). The tables below are the placeholders and their wiring.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using NonStopTool;

/// <summary>
/// Load and Referenced build placeholders on first request through Prefab, which caches them by key
/// under one inactive root and hands each new script to Scenes.Fill. Part, Elements, Length and
/// Wire only read the tables, each walking from the asked type up through its bases. A path under a
/// s_dicFolder folder, such as Character/X, gives an object holding that folder's scripts. Item and
/// Other give an object holding none.
/// </summary>
public static class Assets
{
	/// <summary>
	/// A unit model's scripts; s_dicWire's ModelControl entry then builds its Animator's controller
	/// from the model's info (Controller).
	/// </summary>
	static readonly Type[] s_Model = { typeof(ModelControl), typeof(CapsuleCollider), typeof(SphereCollider), typeof(Animator), typeof(NavMeshAgent) };

	// Resources folders where each name asked for is a placeholder of these scripts.
	static readonly Dictionary<string, Type[]> s_dicFolder = new Dictionary<string, Type[]>
	{
		{ "Character", s_Model },
		{ "Effect", new[] { typeof(ManagedParticleRes) } },
		{ "Item", new Type[0] },
		{ "Other", new Type[0] },
	};

	// The prefabs loaded by their Resources path; every popup is in UI/Popup under its class's name.
	static readonly Dictionary<string, Type[]> s_dicPrefab = new Dictionary<string, Type[]>
	{
		{ "UI/Menu/Menu_Goods", new[] { typeof(UIMenuGoods), typeof(UIPanel) } },
		{ "UI/GameMode/AdventureModeUI", new[] { typeof(UIAdventureMode) } },
		{ "UI/GameMode/SurvivalModeUI", new[] { typeof(UISurvivalMode) } },
		{ "UI/GameMode/TrainingModeUI", new[] { typeof(UITrainingMode) } },
		{ "UI/Prefabs/TutorialLeadUI", new[] { typeof(UITutorialLead) } },
		{ "UI/Prefabs/UI_Star", new[] { typeof(UISprite) } },
		{ "UI/Prefabs/UI_AttendanceRewardItem", new[] { typeof(UIAttendanceRewardItem) } },
		{ "UI/Prefabs/UI_OptionButton", new[] { typeof(UIOptionButton) } },
		{ "UI/Prefabs/UI_OptionRadioButton", new[] { typeof(UIOptionRadioButton) } },
		{ "UI/Prefabs/UI_Enchant", new[] { typeof(UIEnchant) } },
		{ "UI/Prefabs/UI_EnchantForBossDungeon", new[] { typeof(UIEnchant) } },
		{ "UI/FontPrefabs/Font_Eng", new[] { typeof(UIFont) } },
	};

	// The prefabs that a script's field references, by the script (or a base) and the field's name.
	static readonly Dictionary<(Type, string), Type[]> s_dicPrefabField = new Dictionary<(Type, string), Type[]>
	{
		{ (typeof(UIIntro), "m_objIntro"), new[] { typeof(UILabel) } },
		{ (typeof(UIMenuGoods), "m_objGoodsPrefabs"), new[] { typeof(UIGoods) } },
		{ (typeof(UIAdventureMode), "m_objSkillPrefabs"), new[] { typeof(UISkill) } },
		{ (typeof(UIAdventureMode), "m_objGuardianSkillPrefabs"), new[] { typeof(UIGuardianSkill) } },
		{ (typeof(UIGetItemManager), "m_prefabs"), new[] { typeof(UIGetItem), typeof(UISprite) } },
		{ (typeof(UIAlramLineMessage), "m_prefabs"), new[] { typeof(UIAlramLineMessageItem) } },
		{ (typeof(HUDManager), "m_HUDTextNamePrefabs"), new[] { typeof(HUDTextViewUnitName) } },
		{ (typeof(HUDManager), "m_HUDTextDamagePrefabs"), new[] { typeof(HUDTextDamage) } },
		{ (typeof(HUDManager), "m_HpGagePrefabs"), new[] { typeof(HUDViewUnitGage) } },
		{ (typeof(HUDManager), "m_HUDTextGoldPrefabs"), new[] { typeof(HUDTextGold) } },
		{ (typeof(UIArtifactBuy), "m_PrefabsArtifactBuy"), new[] { typeof(UIArtifactBuyItem) } },
		{ (typeof(UIBuffManager), "m_objBuffPrefabs"), new[] { typeof(UIBuff) } },
		{ (typeof(UIMiniGameRoulette), "m_transRoulettePrefabs"), new[] { typeof(UIMiniGameRouletteItem) } },
		{ (typeof(UIBuffRouletteMiniGame), "m_transRoulettePrefabs"), new[] { typeof(UIBuffRouletteItem) } },
		{ (typeof(UIMiniGameDart), "m_transDartPrefabs"), new Type[0] },
		{ (typeof(UIMiniGameDart), "m_transDartPinPrefabs"), new[] { typeof(UIMiniGameDartPin) } },
		{ (typeof(UIMiniGameSlot), "m_objSlotLinePrefabs"), new[] { typeof(UIMiniGameSlotLine) } },
		{ (typeof(UIOptionSelectLanguage), "m_objPrefabs"), new[] { typeof(UIRadioButton) } },
		{ (typeof(UITrainingMode), "m_objEffectPrefabs"), new Type[0] },
		{ (typeof(UIHeroEquipWindow), "m_prefabsMainAbility"), new[] { typeof(UIHeroEquipMainAbility) } },
		{ (typeof(UIListBase), "m_ItemPrefab"), new[] { typeof(UIListItemBase) } },
		{ (typeof(UIRuneList), "m_ItemPrefab"), new[] { typeof(UIRuneItem) } },
		{ (typeof(UIEquipComposeList), "m_ItemPrefab"), new[] { typeof(UIEquipComposeItem) } },
		{ (typeof(UIRewardBoxList), "m_ItemPrefab"), new[] { typeof(UIRewardBoxItem) } },
		{ (typeof(UILeagueList), "m_ItemPrefab"), new[] { typeof(UIRankingItem) } },
		{ (typeof(UIRankingList), "m_ItemPrefab"), new[] { typeof(UIRankingItem) } },
		{ (typeof(UIInventoryItemList), "m_ItemPrefab"), new[] { typeof(UIInventoryItem) } },
		{ (typeof(UIArtifactList), "m_ItemPrefab"), new[] { typeof(UIArtifactItem) } },
		{ (typeof(UIAttendanceList), "m_ItemPrefab"), new[] { typeof(UIAttendanceItem) } },
		{ (typeof(UIMiniGameList), "m_ItemPrefab"), new[] { typeof(UIMiniGameListItem) } },
		{ (typeof(UIAchievementList), "m_ItemPrefab"), new[] { typeof(UIAchievementListItem) } },
		{ (typeof(UIQuestList), "m_ItemPrefab"), new[] { typeof(UIQuestListItem) } },
		{ (typeof(UIBuffRouletteBuffList), "m_ItemPrefab"), new[] { typeof(UIBuffRouletteBuffListItem) } },
		{ (typeof(MapToolUIAddSpawn), "m_ItemPrefab"), new[] { typeof(ToolUIUnitItem) } },
		{ (typeof(CharacterToolUIEventViewer), "m_ItemPrefab"), new[] { typeof(CharacterToolUIEventValueItem) } },
		{ (typeof(CharacterToolUIAnimationList), "m_ItemPrefab"), new[] { typeof(CharacterToolUIAnimationListItem) } },
		{ (typeof(CharacterToolUIAddEvent), "m_ItemPrefab"), new[] { typeof(CharacterToolUIEventInfoItem) } },
		{ (typeof(UIShopList), "m_ItemPrefab"), new[] { typeof(UIShopContents) } },
		{ (typeof(UIDetailAbilityInfoList), "m_ItemPrefab"), new[] { typeof(UIDetailAbilityInfoItem) } },
		{ (typeof(UITimeMachineList), "m_ItemPrefab"), new[] { typeof(UITimeMachineItem) } },
		{ (typeof(UIGuardianList), "m_ItemPrefab"), new[] { typeof(UIGuardianListItem) } },
		{ (typeof(UILevelupRewardItemList), "m_ItemPrefab"), new[] { typeof(UILevelupRewardInfoItem) } },
		{ (typeof(UIGachaList), "m_ItemPrefab"), new[] { typeof(UIGachaListItem) } },
		{ (typeof(UIMiniGameCardList), "m_ItemPrefab"), new[] { typeof(UIMiniGameCardItem) } },
		{ (typeof(UIShopItemList), "m_ItemPrefab"), new[] { typeof(UIShopItem) } },
		{ (typeof(UIStageRewardItemList), "m_ItemPrefab"), new[] { typeof(UIItem) } },
		{ (typeof(UISkillList), "m_ItemPrefab"), new[] { typeof(UISkillItem) } },
		{ (typeof(UITitleNameList), "m_ItemPrefab"), new[] { typeof(UITitleNameItem) } },
		{ (typeof(UIGiftList), "m_ItemPrefab"), new[] { typeof(UIGiftItem) } },
		{ (typeof(UICloudDataList), "m_ItemPrefab"), new[] { typeof(UICloudDataItem) } },
		{ (typeof(UIGuardianSpawnList), "m_ItemPrefab"), new[] { typeof(UIGuardianSpawnListItem) } },
		{ (typeof(CharacterToolUIEventViewer), "m_Vec3ItemPrefab"), new[] { typeof(CharacterToolUIEventVector3ValueItem) } },
		{ (typeof(CharacterToolUIAddEvent), "m_EditEventPrefab"), new[] { typeof(CharacterToolUIEventViewer) } },
		{ (typeof(CharacterToolUIEditEvent), "m_EditEventPrefab"), new[] { typeof(CharacterToolUIEventViewer) } },
		{ (typeof(CharacterToolUIAnimationControl), "m_EventPrefab"), new[] { typeof(CharacterToolUIEvent) } },
		{ (typeof(MapToolUIGroupIndexList), "m_objGroupNextIndexPrefabs"), new[] { typeof(MapToolUIGroupNextIcon) } },
		{ (typeof(MapToolManager), "m_GroupIndicatePrefabs"), new[] { typeof(GroupObject) } },
		{ (typeof(MapToolUnitManager), "m_GroupIndicatePrefabs"), new[] { typeof(GroupObject) } },
		{ (typeof(MapToolManager), "m_objSelectPrefabs"), new Type[0] },
		{ (typeof(MapToolUnitManager), "m_objSelectPrefabs"), new Type[0] },
	};

	// The parts of a prefab or scene that hold other scripts than the field's type.
	static readonly Dictionary<(Type, string), Type[]> s_dicPart = new Dictionary<(Type, string), Type[]>
	{
		{ (typeof(UIChallenge), "m_ChallengeList"), new[] { typeof(UIChallengeList) } },
		{ (typeof(UITitleNameList), "m_ScrollView"), new[] { typeof(UIScrollViewOptimize) } },
		{ (typeof(UIRewardBoxList), "m_ScrollView"), new[] { typeof(UIScrollViewOptimize) } },
		{ (typeof(UILeagueList), "m_ScrollView"), new[] { typeof(UIScrollViewOptimize) } },
		{ (typeof(UIRankingList), "m_ScrollView"), new[] { typeof(UIScrollViewOptimize) } },
		{ (typeof(UIArtifactList), "m_ScrollView"), new[] { typeof(UIScrollViewOptimize) } },
		{ (typeof(UIQuestList), "m_ScrollView"), new[] { typeof(UIScrollViewOptimize) } },
	};

	// The lengths of the arrays that the code indexes, by the script (or a base) and the field's name.
	static readonly Dictionary<(Type, string), int> s_dicLength = new Dictionary<(Type, string), int>
	{
		{ (typeof(UIAdventureMode), "m_tranSkill"), 3 },
		{ (typeof(UIAdventureMode), "m_arrayMenuIcon"), 1 },
		{ (typeof(UIMenuGoods), "m_tranGoods"), 3 },
		{ (typeof(UIInventory), "m_Tab"), 7 },
		{ (typeof(UITitleName), "m_UITab"), 4 },
		{ (typeof(UILeague), "m_UITab"), 2 },
		{ (typeof(UILeague), "m_Top3"), 3 },
		{ (typeof(UIRanking), "m_Top3"), 3 },
		{ (typeof(UIEquipCompose), "m_arrayComposeSlotItem"), 3 },
		{ (typeof(UIEquipCompose), "m_objComposeSlotEffect"), 3 },
		{ (typeof(UIEquipCompose), "m_UITab"), 5 },
		{ (typeof(UITabEquipCompose), "m_spriteGrade"), 1 },
		{ (typeof(UISkillInfo), "m_UISkillEquipItem"), 3 },
		{ (typeof(UIRuneList), "m_objNextRuneArrow"), 3 },
		{ (typeof(UIChallengeCountReward), "m_RewardItemIcon"), 3 },
		{ (typeof(UIBuffRouletteItem), "m_UIBuffItems"), 1 },
		{ (typeof(UIMiniGameSlot), "m_spriteLineNos"), 5 },
		{ (typeof(UIMiniGameSlot), "m_spriteLines"), 5 },
		{ (typeof(MapToolUISpawnEditor), "m_btnControlToggle"), 3 },
		{ (typeof(CharacterToolUIAddEvent), "m_btnToggles"), 1 },
		{ (typeof(HUDManager), "m_Fonts"), 4 },
		{ (typeof(UIMenuCampsite), "m_MenuButton"), 5 },
		{ (typeof(UIMenuInGame), "m_MenuButton"), 4 },
		{ (typeof(UITrainingMode), "m_TutorialPhaseInfo"), 10 },
		{ (typeof(UIAchievement), "m_labelLocalize"), 1 },
		{ (typeof(UIAdsDetailInfo), "m_labelLocalize"), 2 },
		{ (typeof(UIAdventureMode), "m_labelLocalize"), 4 },
		{ (typeof(UIArtifactInfo), "m_labelLocalize"), 2 },
		{ (typeof(UIArtifactLevelUp), "m_labelLocalize"), 2 },
		{ (typeof(UIAttendance), "m_labelLocalize"), 2 },
		{ (typeof(UIBaseReward), "m_labelLocalize"), 1 },
		{ (typeof(UIBuffRouletteMiniGame), "m_labelLocalize"), 3 },
		{ (typeof(UICampsiteMode), "m_labelLocalize"), 17 },
		{ (typeof(UIChallenge), "m_labelLocalize"), 2 },
		{ (typeof(UIChallengeCountReward), "m_labelLocalize"), 2 },
		{ (typeof(UICloudData), "m_labelLocalize"), 9 },
		{ (typeof(UIDetailAbilityInfo), "m_labelLocalize"), 2 },
		{ (typeof(UIEnchant), "m_labelLocalize"), 1 },
		{ (typeof(UIEquipCompose), "m_labelLocalize"), 3 },
		{ (typeof(UIGacha), "m_labelLocalize"), 5 },
		{ (typeof(UIGift), "m_labelLocalize"), 1 },
		{ (typeof(UIGiftItem), "m_labelLocalize"), 1 },
		{ (typeof(UIGooglePlay), "m_labelLocalize"), 2 },
		{ (typeof(UIGuardianSpawnListItem), "m_labelLocalize"), 2 },
		{ (typeof(UIGuardianWindow), "m_labelLocalize"), 1 },
		{ (typeof(UIHeroInfoWindow), "m_labelLocalize"), 1 },
		{ (typeof(UIInventory), "m_labelLocalize"), 1 },
		{ (typeof(UIInventoryDetailInfo), "m_labelLocalize"), 3 },
		{ (typeof(UIInventoryItem), "m_labelLocalize"), 4 },
		{ (typeof(UIItemBuyPotion), "m_labelLocalize"), 5 },
		{ (typeof(UIItemBuyPotion), "m_objAutoCheck"), 4 },
		{ (typeof(UIItemWindow), "m_labelLocalize"), 1 },
		{ (typeof(UILeague), "m_labelLocalize"), 1 },
		{ (typeof(UILevelupRewardInfo), "m_labelLocalize"), 4 },
		{ (typeof(UIMenuCampsite), "m_labelLocalize"), 5 },
		{ (typeof(UIMenuInGame), "m_labelLocalize"), 4 },
		{ (typeof(UIMessageBox), "m_labelLocalize"), 2 },
		{ (typeof(UIMiniGame), "m_labelLocalize"), 2 },
		{ (typeof(UIMiniGameCard), "m_labelLocalize"), 2 },
		{ (typeof(UIMiniGameListItem), "m_labelLocalize"), 1 },
		{ (typeof(UIMiniGameRoulette), "m_labelLocalize"), 3 },
		{ (typeof(UIOption), "m_labelLocalize"), 2 },
		{ (typeof(UIOptionSelectLanguage), "m_labelLocalize"), 1 },
		{ (typeof(UIRanking), "m_labelLocalize"), 1 },
		{ (typeof(UIRebirthWindow), "m_labelLocalize"), 6 },
		{ (typeof(UIRestBonusReward), "m_labelLocalize"), 1 },
		{ (typeof(UIRevival), "m_labelLocalize"), 4 },
		{ (typeof(UIRewardBox), "m_labelLocalize"), 3 },
		{ (typeof(UIShop), "m_labelLocalize"), 2 },
		{ (typeof(UIShopDetailItemInfo), "m_labelLocalize"), 2 },
		{ (typeof(UISkillInfo), "m_labelLocalize"), 1 },
		{ (typeof(UISkillItem), "m_labelLocalize"), 1 },
		{ (typeof(UISurvivalMode), "m_labelLocalize"), 1 },
		{ (typeof(UITimeMachine), "m_labelLocalize"), 1 },
		{ (typeof(UITimeMachineInfoBox), "m_labelLocalize"), 3 },
		{ (typeof(UITitleName), "m_labelLocalize"), 6 },
		{ (typeof(UITitleNameDetailInfo), "m_labelLocalize"), 1 },
		{ (typeof(UITitleNameItem), "m_labelLocalize"), 1 },
	};

	// Arrays whose elements hold different scripts, by the script and the field's name.
	static readonly Dictionary<(Type, string), Type[]> s_dicElements = new Dictionary<(Type, string), Type[]>
	{
		{ (typeof(UIAdventureMode), "m_UIInfoWindow"), new[] { typeof(UIHeroInfoWindow), typeof(UIGuardianWindow), typeof(UIItemWindow), typeof(UIRebirthWindow) } },
		{ (typeof(UIMiniGame), "m_MiniGame"), new[] { typeof(UIMiniGameRoulette), typeof(UIMiniGameSlot), typeof(UIMiniGameCard), typeof(UIMiniGameDart) } },
	};

	// What a prefab sets in its scripts beyond references, by the script: which element is which, and
	// a page's rows where the code lays its items out by them.
	static readonly Dictionary<Type, Action<object>> s_dicWire = new Dictionary<Type, Action<object>>
	{
		{ typeof(UIMenuCampsite), o => Each(((UIMenuCampsite)o).m_MenuButton, (button, i) => button.m_eMenuType = (MENU_CAMPSITE_TYPE)i) },
		{ typeof(UIMenuInGame), o => Each(((UIMenuInGame)o).m_MenuButton, (button, i) => button.m_eMenuType = (MENU_INGAME_TYPE)i) },
		{ typeof(UIInventory), o => Each(((UIInventory)o).m_Tab, (tab, i) => tab.m_TabButton.name = (tab.m_TabButton.m_eInventoryTabType = (UIInventoryTabType)i).ToString()) },
		{ typeof(UISkillInfo), o => Each(((UISkillInfo)o).m_UISkillEquipItem, (slot, i) => slot.m_nSlotIndex = i) },
		{ typeof(UIGuardianList), o => ((UIGuardianList)o).m_nVerticalCount = 1 },
		{ typeof(UIEquipCompose), o => Each(((UIEquipCompose)o).m_UITab, (tab, i) => tab.name = ((nonstopCommon.CommDefine.EQUIP_GRADE)(i + 1)).ToString()) },
		{ typeof(UIMiniGameSlotLine), o => Reel(((UIMiniGameSlotLine)o).m_list) },
		{ typeof(UIMiniGameRoulette), o => Clip(((UIMiniGameRoulette)o).m_aniBar, "roulettebarStart") },
		{ typeof(UICardItem), o => Clip(((UICardItem)o).m_aniCardOpen, "gachacard_rot") },
		{ typeof(UIMiniGameDartPin), o => Clip(((UIMiniGameDartPin)o).m_Animation, "dartpin") },
		{ typeof(MapToolUISpawnEditor), o => Each(((MapToolUISpawnEditor)o).m_btnControlToggle, (toggle, i) => toggle.m_EditState = (EditState)(i + 1)) },
		{ typeof(MapToolManager), o => ((MapToolManager)o).m_objUnit = Enumerable.Repeat(Prefab(typeof(ToolObjectUnit)).GetComponent<ToolObjectUnit>(), 5).ToArray() },
		{ typeof(ModelControl), o => Controller((ModelControl)o) },
		{ typeof(ToolCamera), o => ((ToolCamera)o).m_Camera.gameObject.tag = "MainCamera" },
		{ typeof(HUDManager), o => Each(((HUDManager)o).m_Fonts, (font, i) => font.m_Key = new[] { "name", "Damage", "Heal", "Gold" }[i]) },
		{ typeof(animation), o => Clips(((animation)o).GetComponent<Animation>(), "Hero_01_attack_ALL", "aim 1", "run 1", "fallBackward 1") },
		{ typeof(StopCAM), o => Clips(((StopCAM)o).camAnim, "Camera")["Camera"].wrapMode = WrapMode.Loop },
		{ typeof(UITrainingMode), o => Each(((UITrainingMode)o).m_TutorialPhaseInfo, (info, i) => info.m_ePahse = (TutorialPhase)i) },
	};

	// A slot machine's reel: a list of its symbols, running down.
	static void Reel(UIListBase list)
	{
		// Prefab(Type) keys by the type's name, so every reel's item prefab is the same
		// UIMiniGameSlotItem placeholder.
		list.m_ItemPrefab = Prefab(typeof(UIMiniGameSlotItem));
		list.m_ScrollView.movement = UIScrollView.Movement.Vertical;
	}

	// Missing art: a blank clip.
	static void Clip(Animation animation, string strName)
	{
		// The clip is registered under the name it carries, so GetClip and Play by that name both
		// find it.
		animation.AddClip(new AnimationClip { name = strName }, strName);
	}

	// A legacy animation's blank clips, the first its default, playing from the start (the sample
	// scene's hero and camera).
	static Animation Clips(Animation animation, params string[] names)
	{
		foreach (string strName in names)
			Clip(animation, strName);
		// The first name becomes the default clip that Play() with no argument starts; every call
		// here passes at least one name.
		animation.clip = animation.GetClip(names[0]);
		// Returning the Animation lets the StopCAM entry index its Camera clip and set it to loop
		// after it has started.
		animation.Play();
		return animation;
	}

	// A unit model's Animator controller: a blank clip for each animation of the model's info, named
	// as the Animator plays it, looping as the info says. A clip that doesn't loop goes back to Idle when
	// it ends (a death holds); while bCombo is set, an attack goes on to the model's next attack, the
	// last to the first, as the game chains its combos.
	static void Controller(ModelControl model)
	{
		// Resources.Load gives null when the model has no info asset; such models keep their
		// Animator without a controller.
		if (Resources.Load<TextAsset>("Info/Character/" + model.name + "_ModelInfo") == null)
			return;
		// model.name is the placeholder's name, the last segment of the path Load was given, so
		// Character/X looks up the info of X.
		List<AniInfo> listAni = new CharacterModelInfoManager().GetClientCharacter(model.name).m_listAniInfo;
		// strIdle is null when no animation is named Idle; then no clip gets an exit back to idle
		// below.
		string strIdle = listAni.FirstOrDefault(ani => ani.m_strAniName == "Idle")?.m_strAniPlayName;
		// attacks keeps the order of the info's list, and the combo chain below follows that
		// order.
		string[] attacks = listAni.Where(ani => ani.m_strAniName.StartsWith("Attack")).Select(ani => ani.m_strAniPlayName).ToArray();
		RuntimeAnimatorController controller = new RuntimeAnimatorController
		{
			animationClips = listAni.Select(ani => new AnimationClip { name = ani.m_strAniPlayName, isLooping = ani.m_bLoop }).ToArray(),
		};
		// Exits are (from, condition, to) tuples; a null condition means leaving for Idle when the
		// clip ends. Looping clips, names starting with Death, and DeSpawn get no such exit.
		if (strIdle != null)
			controller.exits.AddRange(listAni.Where(ani => !ani.m_bLoop && !ani.m_strAniName.StartsWith("Death") && ani.m_strAniName != "DeSpawn").Select(ani => (ani.m_strAniPlayName, (string)null, strIdle)));
		// Attack i goes to attack (i + 1) mod count under bCombo. With attacks A, B and C the
		// exits are A to B, B to C and C to A. A non-looping attack thus also keeps its
		// unconditional exit to Idle. With no attacks Select yields nothing, so the modulo by zero
		// never runs.
		controller.exits.AddRange(attacks.Select((attack, i) => (attack, "bCombo", attacks[(i + 1) % attacks.Length])));
		// Replaces any controller the Animator had, so wiring the same model again rebuilds it
		// from the info.
		model.GetComponent<Animator>().runtimeAnimatorController = controller;
	}

	/// <summary>
	/// Most wiring entries use the index as an enum value, so the array's order must follow the
	/// enum's. m_MenuButton[2] of UIMenuCampsite gets (MENU_CAMPSITE_TYPE)2, and UIEquipCompose's
	/// tab 0 is named after EQUIP_GRADE 1.
	/// </summary>
	static void Each<T>(T[] array, Action<T, int> set)
	{
		// Every array passed here has a length in s_dicLength. HUDManager's m_Fonts is 4 long,
		// matching the four keys its entry indexes.
		for (int i = 0; i < array.Length; i++)
			set(array[i], i);
	}

	/// <summary>
	/// Children of this inactive root are inactive in the hierarchy, so the scripts on placeholders
	/// do not run Awake or Update while they sit here.
	/// </summary>
	static GameObject s_Root;
	/// <summary>
	/// Keys are a Resources path (Load), a bare type name (Prefab(Type)), or Type.field
	/// (Referenced), e.g. HUDManager.m_HpGagePrefabs.
	/// </summary>
	static readonly Dictionary<string, GameObject> s_dicMade = new Dictionary<string, GameObject>();

	// The placeholders at a Resources path: the prefab named, or those in the folder named ("UI/Popup/").
	public static GameObject[] Load(string strPath)
	{
		// Every table path plus one UI/Popup/<class name> path for each popup class.
		IEnumerable<string> paths = s_dicPrefab.Keys.Concat(Popups().Select(type => "UI/Popup/" + type.Name));
		// A trailing slash asks for a folder. Only direct children match, because IndexOf finds no
		// further slash past the prefix. A folder query sees only these listed paths, so
		// Character/ returns an empty array.
		if (strPath.EndsWith("/"))
			return paths.Where(path => path.StartsWith(strPath) && path.IndexOf('/', strPath.Length) < 0).Select(path => Load(path)[0]).ToArray();
		Type[] types;
		// Lookup order: the exact table path, then a popup whose class name matches, then a
		// s_dicFolder folder the path starts with. With no folder match, FirstOrDefault gives a
		// default pair whose Value is null.
		if (!s_dicPrefab.TryGetValue(strPath, out types))
			types = Popups().FirstOrDefault(type => "UI/Popup/" + type.Name == strPath) is Type popup ? new[] { popup }
				: s_dicFolder.FirstOrDefault(pair => strPath.StartsWith(pair.Key + "/")).Value;
		// A path matching nothing gives an empty array, not null. The full path is the cache key,
		// so UI_Enchant and UI_EnchantForBossDungeon are two objects, though both hold UIEnchant.
		return types == null ? new GameObject[0] : new[] { Prefab(strPath, strPath.Substring(strPath.LastIndexOf('/') + 1), types) };
	}

	// The popup classes, each found by the id it gives (UIGameResource.Init).
	static IEnumerable<Type> Popups()
	{
		// A subclass that does not override GetPopUIID is left out, since GetMethod then reports
		// UIPopUp as the declaring type.
		return typeof(UIPopUp).Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(UIPopUp)) && type.GetMethod("GetPopUIID").DeclaringType != typeof(UIPopUp));
	}

	// A placeholder kept out of play (made once for each key): a blank object holding the scripts.
	static GameObject Prefab(string strKey, string strName, Type[] types)
	{
		GameObject prefab;
		if (s_Root == null)
		{
			// A destroyed root compares equal to null under Unity's operator, and its children
			// went with it, so the cache is cleared before a new root is made.
			s_dicMade.Clear();
			s_Root = new GameObject("Assets");
			s_Root.SetActive(false);
			// Keeps the root and its placeholders through scene loads, so the cached objects stay
			// alive.
			UnityEngine.Object.DontDestroyOnLoad(s_Root);
		}
		// A key already made returns the same object, so every request for that key shares one
		// placeholder.
		if (s_dicMade.TryGetValue(strKey, out prefab))
			return prefab;
		prefab = new GameObject(strName);
		// Parented before any script is added, so the scripts join an object that is already
		// inactive. false keeps the local transform instead of the world position.
		prefab.transform.SetParent(s_Root.transform, false);
		// Cached before Scenes.Fill runs, so a request for this same key during filling finds this
		// object rather than making a second one.
		s_dicMade[strKey] = prefab;
		// ToArray adds every script before any is filled, so Fill can find the sibling components;
		// the order of types sets the component order.
		foreach (Component script in types.Select(type => prefab.AddComponent(type)).ToArray())
			Scenes.Fill(script);
		return prefab;
	}

	// A placeholder holding one script, by its name.
	static GameObject Prefab(Type type)
	{
		// Keyed by the type name alone, so each type has one shared placeholder. MapToolManager's
		// five m_objUnit entries are all the same ToolObjectUnit object.
		return Prefab(type.Name, type.Name, new[] { type });
	}

	// The placeholder that a field of a script references, or null where the table names none (the
	// sample GUI's effects are all blank prefabs).
	public static GameObject Referenced(Type type, string strField)
	{
		// Find tries the type before its bases, so a UIRuneList field matches its own m_ItemPrefab
		// entry rather than UIListBase's. Unlisted SampleSceneGUI_1 fields get an object with no
		// scripts, and other unlisted fields get null.
		Type[] types = Find(s_dicPrefabField, type, strField) ?? (type == typeof(SampleSceneGUI_1) ? new Type[0] : null);
		// Keyed by the asked type and the field, not by the entry's type. Two subclasses
		// inheriting one entry therefore get separate placeholders, each named after the field.
		return types == null ? null : Prefab(type.Name + "." + strField, strField, types);
	}

	/// <summary>
	/// The extra scripts that a field's object holds, or null when neither the type nor any base is
	/// listed.
	/// </summary>
	public static Type[] Part(Type type, string strField)
	{
		return Find(s_dicPart, type, strField);
	}

	/// <summary>
	/// One script type per array element, in order: element 0 of UIAdventureMode's m_UIInfoWindow
	/// holds UIHeroInfoWindow and element 3 holds UIRebirthWindow.
	/// </summary>
	public static Type[] Elements(Type type, string strField)
	{
		return Find(s_dicElements, type, strField);
	}

	// A class's own code and its bases' index the array: the longest of theirs.
	public static int Length(Type type, string strField)
	{
		// Starts at 0, so a field that neither the type nor any base lists gets length 0.
		int nLength = 0;
		for (; type != null; type = type.BaseType)
			nLength = Math.Max(nLength, s_dicLength.TryGetValue((type, strField), out int n) ? n : 0);
		return nLength;
	}

	public static void Wire(object target)
	{
		// Runs the entry of the type and of each base, most derived first, so a script matching
		// several entries gets all of them; a type with none is left as it is.
		for (Type type = target.GetType(); type != null; type = type.BaseType)
			if (s_dicWire.TryGetValue(type, out Action<object> wire))
				wire(target);
	}

	/// <summary>
	/// Returns the first match walking up from the most derived type, so a subclass's entry wins
	/// over its base's. With no match it returns default, which is null for the Type[] tables.
	/// </summary>
	static T Find<T>(Dictionary<(Type, string), T> table, Type type, string strField)
	{
		for (; type != null; type = type.BaseType)
			if (table.TryGetValue((type, strField), out T value))
				return value;
		return default;
	}
}
