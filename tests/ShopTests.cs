using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static nonstopCommon.CommDefine;
using Object = UnityEngine.Object;

// The shop, the mini games, attendance, the rest bonus and the time machine, reached
// from the campsite on the program's placeholders for the engine's prefabs.
public class ShopTests : IDisposable
{
	// The store connection is static: each test's purchaser is to be its listener, as in a new process.
	public ShopTests() => typeof(CommonInAppPurchaser).GetField("storeController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

	public void Dispose()
	{
		UnityPurchasing.TestBuyableProductIds.Clear();
		Engine.Reset();
	}

	static ContentsManager Contents => UnitySingleton<ContentsManager>.Instance;

	static rtDataShop Shop(int index) => (rtDataShop)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Shop, index);

	static IEnumerable<T> Rows<T>(rtDataEnum.TABLE table) => NonStopDataManager.GetMethod().GetTable(table).Values.Cast<T>();

	static CampsiteManager Campsite()
	{
		Game.Load("12_Campsite");
		return Object.FindObjectOfType<CampsiteManager>();
	}

	static T Popup<T>(UI_ID id) where T : UIPopUp => (T)PopUpManager.Instance.GetPopUpUI(id);

	static Dictionary<int, double> Owned(PlayerGameInfo info) => info.m_listItems.ToDictionary(i => i.GetItemIndex(), i => i.GetItemCount());

	// The items whose count changed since the snapshot, with the change.
	static (int, double)[] Gained(PlayerGameInfo info, Dictionary<int, double> before) =>
		Owned(info).Select(p => (p.Key, p.Value - before.GetValueOrDefault(p.Key))).Where(p => p.Item2 != 0).ToArray();

	[Fact]
	public void InAppPurchase_TheStoreAnswersUnpaid_TheFailPathRunsAndNothingIsGranted()
	{
		var info = Game.NewPlayer();
		Campsite();
		var gems = Shop(9400);
		var store = UnitySingleton<InAppPurchaserManager>.Instance;

		// The shop lists the store's gem packs at the store's price; one is bought from its detail.
		Device.Type("OpenShop");
		Assert.Contains("Gems | x100 | 0.99 | $ | 0.99 | Lv. 1 | 9400 | x550 | 0.99 | $ | 0.99 | Lv. 1 | 9401", Device.Screen());
		Assert.Null(Device.Type("OnClickBuyItem 9400"));
		Assert.Null(Device.Type("OnClickBuyItem Purchase"));
		var block = Popup<UIScreenBlock>(UI_ID.UI_SCREEN_BLOCK);
		Assert.True(block.IsOpened() && store.IsInAppPurchaserProcess());
		Engine.Frame();

		Assert.False(block.IsOpened());
		Assert.False(store.IsUseInAppPurchaser());
		Assert.False(store.IsInAppPurchaserProcess());
		Assert.Equal(0, info.GetGem());
		Assert.Equal(0, UnitySingleton<ShopManager>.Instance.GetShopBuyItemTotalCount(gems.Index));
	}

	[Fact]
	public void AdRewardItem_NoAdIsReady_NothingIsGranted()
	{
		var info = Game.NewPlayer();
		Campsite();
		var reward = UnitySingleton<ShopManager>.Instance.GetADSRewardItem();

		Contents.OnShopItemBuy(Shop(9100), 0);

		Assert.False(UnitySingleton<AdsManager>.Instance.IsShowADS());
		Assert.Equal((0d, 0d), (info.GetGold(), info.GetGem()));
		Assert.Same(reward, UnitySingleton<ShopManager>.Instance.GetADSRewardItem());
	}

	[Fact]
	public void ItemWindow_FastBuysAPotionAndAHolyBulletForGems_AndExchangesGemsForGold()
	{
		var info = Game.NewPlayer();
		info.SetSurvivalStageMode(1, true);
		Game.Load("02_Loading_InGame");
		Game.Frames(90);
		Contents.UpdateAddGem(40);
		var (potions, bullets) = (info.GetPotionItem().GetItemCount(), info.GetHolyBulletItem().GetItemCount());

		// The item window's buy buttons, lit on the next frame, tapped by their words.
		Game.Frames(1);
		Assert.Null(Device.Type("OnClickBuy Potion"));
		Assert.Null(Device.Type("OnClickBuy Holy Bullet"));
		Assert.Equal((potions + 1, bullets + 1, 20d), (info.GetPotionItem().GetItemCount(), info.GetHolyBulletItem().GetItemCount(), info.GetGem()));

		// The battle's item window's exchange button: the base value plus the gold held and earned,
		// in whole hundreds.
		Assert.Null(Device.Type("OnClickBuy Gold Exchange"));
		Assert.Equal((1000d, 0d, 1), (info.GetGold(), info.GetGem(), info.GetGoldExchangeCount()));
	}

	[Fact]
	public void RandomBoxForGems_GrantsAnEquipOfTheLevelsGroup_AndTheGachaShowsIt()
	{
		var info = Game.NewPlayer();
		Campsite();
		Contents.UpdateAddGem(30);
		// Level 1 draws from the first account row's shop group.
		var group = Rows<rtDataReward>(rtDataEnum.TABLE.RandomBoxItemList).Where(r => r.m_GroupIndex == 1).Select(r => r.linkItem.GetDataIndex()).ToArray();
		Func<double> owned = () => group.Sum(i => info.GetItem(i)?.GetItemCount() ?? 0);
		var before = owned();

		Contents.OnShopItemBuy(Shop(9300), 0);

		Assert.IsType<UIGacha>(PopUpManager.Instance.GetTopPopUpUI());
		Assert.Equal((0d, before + 1), (info.GetGem(), owned()));
		Assert.Equal(1, UnitySingleton<ShopManager>.Instance.GetShopBuyItemTotalCount(9300));
	}

	[Fact]
	public void Purchases_ThatCantBePaidOrPassed_GrantNothing()
	{
		var info = Game.NewPlayer();
		Campsite();
		var before = Owned(info);

		// Short of gems: the fast buy is silent, the others offer the shop; above the player's level,
		// a message says so.
		Contents.OnShopItemFastBuy(UnitySingleton<ShopManager>.Instance.GetShopDataForFastBuy(GAMEITEM_TYPE.GAT_POTION));
		foreach (Action buy in new Action[] { () => Contents.OnGoldExchnage(1000), () => Contents.OnShopItemBuy(Shop(9300), 0), () => Contents.OnShopItemBuy(Shop(9301), 0) })
		{
			buy();
			PopUpManager.Instance.GetTopPopUpUI().Close();
		}
		// A store that takes the payment (the test switch): its receipt still fails validation.
		UnityPurchasing.TestBuyableProductIds.Add(Shop(9400).m_ShopMarketProductID);
		Contents.OnShopItemBuy(Shop(9400), 0);
		Engine.Frame();
		Assert.False(UnitySingleton<InAppPurchaserManager>.Instance.IsInAppPurchaserProcess());

		Assert.Empty(Gained(info, before));
		Assert.Equal((0, 0), (info.GetGoldExchangeCount(), UnitySingleton<ShopManager>.Instance.GetShopBuyItemTotalCount(9400)));
	}

	static rtDataMiniGame MiniGame(int index) => (rtDataMiniGame)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.MiniGame, index);

	// The campsite's mini game popup with its four games.
	static UIMiniGame MiniGames(double medals)
	{
		Campsite();
		Contents.UpdateAddMedal(medals);
		Object.FindObjectOfType<UICampsiteMode>().OpenMiniGame();
		return Popup<UIMiniGame>(UI_ID.UI_MINIGAME);
	}

	// A game of the hub's list, opened as the player taps it: by its name.
	static T Play<T>(UIMiniGame hub, string name) where T : UIMiniGameBase
	{
		Assert.Null(Device.Type("OnClickPlay " + name));
		Game.Frames(10);
		return (T)hub.m_CurMiniGame;
	}

	// Runs the round to its end, pressing OK on each reward popup.
	static void Finish(UIMiniGameBase game)
	{
		for (int i = 0; i < 3000 && game.IsGamePlaying(); i++)
		{
			Engine.Frame();
			var reward = Popup<UIMiniGameReward>(UI_ID.UI_MINIGAME_REWARD);
			if (reward != null && reward.IsOpened())
				reward.Close();
		}
		Assert.False(game.IsGamePlaying());
	}

	[Fact]
	public void Roulette_BetTwice_PaysTwiceTheCost_AndWinsARowTwice()
	{
		var info = Game.NewPlayer();
		var roulette = Play<UIMiniGameRoulette>(MiniGames(100), "Roulette");

		roulette.OnClickBattingUp();
		roulette.OnClickStart();
		Assert.Equal(80, info.GetMedal());
		var paid = Owned(info);
		Finish(roulette);

		var rows = Rows<rtDataRoulette>(rtDataEnum.TABLE.Roulette).Select(r => (r.linkRouletteItem.GetDataIndex(), r.m_nItemCount * 2d));
		Assert.Contains(Assert.Single(Gained(info, paid)), rows);
	}

	[Fact]
	public void Slot_OneLine_PaysTheCost_AndAWinIsARowsReward()
	{
		var info = Game.NewPlayer();
		var slot = Play<UIMiniGameSlot>(MiniGames(100), "Slots");

		slot.OnClickStart();
		Assert.Equal(95, info.GetMedal());
		var paid = Owned(info);
		Finish(slot);

		// The reels stop at random: a line of three (or a leading pair) wins its row.
		var rows = Rows<rtDataSlotGame>(rtDataEnum.TABLE.SlotGame).Select(r => (r.linkSlotGameRewardItem.GetDataIndex(), (double)r.m_nRewardItemCount));
		Assert.All(Gained(info, paid), won => Assert.Contains(won, rows));
	}

	[Fact]
	public void CardGame_BetTwice_PaysTwiceTheCost_AndWinsTheOpenedCardsGoldTwice()
	{
		var info = Game.NewPlayer();
		var card = Play<UIMiniGameCard>(MiniGames(100), "Card Game");
		Game.Frames(150);

		card.OnClickBattingUp();
		card.OnClickStart();
		Assert.Equal(60, info.GetMedal());
		// The player taps a face-down card whenever the board takes taps: a pick card, then the picks.
		var opened = new List<UIMiniGameCardItem>();
		var cards = Enumerable.Range(0, card.m_CardList.GetItemCount()).Select(k => (UIMiniGameCardItem)card.m_CardList.GetItem(k)).ToArray();
		for (int i = 0; i < 3000 && card.IsGamePlaying(); i++)
		{
			Engine.Frame();
			// A card that isn't ready ignores the tap.
			var tapped = card.m_objBlock.activeSelf ? null : cards.Where(c => !c.IsOpen()).FirstOrDefault(c => { c.OpenCard(); return c.IsOpen(); });
			if (tapped != null)
				opened.Add(tapped);
		}
		// The player waits for the last card's gold to fly to its counter, then takes the reward.
		Game.Frames(60);
		Assert.True(Popup<UIMiniGameReward>(UI_ID.UI_MINIGAME_REWARD).IsOpened());
		Popup<UIMiniGameReward>(UI_ID.UI_MINIGAME_REWARD).Close();

		double gold = RewardManager.GetMonsterRewardGold(info.GetSurvivalModeLiveDay(), 1);
		var won = opened.Select(c => c.GetCardData()).Where(c => c.m_ItemType == CardGameItemType.CGIT_Item);
		Assert.Equal(won.Sum(c => Math.Truncate(c.m_dValue * gold)) * 2, info.GetGold());
	}

	[Fact]
	public void Darts_Start_SetsTenTargetsOnASpinningBoard()
	{
		Game.NewPlayer();
		var dart = Play<UIMiniGameDart>(MiniGames(100), "Darts");

		dart.OnClickStart();
		Game.Frames(30);

		Assert.Equal(10, dart.m_transDartBoardGrid.GetComponentsInChildren<Transform>().Count(t => t.parent == dart.m_transDartBoardGrid));
		var turned = dart.m_transDartBoard.localRotation;
		Assert.NotEqual(Quaternion.identity, turned);
		dart.OnClickStop();
		Game.Frames(5);
		Assert.Equal(turned, dart.m_transDartBoard.localRotation);
	}

	[Fact]
	public void MiniGames_WithTooFewMedals_DontStartOrRaiseTheBet()
	{
		var info = Game.NewPlayer();
		var hub = MiniGames(5);
		var roulette = Play<UIMiniGameRoulette>(hub, "Roulette");
		roulette.OnClickBattingUp();
		Assert.Equal("x1", roulette.m_labelBetting.text);
		// The max bet with medals short of one game stays at one game.
		roulette.OnClickBattingMax();
		Assert.Equal("x1", roulette.m_labelBetting.text);

		// A message says that the medals are short.
		roulette.OnClickStart();
		Assert.IsAssignableFrom<UIMessage>(PopUpManager.Instance.GetTopPopUpUI());
		Device.Type("OnClickMiniGameClose");
		var card = Play<UIMiniGameCard>(hub, "Card Game");
		Game.Frames(150);
		card.OnClickStart();
		Device.Type("OnClickMiniGameClose");
		Play<UIMiniGameDart>(hub, "Darts").OnClickStart();

		Assert.Equal(5, info.GetMedal());
		Assert.False(roulette.IsGamePlaying() || card.IsGamePlaying());
	}

	[Fact]
	public void BuffRoulette_AfterItsAd_SpinsToARowsBuff_ForTheHero()
	{
		var info = Game.NewPlayer();
		info.SetSurvivalStageMode(1, true);
		Game.Load("02_Loading_InGame");
		Game.Frames(90);
		// The stage's roulette button asks to play an ad (one is ready: the test switch); once it has
		// played, the roulette opens for the hero.
		UnityEngine.Advertisements.Advertisement.TestAdReady = true;
		try
		{
			AdsManager.Instance.ForceCheckAds();
			Object.FindObjectOfType<UIAdventureMode>().OpenBuffRouletteADSReward();
			((UIMessageBox)PopUpManager.Instance.GetTopPopUpUI()).OnOk();
			Game.Frames(2);
		}
		finally
		{
			UnityEngine.Advertisements.Advertisement.TestAdReady = false;
		}
		var roulette = Popup<UIBuffRoulette>(UI_ID.UI_BUFF_ROULETTE);
		Assert.True(roulette.IsOpened());

		roulette.m_BuffRouletteMiniGame.OnClickStart();
		for (int i = 0; i < 1000 && Popup<UIBaseReward>(UI_ID.UI_BASE_REWARD) == null; i++)
			Engine.Frame();
		var reward = Popup<UIBaseReward>(UI_ID.UI_BASE_REWARD);
		var buffs = Rows<rtDataBuffRoulette>(rtDataEnum.TABLE.BuffRoulette).Select(r => r.linkRouletteBuffItem.GetData()).ToArray();
		var won = buffs.Single(b => NonStopDataManager.ToLocalize(b.m_strName) == reward.m_UIItem.m_labelItemName.text);
		reward.Close();

		// OK closes the roulette and buffs the hero; the next roulette waits.
		Assert.False(roulette.IsOpened());
		var buff = (rtDataBuff)won.linkBuff.GetLinkData(0);
		Assert.NotNull(Object.FindObjectOfType<Player>().GetBuffManager().GetUseBuff(buff.m_buffType));
		Assert.True(info.GetADSNexBuffRouletteADSTime() > DateTime.Now);
	}

	// The campsite's daily attendance check, as its start runs it (or the next start). What it
	// opens is closed.
	static UIAttendance CheckAttendance(CampsiteManager camp)
	{
		camp?.StartCoroutine("CheckAttendance");
		Game.Frames(90);
		var attendance = Popup<UIAttendance>(UI_ID.UI_ATTENDANCE);
		attendance?.Close();
		return attendance;
	}

	static CampsiteManager AttendanceCampsite(PlayerGameInfo info)
	{
		info.SetTutorialComplete(FirstTutorialPhase.FTP_CampsiteIntroduction);
		return Campsite();
	}

	[Fact]
	public void Attendance_TheCampsitesDailyCheckGivesTheFirstDaysReward()
	{
		var info = Game.NewPlayer();
		AttendanceCampsite(info);

		Assert.NotNull(CheckAttendance(null));

		Assert.Equal(1000, info.GetGold());
		Assert.Equal(1, info.GetAttendanceInfo().m_nRewardLastDay);
		Assert.Equal(DateTime.UtcNow.Date, info.GetAttendanceInfo().m_NextRewardDate);
	}

	[Fact]
	public void Attendance_BeforeTheDailyReset_GivesNothing_AndAfterASkippedDay_StartsAgainAtDayOne()
	{
		var info = Game.NewPlayer();
		var camp = AttendanceCampsite(info);
		var attendance = info.GetAttendanceInfo();
		CheckAttendance(null);
		var before = Owned(info);

		CheckAttendance(camp);
		Assert.Empty(Gained(info, before));

		attendance.m_NextRewardDate = attendance.m_NextRewardDate.AddDays(-1);
		CheckAttendance(camp);
		Assert.Equal(new[] { (3000, 3d) }, Gained(info, before));
		Assert.Equal(2, attendance.m_nRewardLastDay);

		attendance.m_NextRewardDate = attendance.m_NextRewardDate.AddDays(-2);
		before = Owned(info);
		CheckAttendance(camp);
		Assert.Equal(new[] { (1001, 1000d) }, Gained(info, before));
		Assert.Equal(1, attendance.m_nRewardLastDay);
	}

	[Fact]
	public void RestBonus_LeavingSetsTheNotification_AndComingBackTwoHoursLaterPaysGold()
	{
		var info = Game.NewPlayer();
		info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		info.SetTutorialComplete(FirstTutorialPhase.FTP_CampsiteIntroduction);
		var camp = Campsite();

		Engine.Pause(true);
		var notification = UnitySingleton<NonStopGameSystem>.Instance.GetLocalNotification();
		var ids = (List<int>)typeof(AOSLocalNotification).GetField("m_listLocalNotificationID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(notification);
		Assert.Equal(new[] { 1000 + (int)LanguageCode.GetToTable() }, ids);

		// Two hours away; the campsite's start checks the bonus.
		info.GetGameData().m_RestBonusRewardInfo.m_LastPlayDateTime -= TimeSpan.FromHours(2);
		camp.gameObject.SendMessage("CheckRestReward");
		Popup<UIRestBonusReward>(UI_ID.UI_REST_BONUS_REWARD).Close();

		Assert.True(info.GetGold() > 0);
		Assert.False(info.GetRestBonusReward());
	}

	[Fact]
	public void TimeMachine_AfterARebirth_JumpsForwardTwoStepsForTheirGems()
	{
		var info = Game.NewPlayer();
		Campsite();
		// Day 25 reached, then a rebirth starts the days over.
		info.SetSurvivalModeLiveDay(25);
		info.SetSurvivalModeLiveDay(1);
		Contents.UpdateAddGem(50);

		Object.FindObjectOfType<UICampsiteMode>().OpenTimeMachine();
		var days = Popup<UITimeMachine>(UI_ID.UI_TIME_MACHINE).m_ListTimeMachine.m_ScrollViewItems.GetComponentsInChildren<UITimeMachineItem>();
		days.Single(d => d.GetJumpDay() == 21).OnClickTimeMachine();
		Popup<UITimeMachineInfoBox>(UI_ID.UI_TIME_MACHINEINFOBOX).OnGoBackToTheFuture();
		Assert.IsType<UITimeMachineStartEffect>(PopUpManager.Instance.GetTopPopUpUI());

		Assert.Equal((21, 10d), (info.GetSurvivalModeLiveDay(), info.GetGem()));
		Assert.False(Popup<UITimeMachine>(UI_ID.UI_TIME_MACHINE).IsOpened());
	}
}
