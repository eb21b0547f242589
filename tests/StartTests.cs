using System.Reflection;
using nonstopCommon.Data.Engine;
using UnityEngine;
using Xunit;
using Loader = UnityEngine.SceneManagement.SceneManager;
using Object = UnityEngine.Object;

// The title, the loading scene and the campsite hub, run by the frame loop from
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

		Device.Type("GameStartButton");
		Game.Frames(50, 0.1f);
		Assert.Equal(1001, player.GetCurStageIndex());
		Assert.Equal("12_Campsite", ActiveScene);
	}

	[Fact]
	public void Title_NewPlayersStartTapOpensTheIntro_WhoseEndStartsTrainingStage1000()
	{
		Game.NewPlayer();
		Title();
		PlayerGameInfo player = UnitySingleton<PlayerGameInfo>.Instance;
		string log = Game.Logged(() => { Device.Type("GameStartButton"); Game.Frames(25, 0.1f); });
		Assert.DoesNotContain("Exception", log);
		Assert.IsType<UIIntro>(PopUpManager.Instance.GetTopPopUpUI());
		Assert.False(player.IsIntroDone());

		// The first tap shows the page at once; the next ends the intro.
		Device.Type("OnClickNext");
		Device.Type("OnClickNext");
		Game.Frames(1, 0.1f);
		Assert.True(player.IsIntroDone());
		Assert.Equal(1000, player.GetCurStageIndex());
		Assert.Equal("02_Loading_InGame", ActiveScene);
	}

	[Fact]
	public void Loading_PreloadsTheModels_AndLoadsTheStagesSceneWithTheGameAndItsModesUI()
	{
		PlayerGameInfo player = Game.NewPlayer();
		player.SetCurStageIndex(1000);
		string log = Game.Logged(() => { Loader.LoadScene("02_Loading_InGame"); Game.Frames(30, 0.1f); });
		Assert.DoesNotContain("Exception", log);
		// The pools of the hero, the stage's two monsters and the guardians.
		Assert.All(new[] { "1", "101", "150", "201", "202" }, n => Assert.NotNull(UnitySingleton<UnitMemPoolManager>.Instance.GetPoolGroup(n)));
		Assert.Equal("Map_Training", Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_strSceneName);
		Assert.Equal("Map_Training", ActiveScene);
		Assert.True(Loader.GetSceneByName("03_InGame").isLoaded);
		Assert.True(Loader.GetSceneByName("04_UI_InGame").isLoaded);
		Assert.NotNull(Object.FindObjectOfType<UITrainingMode>());
	}

	[Fact]
	public void Campsite_StartShowsTheGoodsAndLeadsANewPlayer_AndBattleStartLoadsASurvivalStage()
	{
		PlayerGameInfo player = Game.NewPlayer();
		string log = Game.Logged(() => { Loader.LoadScene("12_Campsite"); Game.Frames(3, 0.1f); });
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(GAME_LOCATION_TYPE.GLT_Campsite, player.m_eGameLocation);
		Assert.False(Object.FindObjectOfType<UICampsiteMode>().m_objTimeMachine.activeSelf);
		Assert.Equal(3, Object.FindObjectsOfType<UIGoods>().Length);
		// The campsite's introduction leads a new player before the daily attendance is offered.
		Assert.IsType<TutorialLeadCampsiteIntroduction>(Object.FindObjectOfType<UITutorialLead>().GetCurTutorialLead());
		Assert.Null(PopUpManager.Instance.GetTopPopUpUI());

		Device.Type("OnBattleStart");
		Game.Frames(1, 0.1f);
		Assert.Equal(2001, player.GetCurStageIndex());
		Assert.Equal("02_Loading_InGame", ActiveScene);
	}
}
