/*
 * Drives a new player's progress through the same ContentsManager, PlayerGameInfo and screen
 * entries that the campsite uses, and checks goods, levels and saved state after each step. Every
 * test starts from Game.NewPlayer() and most load the campsite scene, whose CampsiteManager builds
 * the hero that the enchant, equip and skill calls act on. Screens are driven through Device.Type,
 * which returns null when the typed call found its target, and are read back through Device.Screen
 * text. Persistence is checked by calling Game.Start on Application.persistentDataPath, which
 * yields a separate PlayerGameInfo read from what was written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;
using Xunit;
using static nonstopCommon.CommDefine;
using Object = UnityEngine.Object;

// The player's progress, driven through the entries the campsite's
// screens call, on the shipped data.
public class ProgressionTests
{
	/// <summary>
	/// Read on every use, so each access returns whatever singleton instance is current at that
	/// moment.
	/// </summary>
	static ContentsManager Contents => UnitySingleton<ContentsManager>.Instance;

	/// <summary>
	/// Quests.SetQuestFullFill counts the play events that achievements and challenges tally.
	/// </summary>
	static QuestManager Quests => UnitySingleton<QuestManager>.Instance;

	/// <summary>
	/// Looks up a row of the Item group by index. Callers cast it further when the row is a more
	/// specific type, such as title names or artifacts.
	/// </summary>
	static rtDataItem Item(int index) => (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, index);

	// The campsite as the player reaches it. Its screens act on the hero it builds.
	static PlayerUnitInfo Campsite()
	{
		// The campsite scene must be loaded before its CampsiteManager can be found.
		Game.Load("12_Campsite");
		// The hero lives in a non-public field, so it is read through reflection. If that field
		// were renamed, GetField would return null and this line would throw.
		return (PlayerUnitInfo)typeof(CampsiteManager).GetField("m_PlayerUnitInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<CampsiteManager>());
	}

	/// <summary>
	/// Checks that progress, the rest bonus and a sound option all survive a restart, and that a
	/// save file appears only once the training tutorial is complete.
	/// </summary>
	[Fact]
	public void SaveAndLoad_ProgressRestBonusAndOptionsComeBackOnTheNextStart()
	{
		PlayerGameInfo info = Game.NewPlayer();
		string dir = Application.persistentDataPath;
		Campsite();
		Contents.UpdateAddGold(500);
		info.SaveData();
		// A plain SaveData call before the training tutorial is done leaves no save file on disk.
		Assert.False(File.Exists(dir + GlobalFuntion.strGameDataName));

		// The training stage's end marks its tutorial done, which saves.
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		Assert.True(File.Exists(dir + GlobalFuntion.strGameDataName));
		// Turning the BGM option off here is what the reload is expected to report as false.
		OptionManager.SetBGMSound(false);
		Engine.Pause(true);
		// The engine writes PlayerPrefs when the app quits.
		PlayerPrefs.Save();

		// Reads the save back into a new PlayerGameInfo: 500 gold, the tutorial flag, a pending
		// rest bonus and BGM off.
		PlayerGameInfo next = Game.Start(dir);
		Assert.Equal(500, next.GetGold());
		Assert.True(next.GetTutorialCompleted(FirstTutorialPhase.FTP_Training));
		Assert.True(next.GetRestBonusReward());
		Assert.False(OptionManager.GetBGMSound());
	}

	/// <summary>
	/// One gold-paid attack enchant and one token-paid fixed HP enchant, each funded with its exact
	/// cost.
	/// </summary>
	[Fact]
	public void HeroEnchant_ForGold_AndTokenPassive_ForTokens()
	{
		PlayerGameInfo info = Game.NewPlayer();
		PlayerUnitInfo hero = Campsite();
		double attack = hero.GetAttackValue(), hp = hero.GetMaxHp();
		// The gold cost is priced at the current attack level, while the token cost is priced at
		// the fixed level plus one.
		double gold = GlobalFuntion.GetUnitUpGradeGoldCost(MainAbilityType.MAT_Attack, info.GetUnitEnchantLevel(MainAbilityType.MAT_Attack));
		double token = GlobalFuntion.GetUnitUpGradeTokenCost(MainAbilityType.MAT_HP, info.GetFixedUnitEnchantLevel(MainAbilityType.MAT_HP) + 1);
		// One extra gold is added so that a single gold should remain once the enchant is paid.
		Contents.UpdateAddGold(gold + 1);
		Contents.UpdateAddToken(token);

		Assert.True(Contents.OnUnitEnchantStart(hero, MainAbilityType.MAT_Attack, gold));
		Assert.True(Contents.OnFixedUnitEnchantStart(hero, MainAbilityType.MAT_HP, token));

		// Attack goes from level 1 to 2 and fixed HP from 0 to 1. Gold falls from cost+1 to 1, and
		// tokens fall from the exact cost to 0.
		Assert.Equal((2, 1, 1d, 0d), (info.GetUnitEnchantLevel(MainAbilityType.MAT_Attack), info.GetFixedUnitEnchantLevel(MainAbilityType.MAT_HP), info.GetGold(), info.GetToken()));
		Assert.True(hero.GetAttackValue() > attack);
		Assert.True(hero.GetMaxHp() > hp);
	}

	[Fact]
	public void Equipment_EquipAndUnequip_EnchantAndOptionChangeForGems()
	{
		PlayerGameInfo info = Game.NewPlayer();
		PlayerUnitInfo hero = Campsite();
		// Adding item 4201 returns the ItemInfo that the player now holds.
		ItemInfo helmet = Contents.AddItem(Item(4201));
		// The inventory's helmet tab, tapped by its name, lists the helmets; the second, by its words,
		// opens in the detail popup.
		Device.Type("OpenInventory");
		Assert.Null(Device.Type("OnClickTab HELMET"));
		// The screen shows the helmet row's text once the tab has been tapped.
		Assert.Contains("Leather Cap | 1/2 | ", Device.Screen());
		Assert.Null(Device.Type("OnClickShowDetailInfo Iron Helm"));
		Assert.StartsWith("[UIInventoryDetailInfo] Lv.1 | Iron Helm | 1/2", Device.Screen());
		// The first helmet has no options to change: the popup says so and stays open to taps.
		Assert.Null(Device.Type("Close"));
		Assert.Null(Device.Type("OnClickShowDetailInfo Leather Cap"));
		Assert.Null(Device.Type("OnClickOptionChange"));
		Assert.Contains("$strKey_UI_EquipOptionChange_Able_Error".ToLocalize(), Device.Screen());
		// An inactive hold screen means the popup is not blocked, so it still takes taps.
		Assert.False(((UIInventoryDetailInfo)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_INVENTORY_DETAIL_INFO)).m_objHoldScreen.activeSelf);
		Contents.OnItemEquipUnEquip(hero, helmet, true);
		Assert.Same(helmet, hero.GetEquipItem(EQUIP_DETAIL_TYPE.EDT_HELMET));
		// Equipping into the helmet slot leaves the starting helmet 4101 unequipped.
		Assert.False(info.GetItem(4101).GetEquiped());
		Contents.OnItemEquipUnEquip(hero, helmet, false);
		Assert.Null(hero.GetEquipItem(EQUIP_DETAIL_TYPE.EDT_HELMET));

		// A second copy of the weapon and the gems its enchant costs.
		var weapon = (EquipItemInfo)Contents.AddItem(Item(4106));
		// The attack value is recorded before the enchant, so the enchant's effect on the hero can
		// be measured.
		double attack = hero.GetAttackValue();
		Contents.UpdateAddGem(weapon.GetEquipEnchantData().m_EnchantCost);
		Contents.OnItemEnchantStart(hero, weapon);
		// The enchant consumes the single extra copy and every gem, and raises the weapon to level
		// 2.
		Assert.Equal((2, 0d, 0d), (weapon.GetItemLevel(), weapon.GetItemCount(), info.GetGem()));
		Assert.True(hero.GetAttackValue() > attack);

		// Exactly the option change cost is added, so a change that succeeds leaves no gems
		// behind.
		Contents.UpdateAddGem(weapon.GetEquipEnchantData().m_SubAbilityChangeCost);
		Contents.OnItemOptionChangeDone(hero, weapon);
		Assert.Equal(0, info.GetGem());
	}

	/// <summary>
	/// Composing three copies of one helmet, selling the result, and forging an item at the smithy.
	/// </summary>
	[Fact]
	public void Equipment_ComposeSellAndSmithy()
	{
		PlayerGameInfo info = Game.NewPlayer();
		Campsite();
		ItemInfo helmet = info.GetItem(4101);
		// The owned helmet plus two more makes the three copies that the compose call consumes,
		// leaving a count of 0.
		Contents.AddItem(helmet, 2);
		Contents.UpdateAddGem(10);
		// Passing the same ItemInfo three times represents three copies of the helmet. The compose
		// spends all 10 gems and returns a high-grade item.
		ItemInfo composed = Contents.OnStartEquipCompose(Enumerable.Repeat(helmet, 3).ToList());
		Assert.Equal((EQUIP_GRADE.EG_HIGH, 0d, 0d), (composed.GetEquipGrade(), helmet.GetItemCount(), info.GetGem()));

		// Sold from the inventory: picked in its kind's tab by its name, then the sell button.
		string name = NonStopDataManager.ToLocalize(composed.GetItemName());
		Device.Type("OpenInventory");
		// Substring(4) drops the enum prefix. For example, EDT_HELMET becomes HELMET, which
		// matches the tab name used by the inventory test.
		Assert.Null(Device.Type("OnClickTab " + composed.GetEquipDeatilType().ToString().Substring(4)));
		Assert.Null(Device.Type("OnClick " + name));
		Assert.Null(Device.Type("OnClickItemSell"));
		Assert.Null(info.GetItem(composed.GetItemIndex()));
		// Selling removes the item entirely and pays 150 gold, starting from 0.
		Assert.Equal(150, info.GetGold());
		// The frames give the goods menu time to show the new gold total before its text is read.
		Game.Frames(30);
		Assert.EndsWith("[UIMenuGoods] 0 | 0 | 150 | 0.0% | Lv.1", Device.Screen());

		Contents.UpdateAddMedal(30);
		// Smithy row 6201 spends all 30 medals and yields a weapon.
		ItemInfo made = Contents.OnSmithyItemMake((rtDataSmithy)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Smithy, 6201));
		Assert.Equal((EQUIP_DETAIL_TYPE.EDT_WEAPON, 0d), (made.GetEquipDeatilType(), info.GetMedal()));
	}

	[Fact]
	public void SkillsAndRunes_LearnARuneForGems_ChangeIt_EquipAndUnequipASkill()
	{
		PlayerGameInfo info = Game.NewPlayer();
		PlayerUnitInfo hero = Campsite();
		Contents.UpdateAddGem(50);
		// Learning rune 11101 of skill 10200 spends all 50 gems.
		Contents.OnLearnSkillRune(10200, 11101);
		Assert.True(info.GetLearnSkillInfo(10200).IsLearnRune(11101));
		Assert.Equal(0, info.GetGem());
		// Slot 0 holds skill 10200, so selecting the rune also changes that slot's selected rune.
		Contents.OnChangeRune(hero, 10200, 11101);
		Assert.Equal((11101, 11101), (info.GetSlotSkillInfo(0).m_nSelectRuneIndex, info.GetLearnSkillInfo(10200).GetSelectRuneSkillIndex()));

		// A skill's first rune is free: learning it learns the skill, which then takes a slot.
		Contents.OnLearnSkillRune(10201, 11105);
		Contents.OnSkillEquip(hero, 10201, 1);
		// Slot 1 takes both the skill and its only rune.
		Assert.Equal((10201, 11105), (info.GetSlotSkillInfo(1).m_nSkillIndex, info.GetSlotSkillInfo(1).m_nSelectRuneIndex));
		Contents.OnSkillUnEquip(hero, 1);
		// Unequipping clears the slot's skill index back to 0.
		Assert.Equal(0, info.GetSlotSkillInfo(1).m_nSkillIndex);
	}

	[Fact]
	public void Guardians_AreSelectedOnlyWithTheirSoulStone()
	{
		PlayerGameInfo info = Game.NewPlayer();
		// Without a soul stone, the selection is ignored.
		info.SelectGuardian(2001);
		Assert.Empty(info.GetSelectGuardians());

		info.AddSoulStone(2001);
		info.AddSoulStone(2001, 2);
		// The two additions stack into one entry of 3, not two entries.
		Assert.Equal(3, Assert.Single(info.GetSoulStone()).GetItemCount());
		info.SelectGuardian(2001);
		// Selecting the same guardian twice still leaves a single selection.
		info.SelectGuardian(2001);
		Assert.Equal(201, Assert.Single(info.GetSelectGuardians()).GetGuardianIndex());

		// The campsite's guardian page lists every guardian (named after it); a pick shows it.
		Campsite();
		Device.Type("OpenGuardian");
		// Before any pick, the page lists both guardians at level 1.
		Assert.Contains("Artifacts | 201 | 202 | Lv.1", Device.Screen());
		Assert.Null(Device.Type("OnClick Fairy"));
		// The pick adds the chosen guardian's index and name to the screen.
		Assert.Contains("Artifacts | 201 | 202 | 202 | Fairy | Lv.1", Device.Screen());
	}

	[Fact]
	public void Achievements_CountFromPlay_AndTheStepsRewardMovesTheChainOn()
	{
		PlayerGameInfo info = Game.NewPlayer();
		Campsite();
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		QuestInfo stage = info.GetAchievemneInfo().Single(q => q.GetQuestType() == QuestType.QT_StageClear);
		// Stages cleared, as the survival mode counts them.
		for (int i = 0; i < 10; i++) Quests.SetQuestFullFill(1, 0, QuestType.QT_StageClear);
		Assert.True(stage.IsDone());

		// Taking the reward pays 20 gems. The same QuestInfo then moves on to 40302, reset to not
		// done and not rewarded.
		Contents.OnChallengeReward(stage);
		Assert.Equal(20, info.GetGem());
		Assert.Equal((40302, false, false), (stage.GetQuestIndex(), stage.IsDone(), stage.IsGetedReward()));
	}

	[Fact]
	public void Challenges_ThreeAreSet_CountFromPlay_AndANewSetComesOnceAllAreRewarded()
	{
		PlayerGameInfo info = Game.NewPlayer();
		string dir = Application.persistentDataPath;
		Campsite();
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		// A forced reload, as a cloud save's load does, builds the story quests and the challenges once.
		info.Init(true);
		Assert.Equal(NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Quest).Count, info.GetQuestInfo().Count);
		Assert.Same(info.GetQuestInfo()[0], info.GetCurQuestInfo());
		List<QuestInfo> challenges = info.GetChallengeInfo().ToList();
		Assert.Equal(3, challenges.Select(c => c.GetQuestIndex()).Distinct().Count());

		// Each challenge's events, as play counts them.
		foreach (QuestInfo challenge in challenges)
			for (int i = 0; i < challenge.GetQuestTargetConditonCount(); i++) Quests.SetQuestFullFill(1, 0, challenge.GetQuestType());
		Assert.All(challenges, c => Assert.True(c.IsDone()));
		// Each reward is taken on the challenge screen by its row's words: the second row's first.
		Device.Type("OpenChallenge");
		// Rewarding the second row first shows that rewards are matched by row text, not by
		// position.
		Assert.Null(Device.Type("OnClickReward " + challenges[1].GetQuestName()));
		Assert.Equal(new[] { false, true, false }, challenges.Select(c => c.IsGetedReward()));
		foreach (QuestInfo challenge in new[] { challenges[0], challenges[2] })
			Assert.Null(Device.Type("OnClickReward " + challenge.GetQuestName()));
		// All three rewarded challenges add 3 to the success count.
		Assert.Equal(3, info.GetCurChallengeSucess5Count());

		PlayerGameInfo next = Game.Start(dir);
		Assert.Equal(3, next.GetCurChallengeSucess5Count());
		// After a restart the count stays at 3, and three new challenges are waiting, neither done
		// nor rewarded.
		Assert.Equal(3, next.GetChallengeInfo().Count(c => !c.IsDone() && !c.IsGetedReward()));
	}

	[Fact]
	public void LevelUp_FromExperience_ItsAlarmShowsTheLevelsRewardAndCountsTheLevelAchievement()
	{
		PlayerGameInfo info = Game.NewPlayer();
		Campsite();
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		// Adding 100 of item 1000 through ContentsManager is enough to take the player from level
		// 1 to level 2.
		Contents.AddItem(Item(1000), 100);
		Assert.Equal(2, info.GetPlayerLevel());

		// The level up alarm popup opens only after some frames have passed.
		Game.Frames(60);
		Assert.True(PopUpManager.Instance.GetPopUpUI(UI_ID.UI_LEVELUP_REWARD_INFO).IsOpened());
		// The level achievement counts the new level, 2.
		Assert.Equal(2, info.GetAchievemneInfo().Single(q => q.GetQuestType() == QuestType.QT_UserLevel).GetQuestConditonCount());
	}

	[Fact]
	public void Rebirth_ResetsTheRunAndTheNextCampsiteGrantsTokens_AndRevivalIsPaidInGems()
	{
		PlayerGameInfo info = Game.NewPlayer();
		PlayerUnitInfo hero = Campsite();
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		double cost = GlobalFuntion.GetUnitUpGradeGoldCost(MainAbilityType.MAT_Attack, 1);
		Contents.UpdateAddGold(cost + 1000);
		Contents.OnUnitEnchantStart(hero, MainAbilityType.MAT_Attack, cost);
		// 40 days cleared in the survival mode.
		for (int i = 1; i < 40; i++) info.AddClearDayCount();

		info.RebirthStart();
		// Rebirth takes gold from 1000 to 0, returns the attack enchant from 2 to 1, and counts
		// one rebirth.
		Assert.Equal((0d, 1, 1), (info.GetGold(), info.GetUnitEnchantLevel(MainAbilityType.MAT_Attack), info.GetRebirthCount()));
		Assert.True(info.GetAchievemneInfo().Single(q => q.GetQuestType() == QuestType.QT_Rebirth).IsDone());
		// The rebirth leads to the campsite, whose start grants the tokens.
		Campsite();
		// The tokens are granted only when the campsite is entered again, and a reward popup tops
		// the stack.
		Assert.Equal(GlobalFuntion.GetRebirthRewardCount(40), info.GetToken());
		Assert.IsType<UIBaseReward>(PopUpManager.Instance.GetTopPopUpUI());

		// A revival, as the revival popup's gem button and the stage's play manager pay for it.
		double revival = NonStopDataManager.GetMethod().GetKeyValue("IngameRevivalCost").m_dValue;
		Contents.UpdateAddGem(revival);
		// The gem check passes with exactly the revival cost held, and subtracting that cost with
		// a negative add then brings gems back to 0.
		Assert.True(Contents.OnCheckGoods(GOODS_TYPE.GT_GEM, revival, true));
		Contents.UpdateAddGem(-revival);
		Assert.Equal(0, info.GetGem());
	}

	[Fact]
	public void TitleNames_AreGrantedOnce_AndGiveTheHeroTheirAbility()
	{
		PlayerGameInfo info = Game.NewPlayer();
		PlayerUnitInfo hero = Campsite();
		var title = (rtDataTitleName)Item(7001);
		Assert.True(Contents.OnGetTitleNameItem(hero, title));
		// A second grant still reports success but adds no second copy.
		Assert.True(Contents.OnGetTitleNameItem(hero, title));
		Assert.Equal(1, info.GetItemCount(7001));
		Assert.True(UnitySingleton<TitleNameManager>.Instance.GetTitleNameGetList().ContainsKey(7001));
		// The owned title gives the hero 0.05 more attack.
		Assert.Equal(0.05f, hero.GetTitleNameAbilityInfo().m_fAttackUp);
	}

	[Fact]
	public void Artifacts_BoughtForTokens_LevelledUp_AndTheOffersRefreshedForGems()
	{
		PlayerGameInfo info = Game.NewPlayer();
		PlayerUnitInfo hero = Campsite();
		// This is the live offer list, so the refresh below changes the same list object.
		List<CItemBaseInfo> offers = info.GetArtifactBuyItemList();
		// The first offer's buy button buys its next level, until one bought is offered again.
		while (info.m_listArtifact.All(a => a.GetItemLevel() < 2))
		{
			CItemBaseInfo offer = offers[0];
			var artifact = (rtDataArtifact)Item(offer.m_nDataIndex);
			Contents.UpdateAddToken(artifact.m_BuyPrice[offer.m_nLevel]);
			Assert.True(Contents.OnBuyArtifactItem(hero, artifact, offer.m_nLevel + 1));
		}
		Assert.True(PopUpManager.Instance.GetPopUpUI(UI_ID.UI_ARTIFACT_LEVEL_UP).IsOpened());
		Assert.Equal((0d, 3), (info.GetToken(), offers.Count));

		// The offered indices are snapshotted so that the refresh can be checked for a completely
		// new set.
		int[] before = offers.Select(o => o.m_nDataIndex).ToArray();
		Contents.UpdateAddGem(50);
		// The refresh spends all 50 gems and offers three artifacts, none of them from the
		// previous set.
		Contents.OnRefreshArtifactBuyItem(50);
		Assert.Equal(0, info.GetGem());
		Assert.Equal(3, offers.Count);
		Assert.Empty(offers.Select(o => o.m_nDataIndex).Intersect(before));
	}

	[Fact]
	public void UnconfirmedRewardBoxes_AreKeptOverARestart_AndOpenedOneByOneFromTheCampsite()
	{
		PlayerGameInfo info = Game.NewPlayer();
		string dir = Application.persistentDataPath;
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		var items = UnitySingleton<ItemManager>.Instance;
		// A stage's reward boxes, left unopened when it moved on.
		info.SetUnconfirmedRewardInfo(new List<CItemBaseInfo> { items.CreateItem(Item(1001), 500), items.CreateItem(Item(1002), 5) });

		PlayerGameInfo next = Game.Start(dir);
		Campsite();
		var campsite = Object.FindObjectOfType<UICampsiteMode>();
		// The reward box popup; each chest it opens hands its first reward on.
		campsite.OpenUnconfirmedReward();
		Assert.IsType<UIRewardBox>(PopUpManager.Instance.GetTopPopUpUI());
		// Each open consumes the reward at index 0, so index 0 then refers to the next one. The
		// first open yields the 5 gems and the second yields the 500 gold.
		campsite.OnRewardBoxOpen(next.GetUnconfirmedRewardInfo()[0]);
		Assert.Equal((0d, 5d), (next.GetGold(), next.GetGem()));
		campsite.OnRewardBoxOpen(next.GetUnconfirmedRewardInfo()[0]);
		Assert.Equal((500d, 5d), (next.GetGold(), next.GetGem()));
		Assert.False(next.IsHaveUnconfirmedReward());
	}

	[Fact]
	public void ShortOfGoldGemsTokensOrMedals_NothingIsSpentOrGiven_AndTheShopIsOffered()
	{
		PlayerGameInfo info = Game.NewPlayer();
		PlayerUnitInfo hero = Campsite();
		Contents.UpdateAddGold(100000);
		// Two copies of the weapon are held, but no gems, tokens or medals.
		var weapon = (EquipItemInfo)Contents.AddItem(Item(4206), 2);
		// The weapon's detail window, as the inventory opens it.
		UIInventory inventory = Object.FindObjectOfType<UICampsiteMode>().m_UIInventory;
		var detail = (UIInventoryDetailInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_INVENTORY_DETAIL_INFO, false);
		detail.SetInfo(weapon);

		// Equipment enchant and option change cost gems, not gold.
		inventory.OnClickItemEnchant(detail);
		inventory.OnClickItemOptionChange(detail);
		// With no gems, the enchant and option change buttons open the shop message box and leave
		// the weapon at level 1.
		Assert.Equal("$strKey_UI_Shop_Name".ToLocalize(), ((UIMessageBox)PopUpManager.Instance.GetTopPopUpUI()).m_labelTitleName.text);
		Assert.Equal(1, weapon.GetItemLevel());
		Assert.False(Contents.OnUnitEnchantStart(hero, MainAbilityType.MAT_Attack, info.GetGold() + 1));
		Assert.False(Contents.OnFixedUnitEnchantStart(hero, MainAbilityType.MAT_HP, 1));
		// Every remaining purchase is tried while short of its currency, and each returns false or
		// null.
		Assert.Null(Contents.OnStartEquipCompose(Enumerable.Repeat<ItemInfo>(weapon, 3).ToList()));
		Assert.Null(Contents.OnSmithyItemMake((rtDataSmithy)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Smithy, 6201)));
		List<CItemBaseInfo> offers = info.GetArtifactBuyItemList();
		CItemBaseInfo offer = offers[0];
		Assert.False(Contents.OnBuyArtifactItem(hero, (rtDataArtifact)Item(offer.m_nDataIndex), 1));
		Contents.OnRefreshArtifactBuyItem(50);
		// With no gems, the refresh leaves the very same offer object in first place.
		Assert.Same(offer, offers[0]);

		// Nothing was spent or given: 100000 gold, both enchant levels unchanged, and two weapon
		// copies.
		Assert.Equal((100000d, 1, 0, 2d), (info.GetGold(), info.GetUnitEnchantLevel(MainAbilityType.MAT_Attack), info.GetFixedUnitEnchantLevel(MainAbilityType.MAT_HP), weapon.GetItemCount()));
		Assert.Empty(info.m_listArtifact);
	}

	[Fact]
	public void MaxLevel_TakesNoMoreExperience()
	{
		PlayerGameInfo info = Game.NewPlayer();
		// Experience is added through PlayerGameInfo directly, without the campsite or
		// ContentsManager.
		info.AddItem(Item(1000), 100000);
		// Levels are taken one at a time until CheckExpLevelUp reports that no further level is
		// possible.
		while (info.CheckExpLevelUp()) { }
		// The maximum level equals the number of rows in the AccountInfo table.
		Assert.Equal(NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.AccountInfo).Count, info.GetPlayerLevel());
		Assert.True(info.IsLevelMax());
		// At the maximum, AddExp refuses even 1 experience, the item count stays at 100000, and
		// the exp rate reads 0.
		Assert.False(info.AddExp(1f));
		Assert.Equal(100000, info.GetItemCount(1000));
		Assert.Equal(0f, info.GetCurExpRate());
	}

	[Fact]
	public void Rewards_TappedTwice_AreGivenOnce()
	{
		PlayerGameInfo info = Game.NewPlayer();
		Campsite();
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		info.RebirthStart();
		QuestInfo rebirth = info.GetAchievemneInfo().Single(q => q.GetQuestType() == QuestType.QT_Rebirth);
		QuestInfo challenge = info.GetChallengeInfo()[0];
		for (int i = 0; i < challenge.GetQuestTargetConditonCount(); i++) Quests.SetQuestFullFill(1, 0, challenge.GetQuestType());

		// The reward button of each quest's row in its list, the achievements' and the challenges'.
		FieldInfo rowQuest = typeof(UIQuestListItem).GetField("m_QuestInfo", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach ((QuestInfo quest, string open) in new[] { (rebirth, "OpenAchievement"), (challenge, "OpenChallenge") })
		{
			int reward = quest.GetQuestRewardItem().Index;
			double before = info.GetItemCount(reward);
			Device.Type(open);
			// The comparison matches the row holding this exact QuestInfo object.
			var row = Object.FindObjectsOfType<UIQuestListItem>().Single(item => rowQuest.GetValue(item) == quest);
			row.OnClickReward();
			// The second tap on the same row must not pay out again.
			row.OnClickReward();
			Assert.Equal(before + quest.GetQuestRewardCount(), info.GetItemCount(reward));
		}
		// Only the one challenge was rewarded, so the success count is 1.
		Assert.Equal(1, info.GetCurChallengeSucess5Count());
	}

	[Fact]
	public void SaveFile_Unreadable_StopsTheStartAndIsKept_Missing_StartsANewGame()
	{
		PlayerGameInfo info = Game.NewPlayer();
		string dir = Application.persistentDataPath, file = dir + GlobalFuntion.strGameDataName;
		info.AddGold(500);
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		// The save file is overwritten with text that is not a save.
		File.WriteAllText(file, "not a save");
		// The start fails, but the file keeps its text exactly as it was.
		Assert.ThrowsAny<Exception>(() => Game.Start(dir));
		Assert.Equal("not a save", File.ReadAllText(file));

		File.Delete(file);
		// With no file present, the start is a new game: no gold, training not done, and level 1.
		PlayerGameInfo next = Game.Start(dir);
		Assert.Equal((0d, false, 1), (next.GetGold(), next.GetTutorialCompleted(FirstTutorialPhase.FTP_Training), next.GetPlayerLevel()));
	}
}
