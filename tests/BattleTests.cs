using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using nonstopCommon.Data;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Loader = UnityEngine.SceneManagement.SceneManager;

// The battle modes, started from the loading scene as the game starts them and run
// by the frame loop, and the rules the battles rest on.
public class BattleTests
{
	// A new player enters the battle as the game does: the stage is chosen, then the loading scene.
	static AdventureMode Enter(Action<PlayerGameInfo> chooseStage)
	{
		PlayerGameInfo info = Game.NewPlayer();
		chooseStage(info);
		UnityEngine.SceneManagement.SceneManager.LoadScene("02_Loading_InGame");
		Game.Frames(90);
		return Object.FindObjectOfType<Player>().GetAdventureMode();
	}

	// The battle fights by itself (the units' AI, and the hits their animations' events land): it runs
	// until the unit is dead.
	static void Kill(Unit target)
	{
		for (int i = 0; i < 30 * 300 && !target.IsDead(); i++)
			Engine.Frame();
		Assert.True(target.IsDead());
	}

	// Runs the battle until one of the monsters now fighting is dead.
	static void KillOne(AdventureMode mode)
	{
		Unit[] fighting = { };
		for (int i = 0; i < 30 * 300 && !fighting.Any(unit => unit.IsDead()); i++, Engine.Frame())
			if (fighting.Length == 0)
				fighting = mode.GetUnitManager().GetMonsters().Where(unit => unit.m_bActive && unit.IsReady() && !unit.IsDead()).ToArray();
		Assert.Contains(fighting, unit => unit.IsDead());
	}

	[Fact]
	public void SurvivalDay_FromTheCampsiteStart_FightsItsMonstersThenItsBoss_ThenWarpsToTheNextDay()
	{
		// A hero whose attack and HP are enchanted enough to beat the day's boss.
		AdventureMode mode = Enter(info =>
		{
			for (int i = 0; i < 30; i++)
			{
				info.AddUnitEnchant(nonstopCommon.CommDefine.MainAbilityType.MAT_Attack);
				info.AddUnitEnchant(nonstopCommon.CommDefine.MainAbilityType.MAT_HP);
			}
			info.SetSurvivalStageMode(info.GetSurvivalModeLiveDay(), true);
		});
		PlayerGameInfo player = UnitySingleton<PlayerGameInfo>.Instance;
		Assert.IsType<SurvivalMode>(mode);
		Assert.Equal(2001, player.GetCurStageIndex());
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		int nStageRewards = player.GetCurStageData().m_StageRewardMaxCount;

		// The screen's mode line shows the day's points rising; the boss button shows once they are
		// reached, and a tap on it calls up the boss and its troops.
		float fExp = player.GetCurExpRate();
		int nClear = player.GetCurSurvivalModeData().m_ClearPoint;
		Assert.Contains(" | 0/" + nClear + " | ", Device.Screen());
		Assert.DoesNotContain("m_objBossBtn", Device.Screen());
		// Four levels' worth of experience, not yet taken: the kill that brings them adds its own
		// experience once, as the next kill does.
		double exp = player.GetItemCount(1000) + 1000;
		player.AddItem((rtDataItem)NonStopDataManager.GetMethod().GetData(nonstopCommon.Data.Engine.rtDataEnum.GROUP.Item, 1000), 1000);
		KillOne(mode);
		double dKill = player.GetItemCount(1000) - exp;
		KillOne(mode);
		Assert.Equal((5, dKill), (player.GetPlayerLevel(), player.GetItemCount(1000) - exp - dKill));
		for (int i = 2; i < nClear; i++)
			KillOne(mode);
		Assert.True(player.GetPlayerLevel() > 1 || player.GetCurExpRate() > fExp);
		Assert.Empty(mode.GetUnitManager().GetBoss());
		Game.Frames(1);
		Assert.Contains(" | " + nClear + "/" + nClear + " | ", Device.Screen());
		Assert.Contains(" | m_objBossBtn", Device.Screen());
		Assert.Null(Device.Type("StartBossBattle BossBtn"));
		Unit boss = Assert.Single(mode.GetUnitManager().GetBoss());
		Assert.Equal(GameModePhase.GMP_BossSpawn, mode.GetGameModePhase());
		Game.Frames(150);
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		Kill(boss);
		Assert.Equal(GameModePhase.GMP_BossClear, mode.GetGameModePhase());
		Assert.All(mode.GetUnitManager().GetMonsters(), m => Assert.False(m.m_bActive && !m.IsDead()));

		// The boss's and the day's reward boxes save their rewards unopened; then the warp leads to
		// the next day on the same scene, and the day's stage (or, by chance, its bonus stage).
		Game.Frames(30 * 27);
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		Assert.Equal((2, 2), (player.GetSurvivalModeLiveDay(), player.GetClearDayCount()));
		Assert.Contains(player.GetCurStageIndex(), new[] { 2002, 2099 });
		Assert.True(player.GetUnconfirmedRewardInfo().Count > nStageRewards);
		Assert.Same(mode, Object.FindObjectOfType<Player>().GetAdventureMode());
	}

	// A death in a boss fight offers the revival; its gem button asks for the shop without the gems,
	// and with them pays and stands the player up again in the same fight.
	[Fact]
	public void Revival_AfterADeathInTheBossFight_IsPaidInGemsAndThePlayerStandsAgain()
	{
		AdventureMode mode = Enter(info => info.SetSurvivalStageMode(1, true));
		PlayerGameInfo info = UnitySingleton<PlayerGameInfo>.Instance;
		for (int i = 0; i < info.GetCurSurvivalModeData().m_ClearPoint; i++)
			KillOne(mode);
		mode.StartBossBattle();
		Game.Frames(150);
		Player player = Object.FindObjectOfType<Player>();
		Kill(player);
		Assert.True(player.IsDead());
		Game.Frames(30 * 5);
		var revival = Assert.IsType<UIRevival>(PopUpManager.Instance.GetTopPopUpUI());

		revival.OnClickUse();
		Assert.IsType<UIMessageBox>(PopUpManager.Instance.GetTopPopUpUI());
		Assert.True(player.IsDead());
		((UIMessageBox)PopUpManager.Instance.GetTopPopUpUI()).OnCancle();

		double cost = NonStopDataManager.GetMethod().GetKeyValue("IngameRevivalCost").m_dValue;
		UnitySingleton<ContentsManager>.Instance.UpdateAddGem(cost + 5);
		revival.OnClickUse();
		Assert.Equal(5, info.GetGem());
		Assert.Equal((false, player.GetUnitInfo().GetMaxHp()), (player.IsDead(), player.GetUnitInfo().GetCurHp()));
		Assert.Equal(STATES_TYPE.UST_REVIVAL, player.GetStateManager().GetCurStateType());
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		Assert.True(mode.GetUnitManager().GetBossFirst().m_bActive);
	}

	// The battle's rebirth window (open after enough days cleared) asks to confirm; the rebirth then
	// warps to the campsite with the days cleared kept for its reward.
	[Fact]
	public void Rebirth_FromTheBattlesRebirthWindow_WarpsToTheCampsiteWithItsReward()
	{
		Enter(info =>
		{
			for (int i = 1; i < 41; i++) info.AddClearDayCount();
			info.SetSurvivalModeLiveDay(41);
			info.SetSurvivalStageMode(41, true);
		});
		PlayerGameInfo info = UnitySingleton<PlayerGameInfo>.Instance;
		UnitySingleton<ContentsManager>.Instance.UpdateAddGold(500);
		var ui = UIManager.Instance.m_listUIMode.OfType<UIAdventureMode>().Single();
		((UIRebirthWindow)ui.m_UIInfoWindow[3]).OnClickRebirthEvent();
		((UIMessageBox)PopUpManager.Instance.GetTopPopUpUI()).OnOk();

		// The run restarts at the campsite, whose start pays the tokens for the days cleared.
		Game.Frames(30 * 10);
		Assert.NotNull(Object.FindObjectOfType<CampsiteManager>());
		Assert.Equal((1001, 1, 1, 0d), (info.GetCurStageIndex(), info.GetSurvivalModeLiveDay(), info.GetRebirthCount(), info.GetGold()));
		Assert.Equal((false, 41), (info.m_bRebirthComplete, info.m_nRebirthLevel));
		Assert.True(info.GetToken() >= GlobalFuntion.GetRebirthRewardCount(41));
		Assert.IsType<UIBaseReward>(PopUpManager.Instance.GetTopPopUpUI());
	}

	// The training fights by itself; each of its leads waits for the tap it asks for. Its end saves
	// the progress and goes on to the campsite.
	[Fact]
	public void TrainingStage_FollowsItsLeadsToItsBoss_AndItsEndSavesTheProgress()
	{
		AdventureMode mode = Enter(info => info.SetCurStageIndex(1000));
		PlayerGameInfo player = UnitySingleton<PlayerGameInfo>.Instance;
		Assert.IsType<TrainingMode>(mode);
		var phase = typeof(TrainingMode).GetField("m_eTrainingPhase", BindingFlags.Instance | BindingFlags.NonPublic);
		var taps = new Dictionary<TutorialPhase, string>
		{
			{ TutorialPhase.TP_Ready, "OnClickTutorialDescription" }, { TutorialPhase.TP_SkillAttack, "OnClickSkill" },
			{ TutorialPhase.TP_UseHolyBullet, "OnClickHolyBullet" }, { TutorialPhase.TP_Boss, "OnClickBossBattle" }, { TutorialPhase.TP_Done, "OnClickCampsite" },
		};
		bool bBoss = false;
		for (int i = 0; i < 30 * 300 && Loader.GetActiveScene().name != "12_Campsite"; i++, Engine.Frame())
		{
			bBoss |= mode.GetUnitManager().GetBoss().Count > 0;
			if (Object.FindObjectOfType<UITrainingMode>() is UITrainingMode ui && ui.GetActive() && taps.TryGetValue((TutorialPhase)phase.GetValue(mode), out string tap))
				Device.Type(tap);
		}
		Assert.True(bBoss);
		Assert.Equal("12_Campsite", Loader.GetActiveScene().name);
		Assert.True(player.GetTutorialCompleted(FirstTutorialPhase.FTP_Training));
		Assert.True(System.IO.File.Exists(Application.persistentDataPath + GlobalFuntion.strGameDataName));
	}

	[Fact]
	public void BossDungeon_StartsWithItsBossAndTroops()
	{
		AdventureMode mode = Enter(info => info.SetCurStageIndex(3001));
		Assert.IsType<BossDungeonMode>(mode);
		Unit boss = Assert.Single(mode.GetUnitManager().GetBoss());
		Assert.Equal(152, boss.GetUnitInfo().GetUnitIndex());
		Assert.Equal(3, mode.GetUnitManager().GetMonsters().Count); // the boss and its two troops
		// The guardian window's items summon their guardian into the fight.
		Device.Type("OpenGuardian");
		Assert.Null(Device.Type("OnSpawn Wolf"));
		Assert.Equal(201, Assert.Single(mode.GetUnitManager().GetGuardians()).GetUnitInfo().GetUnitIndex());
		Assert.Equal(GameModePhase.GMP_BossSpawn, mode.GetGameModePhase());
		Game.Frames(150);
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		double hp = boss.GetUnitInfo().GetCurHp();
		Game.Frames(30 * 10);
		Assert.True(boss.GetUnitInfo().GetCurHp() < hp);
	}

	[Fact]
	public void GoldDungeon_ClearsOnTheFirstKillAfterItsTimer()
	{
		AdventureMode mode = Enter(info => info.SetCurStageIndex(4001));
		Assert.IsType<GoldDungeonMode>(mode);
		float fStart = Time.time;
		KillOne(mode);
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		for (int i = 0; i < 30 * 120 && mode.GetGameModePhase() == GameModePhase.GMP_Play; i++)
			Engine.Frame();
		Assert.Equal(GameModePhase.GMP_StageClear, mode.GetGameModePhase());
		Assert.True(Time.time - fStart >= NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonPlayTime").m_dValue);
	}

	// The next group is drawn from all of the group's links, the last one too.
	[Fact]
	public void SpawnGroups_NextGroupIsDrawnFromEveryLink()
	{
		AdventureMode mode = Enter(info => info.SetSurvivalStageMode(1, true));
		StageLevelInfo level = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
		level.m_listSpawnGroup[0].m_listNextIndex = new List<int> { 2, 3 };
		var field = typeof(AdventureMode).GetField("m_nSpawnGroupIndex", BindingFlags.NonPublic | BindingFlags.Instance);
		var next = typeof(AdventureMode).GetMethod("GetNextGroupIndex", BindingFlags.NonPublic | BindingFlags.Instance);
		var drawn = new HashSet<int>();
		for (int i = 0; i < 100; i++)
		{
			field.SetValue(mode, 0);
			drawn.Add((int)next.Invoke(mode, null));
		}
		Assert.Equal(new HashSet<int> { 1, 2 }, drawn);
		level.m_listSpawnGroup[1].m_listNextIndex.Clear();
		field.SetValue(mode, 1);
		Assert.Equal(-1, (int)next.Invoke(mode, null));
	}

	// A streak of kills by the skill that started it pays the row for its length; other kills don't count.
	[Fact]
	public void KillCountReward_PaysTheRowOfTheStreak()
	{
		Game.NewPlayer();
		var rewards = new RewardManager();
		var skill = new SkillInfo();
		skill.SetInfo((rtDataSkill)NonStopDataManager.GetMethod().GetData(nonstopCommon.Data.Engine.rtDataEnum.TABLE.Skill, 11100));
		rewards.StartKillCount(11100);
		for (int i = 0; i < 4; i++)
			Assert.True(rewards.AddKillCount(new HitInfo { skill = skill }));
		Assert.False(rewards.AddKillCount(new HitInfo()));
		rtDataKillCountReward row = null;
		double gold = 0;
		rewards.CalKillCount(5, ref row, ref gold);
		Assert.Equal(4, row.m_KillCount);
		Assert.Equal(RewardManager.GetMonsterRewardGold(5, 1) * 0.5 * 1.5, gold, 6);
		row = null;
		rewards.StartKillCount(11100);
		rewards.AddKillCount(new HitInfo { skill = skill });
		rewards.CalKillCount(5, ref row, ref gold);
		Assert.Null(row);
	}
}
