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
	// The engine assets the battle loads are not in the tree: blank placeholders, as the host gives,
	// the modes' UI kept asleep.
	static T Asset<T>(string name = null) where T : Component
	{
		var go = new GameObject(name ?? typeof(T).Name);
		Object.DontDestroyOnLoad(go);
		go.SetActive(name == null || !name.EndsWith("ModeUI"));
		var c = Fill(go.AddComponent<T>());
		if (name != null)
			UnitySingleton<ResourceManager>.Instance.m_UIPrefabResource.GetAllResource()[name] = go;
		return c;
	}

	static T Child<T>(Component owner) where T : Component
	{
		return Fill(new GameObject(typeof(T).Name) { transform = { parent = owner.transform } }.AddComponent<T>());
	}

	// Scenes.Fill, and a prefab's lists of labels, slots and icons get six blank elements each.
	static T Fill<T>(T c) where T : Component
	{
		Scenes.Fill(c);
		foreach (var comp in c.GetComponentsInChildren<Component>(true))
			foreach (var f in comp.GetType().GetFields().Where(f => f.FieldType.IsArray && typeof(Component).IsAssignableFrom(f.FieldType.GetElementType()) && !f.FieldType.GetElementType().IsAbstract && ((Array)f.GetValue(comp))?.Length == 0))
			{
				var arr = Array.CreateInstance(f.FieldType.GetElementType(), 6);
				for (int i = 0; i < arr.Length; i++)
					arr.SetValue(new GameObject(f.Name) { transform = { parent = comp.transform } }.AddComponent(f.FieldType.GetElementType()), i);
				f.SetValue(comp, arr);
			}
		return c;
	}

	static void Assets()
	{
		var rm = UnitySingleton<ResourceManager>.Instance;
		foreach (var name in new[] { "Hero_01", "Mon_Slime", "Mon_Goblin", "Mon_Orc", "Mon_GoldGolem", "Boss_OrcKing", "Boss_Dragon", "Pet_Wolf", "Pet_Fairy" })
		{
			var model = Asset<ModelControl>();
			model.gameObject.AddComponent<CapsuleCollider>(); model.gameObject.AddComponent<SphereCollider>();
			model.gameObject.AddComponent<Animator>(); model.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
			rm.m_UnitPrefabResource.GetAllResource()[name] = model.gameObject;
		}
		foreach (var fx in new[] { "FX_UI_HollyBullet", "FX_UI_posion_active" })
			rm.m_EffectResource.GetAllResource()[fx] = Asset<ManagedParticleRes>().gameObject;
		Asset<UIAlramLevelUp>("UI_LevelUp");
		var ui = Asset<UIAdventureMode>("AdventureModeUI");
		Asset<UISurvivalMode>("SurvivalModeUI");
		Asset<UITrainingMode>("TrainingModeUI");
		Asset<UIEnchant>("UI_Enchant");
		Asset<UIEnchant>("UI_EnchantForBossDungeon");
		Asset<UIMenuGoods>("Menu_Goods").m_objGoodsPrefabs = Asset<UIGoods>().gameObject;
		ui.m_objSkillPrefabs = Asset<UISkill>().gameObject;
		ui.m_objGuardianSkillPrefabs = Asset<UIGuardianSkill>().gameObject;
		ui.m_UIInfoWindow = new UIMenuInGameWindow[] { Child<UIHeroInfoWindow>(ui), Child<UIGuardianWindow>(ui), Child<UIItemWindow>(ui), Child<UIRebirthWindow>(ui) };
		var item = Asset<UIGetItem>();
		item.gameObject.AddComponent<UISprite>();
		ui.m_UIGetItemManager.m_prefabs = item.gameObject;
		foreach (var hud in new[] { ui.m_AllyHUDRoot, ui.m_EnemyHUDRoot })
		{
			hud.m_HUDTextNamePrefabs = Asset<HUDTextViewUnitName>().gameObject;
			hud.m_HUDTextDamagePrefabs = Asset<HUDTextDamage>().gameObject;
			hud.m_HpGagePrefabs = Asset<HUDViewUnitGage>().gameObject;
			hud.m_HUDTextGoldPrefabs = Asset<HUDTextGold>().gameObject;
			hud.m_Fonts = new[] { "name", "Damage", "Heal", "Gold" }.Select(k => new FontData { m_Key = k }).ToArray();
		}
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Frame();
	}

	// A new player enters the battle as the game does: the stage is chosen, then the loading scene.
	static AdventureMode Enter(Action<PlayerGameInfo> chooseStage)
	{
		PlayerGameInfo info = Game.NewPlayer();
		Assets();
		chooseStage(info);
		UnityEngine.SceneManagement.SceneManager.LoadScene("02_Loading_InGame");
		Frames(90);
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
		Frames(150);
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
		Frames(150);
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
		Frames(30 * (int)NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonPlayTime").m_dValue);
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
