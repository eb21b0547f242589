using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using nonstopCommon.Data;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 9-14 and 28: the battle modes, started from the loading scene as the game starts them and run
// by the frame loop, and the rules the battles rest on.
public class BattleTests
{
	// The engine assets the battle loads (not in the tree) as bare prefabs, the modes' UI kept asleep.
	static void Assets()
	{
		Game.Models();
		Game.UIAsset<UIAlramLevelUp>();
		var ui = Game.UIAsset<UIAdventureMode>("AdventureModeUI", mode => mode.m_UIInfoWindow = new UIMenuInGameWindow[] { Game.Blank<UIHeroInfoWindow>(mode), Game.Blank<UIGuardianWindow>(mode), Game.Blank<UIItemWindow>(mode), Game.Blank<UIRebirthWindow>(mode) });
		foreach (var mode in new UIMode[] { ui, Game.UIAsset<UISurvivalMode>("SurvivalModeUI"), Game.UIAsset<UITrainingMode>("TrainingModeUI") })
			mode.gameObject.SetActive(false);
		Game.UIAsset<UIEnchant>();
		Game.UIAsset<UIEnchant>("UI_EnchantForBossDungeon");
		Game.UIAsset<UIMenuGoods>("Menu_Goods").m_objGoodsPrefabs = Game.Asset<UIGoods>().gameObject;
		ui.m_objSkillPrefabs = Game.Asset<UISkill>().gameObject;
		ui.m_objGuardianSkillPrefabs = Game.Asset<UIGuardianSkill>().gameObject;
		ui.m_UIGetItemManager.m_prefabs = Game.Asset<UIGetItem>(item => item.gameObject.AddComponent<UISprite>()).gameObject;
		foreach (var hud in new[] { ui.m_AllyHUDRoot, ui.m_EnemyHUDRoot })
		{
			hud.m_HUDTextNamePrefabs = Game.Asset<HUDTextViewUnitName>().gameObject;
			hud.m_HUDTextDamagePrefabs = Game.Asset<HUDTextDamage>().gameObject;
			hud.m_HpGagePrefabs = Game.Asset<HUDViewUnitGage>().gameObject;
			hud.m_HUDTextGoldPrefabs = Game.Asset<HUDTextGold>().gameObject;
			hud.m_Fonts = new[] { "name", "Damage", "Heal", "Gold" }.Select(k => new FontData { m_Key = k }).ToArray();
		}
	}

	// A new player enters the battle as the game does: the stage is chosen, then the loading scene.
	static AdventureMode Enter(Action<PlayerGameInfo> chooseStage)
	{
		PlayerGameInfo info = Game.NewPlayer();
		Assets();
		chooseStage(info);
		UnityEngine.SceneManagement.SceneManager.LoadScene("02_Loading_InGame");
		Game.Frames(90);
		return Object.FindObjectOfType<Player>().GetAdventureMode();
	}

	// The player's normal attack on a unit, landed as its animation's hit event would land it (the
	// stand-in engine plays no animation and has no navmesh to walk).
	static void Hit(Unit target)
	{
		Player player = Object.FindObjectOfType<Player>();
		player.InitMoveData(target.GetPosition() - Vector3.forward, Vector3.forward);
		player.GetStateManager().StateAttack(target, player.GetUnitInfo().GetNormalSkill());
		player.GetSkillManager().OnAttack_Hit(new AniEvent_AttackHit { m_strEffectName = "" });
		Engine.Frame();
	}

	static void Kill(Unit target)
	{
		for (int i = 0; i < 200 && !target.IsDead(); i++)
			Hit(target);
	}

	static Unit NextMonster(AdventureMode mode)
	{
		for (int i = 0; i < 300; i++, Engine.Frame())
			foreach (Unit unit in mode.GetUnitManager().GetMonsters())
				if (unit.m_bActive && unit.IsReady() && !unit.IsDead())
					return unit;
		return null;
	}

	[Fact]
	public void SurvivalDay_FromTheCampsiteStart_FightsItsMonstersThenItsBoss()
	{
		AdventureMode mode = Enter(info => info.SetSurvivalStageMode(info.GetSurvivalModeLiveDay(), true));
		PlayerGameInfo player = UnitySingleton<PlayerGameInfo>.Instance;
		Assert.IsType<SurvivalMode>(mode);
		Assert.Equal(2001, player.GetCurStageIndex());
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());

		float fExp = player.GetCurExpRate();
		for (int i = 0; i < player.GetCurSurvivalModeData().m_ClearPoint; i++)
			Kill(NextMonster(mode));
		Assert.True(player.GetPlayerLevel() > 1 || player.GetCurExpRate() > fExp);
		Assert.Empty(mode.GetUnitManager().GetBoss());

		// The day's points reached, the boss button calls up the boss and its troops.
		mode.StartBossBattle();
		Unit boss = Assert.Single(mode.GetUnitManager().GetBoss());
		Assert.Equal(GameModePhase.GMP_BossSpawn, mode.GetGameModePhase());
		Game.Frames(150);
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		Kill(boss);
		Assert.Equal(GameModePhase.GMP_BossClear, mode.GetGameModePhase());
		Assert.All(mode.GetUnitManager().GetMonsters(), m => Assert.False(m.m_bActive && !m.IsDead()));
	}

	[Fact]
	public void TrainingStage_IsTheTutorialsTrainingMode()
	{
		AdventureMode mode = Enter(info => info.SetCurStageIndex(1000));
		Assert.IsType<TrainingMode>(mode);
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		Unit monster = NextMonster(mode);
		Kill(monster);
		Assert.True(monster.IsDead());
	}

	[Fact]
	public void BossDungeon_StartsWithItsBossAndTroops()
	{
		AdventureMode mode = Enter(info => info.SetCurStageIndex(3001));
		Assert.IsType<BossDungeonMode>(mode);
		Unit boss = Assert.Single(mode.GetUnitManager().GetBoss());
		Assert.Equal(152, boss.GetUnitInfo().GetUnitIndex());
		Assert.Equal(3, mode.GetUnitManager().GetMonsters().Count); // the boss and its two troops
		Assert.Equal(GameModePhase.GMP_BossSpawn, mode.GetGameModePhase());
		Game.Frames(150);
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		double hp = boss.GetUnitInfo().GetCurHp();
		Hit(boss);
		Assert.True(boss.GetUnitInfo().GetCurHp() < hp);
	}

	[Fact]
	public void GoldDungeon_ClearsOnTheFirstKillAfterItsTimer()
	{
		AdventureMode mode = Enter(info => info.SetCurStageIndex(4001));
		Assert.IsType<GoldDungeonMode>(mode);
		Kill(NextMonster(mode));
		Assert.Equal(GameModePhase.GMP_Play, mode.GetGameModePhase());
		Game.Frames(30 * (int)NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonPlayTime").m_dValue);
		Kill(NextMonster(mode));
		Assert.Equal(GameModePhase.GMP_StageClear, mode.GetGameModePhase());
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
