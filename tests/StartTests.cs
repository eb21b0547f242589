using System.Reflection;
using nonstopCommon.Data.Engine;
using UnityEngine;
using Xunit;
using Loader = UnityEngine.SceneManagement.SceneManager;
using Object = UnityEngine.Object;

// Jobs 6, 8 and 15: the title, the loading scene and the campsite hub, run by the frame loop from
// their scene loads as the host runs them.
public class StartTests
{
	static string ActiveScene => Loader.GetActiveScene().name;

	// A fresh engine on the current save folder: the title plays its logos, loads and signs in until
	// the start button shows.
	static TitleManager Title()
	{
		Engine.Reset();
		Loader.LoadScene("01_Title");
		TitleManager title = null;
		for (int i = 0; i < 300 && (title == null || !title.m_objGameStart.activeSelf); i++)
		{
			Engine.Frame(0.1f);
			title = Object.FindObjectOfType<TitleManager>();
		}
		return title;
	}

	[Fact]
	public void Title_LoadsSaveLanguageAndOptions_WithoutSignIn_AndTheStartTapTakesAReturningPlayerToTheCampsite()
	{
		PlayerGameInfo saved = Game.NewPlayer();
		saved.SetIntroDone();
		saved.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		LanguageCode.Set(rtDataEnum.TABLE.LanguageKorean);
		OptionManager.SetLocalNotification(false);
		// As in a new process, where the title is the first to load a language table.
		typeof(NonStopDataManager).GetField("s_nLoadedLanguageVersion", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);

		TitleManager title = Title();
		PlayerGameInfo player = UnitySingleton<PlayerGameInfo>.Instance;
		Assert.True(title.m_objGameStart.activeSelf);
		Assert.NotSame(saved, player);
		Assert.True(player.IsIntroDone());
		Assert.Equal(GAME_LOCATION_TYPE.GLT_Title, player.m_eGameLocation);
		Assert.Equal(rtDataEnum.TABLE.LanguageKorean, NonStopDataManager.GetLanguage());
		Assert.False(UnitySingleton<NonStopGameSystem>.Instance.m_bUseLocalNotification);
		Assert.False(UnitySingleton<SocialManager>.Instance.IsSocialAuthenticated());
		Assert.True(UnitySingleton<CloudDataManager>.Instance.GetCloudDataComplete());

		// The loading scene preloads the engine's models, which aren't in the tree: blank ones.
		Game.Models();
		Scenes.Tap("GameStartButton");
		Game.Frames(50, 0.1f);
		Assert.Equal(1001, player.GetCurStageIndex());
		Assert.Equal("12_Campsite", ActiveScene);
	}

	[Fact]
	public void Title_NewPlayersStartTapStopsAtTheMissingIntroPopup_AndTheIntrosEndStartsTrainingStage1000()
	{
		Game.NewPlayer();
		Title();
		PlayerGameInfo player = UnitySingleton<PlayerGameInfo>.Instance;
		string errors = Game.Logged(() => { Scenes.Tap("GameStartButton"); Game.Frames(25, 0.1f); });
		Assert.Contains("KeyNotFoundException: The given key 'UI_INTRO'", errors);
		Assert.False(player.IsIntroDone());
		Assert.Equal("01_Title", ActiveScene);

		Scenes.Tap("StartTraining");
		Game.Frames(1, 0.1f);
		Assert.True(player.IsIntroDone());
		Assert.Equal(1000, player.GetCurStageIndex());
		Assert.Equal("02_Loading_InGame", ActiveScene);
	}

	// A new player's training stage, through the loading scene, without or with the models it preloads.
	static string LoadTraining(bool bModels)
	{
		PlayerGameInfo player = Game.NewPlayer();
		if (bModels) Game.Models();
		player.SetCurStageIndex(1000);
		return Game.Logged(() => { Loader.LoadScene("02_Loading_InGame"); Game.Frames(10, 0.1f); });
	}

	[Fact]
	public void Loading_StopsPreloadingAtTheMissingHeroModel_AndWithTheModelsLoadsTheStagesScene()
	{
		string errors = LoadTraining(false);
		Assert.Contains("DoLoadFailed() - failed. name = Hero_01", errors);
		Assert.Contains("at LoadingManager.PreLoading", errors);
		Assert.Equal("02_Loading_InGame", ActiveScene);
		Assert.False(Loader.GetSceneByName("03_InGame").isLoaded);

		errors = LoadTraining(true);
		Assert.DoesNotContain("at LoadingManager.PreLoading", errors);
		// The pools of the hero, the stage's two monsters and the guardians.
		Assert.All(new[] { "1", "101", "151", "201", "202" }, n => Assert.NotNull(UnitySingleton<UnitMemPoolManager>.Instance.GetPoolGroup(n)));
		Assert.Equal("Map_Training", Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_strSceneName);
		Assert.Equal("Map_Training", ActiveScene);
		Assert.True(Loader.GetSceneByName("03_InGame").isLoaded);
	}

	[Fact]
	public void Campsite_StartStopsAtTheMissingGoodsBar_AndBattleStartLoadsASurvivalStage()
	{
		PlayerGameInfo player = Game.NewPlayer();
		string errors = Game.Logged(() => { Loader.LoadScene("12_Campsite"); Game.Frames(3, 0.1f); });
		Assert.Contains("at UIManager.UpdateLevelInfo", errors);
		Assert.Contains("at CampsiteManager.SetCampsiteInfo", errors);
		Assert.Equal(GAME_LOCATION_TYPE.GLT_Campsite, player.m_eGameLocation);
		Assert.False(Object.FindObjectOfType<UICampsiteMode>().m_objTimeMachine.activeSelf);

		Scenes.Tap("OnBattleStart");
		Game.Frames(1, 0.1f);
		Assert.Equal(2001, player.GetCurStageIndex());
		Assert.Equal("02_Loading_InGame", ActiveScene);
	}
}
