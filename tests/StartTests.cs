using System;
using System.IO;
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

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++) Engine.Frame(0.1f);
	}

	// What the game logs while the action runs (missing assets and the exceptions they cause).
	static string Errors(Action action)
	{
		TextWriter saved = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try { action(); } finally { Console.SetError(saved); }
		return errors.ToString();
	}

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

		Scenes.Tap("GameStartButton");
		Run(50);
		Assert.Equal(1001, player.GetCurStageIndex());
		Assert.Equal("12_Campsite", ActiveScene);
	}

	[Fact]
	public void Title_NewPlayersStartTapStopsAtTheMissingIntroPopup_AndTheIntrosEndStartsTrainingStage1000()
	{
		Game.NewPlayer();
		Title();
		PlayerGameInfo player = UnitySingleton<PlayerGameInfo>.Instance;
		string errors = Errors(() => { Scenes.Tap("GameStartButton"); Run(25); });
		Assert.Contains("KeyNotFoundException: The given key 'UI_INTRO'", errors);
		Assert.False(player.IsIntroDone());
		Assert.Equal("01_Title", ActiveScene);

		Scenes.Tap("StartTraining");
		Run(1);
		Assert.True(player.IsIntroDone());
		Assert.Equal(1000, player.GetCurStageIndex());
		Assert.Equal("02_Loading_InGame", ActiveScene);
	}

	[Fact]
	public void Loading_StopsPreloadingAtTheMissingHeroModel_AndStillLoadsTheStagesScene()
	{
		PlayerGameInfo player = Game.NewPlayer();
		player.SetCurStageIndex(1000);
		string errors = Errors(() => { Loader.LoadScene("02_Loading_InGame"); Run(10); });
		Assert.Contains("DoLoadFailed() - failed. name = Hero_01", errors);
		Assert.Contains("at LoadingManager.PreLoading", errors);
		Assert.Equal("Map_Training", Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_strSceneName);
		Assert.Equal("Map_Training", ActiveScene);
		Assert.True(Loader.GetSceneByName("03_InGame").isLoaded);
	}

	[Fact]
	public void Campsite_StartStopsAtTheMissingGoodsBar_AndBattleStartLoadsASurvivalStage()
	{
		PlayerGameInfo player = Game.NewPlayer();
		string errors = Errors(() => { Loader.LoadScene("12_Campsite"); Run(3); });
		Assert.Contains("at UIManager.UpdateLevelInfo", errors);
		Assert.Contains("at CampsiteManager.SetCampsiteInfo", errors);
		Assert.Equal(GAME_LOCATION_TYPE.GLT_Campsite, player.m_eGameLocation);
		Assert.False(Object.FindObjectOfType<UICampsiteMode>().m_objTimeMachine.activeSelf);

		Scenes.Tap("OnBattleStart");
		Run(1);
		Assert.Equal(2001, player.GetCurStageIndex());
		Assert.Equal("02_Loading_InGame", ActiveScene);
	}
}
