/*
 * Drives the game's online features through its own screens. Each test starts a new player on a
 * fresh save with the in-game UI scene loaded, and points WWW downloads at a per-test temp folder.
 * Serve writes a file where a URL's host and path map inside that folder, so a test sets what the
 * game will download before acting; with no file served, downloads fail, as the offline test
 * expects. Input goes through Device.Type by field assignment, method name or button words, then a
 * few frames let coroutines and popups finish. Results are read from PlayerGameInfo, the popup
 * stack and the screen text.
 */
using System;
using System.IO;
using System.Linq;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;
using Xunit;

// Coupons and gifts, the online services, options and language, the patch
// check and the debug pieces, with the web downloads read from a temp folder.
public class OnlineTests : IDisposable
{
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "nonstop-online-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Read before the constructor replaces it, so Dispose can put the previous folder back.
	/// </summary>
	readonly string m_PrevDownloadDir = WWW.DownloadDir;
	readonly PlayerGameInfo m_Info;

	public OnlineTests()
	{
		WWW.DownloadDir = m_Dir;
		// Game.NewPlayer resets the engine, so it must come before the scene load, not after.
		m_Info = Game.NewPlayer();
		// Every test starts on this scene; some load another one afterwards.
		Game.Load("04_UI_InGame");
	}

	public void Dispose()
	{
		WWW.DownloadDir = m_PrevDownloadDir;
		if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
	}

	// Puts a file on the stand-in web server for the next downloads of the url.
	void Serve(string url, string text)
	{
		var uri = new Uri(url);
		// For host h and path /a/b.json this gives m_Dir/h/a/b.json. The leading slash is trimmed
		// because Path.Combine would drop the earlier parts for a rooted path.
		string path = Path.Combine(m_Dir, uri.Host, uri.LocalPath.TrimStart('/'));
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	/// <summary>
	/// The cast throws, and so fails the test, when the top popup is another type.
	/// </summary>
	static T Top<T>() where T : UIPopUp => (T)PopUpManager.Instance.GetTopPopUpUI();

	static string Message() => Top<UIMessageBox>().m_labelDecription.text;

	/// <summary>
	/// Double braces are literal braces in the interpolated string. Each coupon gives item 1002 ×
	/// 30. By default the market flag is 1 and the date and unique fields are empty, which the gift
	/// test shows are accepted.
	/// </summary>
	static string Coupon(string number, int google = 1, string date = "", string unique = "") =>
		$"{{\"coupon\": \"{number}\", \"unique\": \"{unique}\", \"google\": {google}, \"item_index\": 1002, \"item_count\": 30, \"limite_date\": \"{date}\"}}";

	// The options screen, as the campsite's and the stage's option buttons open it.
	static UIOption OpenOption()
	{
		return (UIOption)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_OPTION, false);
	}

	// The coupon typed into the options' field, and its button.
	static void Submit(UIOption option, string input)
	{
		// Device.Type returns null when it finds the field and sets it; this sets the field's text
		// before the submit is typed.
		Assert.Null(Device.Type("m_inputCoupon=" + input));
		Device.Type("OnCouponInputSubmit");
		// Three frames let the download coroutine finish and the resulting popup open.
		Game.Frames(3);
	}

	/// <summary>
	/// First throws if the screen has no row of that option type.
	/// </summary>
	static T Item<T>(UIOption option, OptionType type) where T : UIOptioinItem =>
		option.m_tranOptionList.GetComponentsInChildren<T>().First(b => b.GetOptionType() == type);

	static void Click(UIOption option, OptionType type)
	{
		Item<UIOptionButton>(option, type).OnClickButton();
		Game.Frames(3);
	}

	[Fact]
	public void CouponIsRedeemedOnceFromTheOptions()
	{
		// The link-name list maps SPRING to GEM30, and the coupon itself is served under GEM30.
		Serve(string.Format(CouponManager.NONSTOP_COUPON_URL, "couponnamelink"), "{\"m_listCouponNameLink\": [{\"strCouponLinkName\": \"SPRING\", \"strCouponName\": \"GEM30\"}]}");
		Serve(string.Format(CouponManager.NONSTOP_COUPON_URL, "GEM30"), Coupon("GEM30"));
		var option = OpenOption();
		double gem = m_Info.GetGem();

		Submit(option, "SPRING");
		// Item 1002 × 30 arrives as 30 gems.
		Assert.Equal(gem + 30, m_Info.GetGem());
		Assert.True(m_Info.IsUsedCouponNumber("GEM30"));
		// The reward popup is closed so the message boxes below are on top.
		Top<UIBaseReward>().Close();

		// Used: refused by the options under its number, and by the coupon manager under its link name.
		foreach (string input in new[] { "GEM30", "SPRING" })
		{
			Submit(option, input);
			Assert.Equal("$strKey_UI_Coupon_Used_Description".ToLocalize(), Message());
			Top<UIMessageBox>().OnOk();
			// OK closes the message and leaves the options screen on top.
			Assert.IsType<UIOption>(PopUpManager.Instance.GetTopPopUpUI());
		}
		// Neither repeat added gems: still only the first 30.
		Assert.Equal(gem + 30, m_Info.GetGem());
	}

	/// <summary>
	/// The date is today plus nDays. Today is accepted, so the last day counts; yesterday is
	/// refused; 30 days ahead with market flag 0 is also refused.
	/// </summary>
	[Theory]
	[InlineData(0, 1, null)]
	[InlineData(-1, 1, "$strKey_UI_Coupon_Error_Unavailable")]
	[InlineData(30, 0, "$strKey_UI_Coupon_Error_Unavailable")]
	public void CouponIsCheckedForItsLastDayAndMarket(int nDays, int nGoogle, string strRefusal)
	{
		Serve(string.Format(CouponManager.NONSTOP_COUPON_URL, "C1"), Coupon("C1", nGoogle, DateTime.Now.AddDays(nDays).ToString("yyyyMMdd")));
		var option = OpenOption();
		double gem = m_Info.GetGem();

		Submit(option, "C1");
		Assert.Equal(strRefusal == null, m_Info.IsUsedCouponNumber("C1"));
		Assert.Equal(strRefusal == null ? gem + 30 : gem, m_Info.GetGem());
		if (strRefusal != null)
			Assert.Equal(strRefusal.ToLocalize(), Message());
	}

	[Fact]
	public void GiftsAreListedFromTheDownloadAndRewardedOnce()
	{
		// Only G1 is listed. G2 has market flag 0, G3 a past date, and G4 a non-empty unique
		// field.
		Serve(GiftManager.NONSTOP_GIFT_URL, $"[{Coupon("G1")}, {Coupon("G2", google: 0)}, {Coupon("G3", date: "20160101")}, {Coupon("G4", unique: "someone")}]");
		// LoadGiftData is a coroutine, so it needs a running MonoBehaviour; the popup manager
		// hosts it.
		PopUpManager.Instance.StartCoroutine(m_Info.LoadGiftData());
		Game.Frames(3);
		Assert.Equal(new[] { "G1" }, m_Info.GetGiftList().Select(g => g.strCouponNumber));

		// What the campsite does when the gift box's item is taken.
		double gem = m_Info.GetGem();
		ContentsManager.Instance.OnRewardGiftItem((rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, 1002), 30);
		// Rewarding goes through ContentsManager; marking the number as taken is a separate call.
		m_Info.SetRewardGiftItem("G1");
		Assert.Equal(gem + 30, m_Info.GetGem());
		Assert.False(m_Info.IsNewGiftItem());

		// Reloading the same download does not bring G1 back as new.
		PopUpManager.Instance.StartCoroutine(m_Info.LoadGiftData());
		Game.Frames(3);
		Assert.False(m_Info.IsNewGiftItem());
	}

	[Fact]
	public void SecretRewardsComeFromTheLikeButtonAndTheCredits()
	{
		var option = OpenOption();
		double gem = m_Info.GetGem(), gold = m_Info.GetGold();

		// The like button's reward is given when the game comes back from the page it opened.
		Click(option, OptionType.OT_FacebookLike);
		Engine.Pause(true);
		// Pausing and resuming stands for leaving the game for the page and coming back to it.
		Engine.Pause(false);
		Assert.True(m_Info.IsGetedSecretReward(60003));
		Assert.Equal(gem + 50, m_Info.GetGem());
		Top<UIBaseReward>().Close();

		// The credits roll stops at each box in turn: 60000 and 60001 are opened, 60002 is reached.
		option.OnOpenCredit();
		Game.Frames(3);
		var credit = Top<UICredit>();
		foreach (var box in new[] { credit.m_UISecretReward, credit.m_UISecretReward2 })
		{
			box.OnClickReward();
			Top<UIBaseReward>().Close();
			// 11 × 30 frames at the default 1/30 s is 11 seconds of rolling, enough to reach the
			// next box.
			Game.Frames(11 * 30);
		}
		// With the like button's 50, the credits' boxes add 100 gems and 5000 gold.
		Assert.Equal(gem + 150, m_Info.GetGem());
		Assert.Equal(gold + 5000, m_Info.GetGold());
		Assert.All(new[] { 60000, 60001, 60002 }, n => Assert.True(m_Info.IsGetedSecretReward(n)));
	}

	[Fact]
	public void WithoutSignInTheRankingAndCloudButtonsAskToSignIn()
	{
		Game.Load("12_Campsite");
		SocialManager.Instance.SocialInitialization(CloudDataManager.Instance.OnTitleSocialLoginComplete);
		Game.Frames(3);
		// Sign-in finishes even though it was not authenticated; the buttons below see a
		// completed, signed-out state.
		Assert.True(SocialManager.Instance.IsSignInProcessDone());
		Assert.False(SocialManager.Instance.IsSocialAuthenticated());

		Device.Type("OpenRank");
		Assert.Equal("$strKey_UI_GooglePlay_Login_Question".ToLocalize(), Message());
		Top<UIMessageBox>().OnOk();
		Game.Frames(3);
		// OK on the question leaves no popup, and the ranking popup was never opened.
		Assert.Null(PopUpManager.Instance.GetTopPopUpUI());
		Assert.Null(PopUpManager.Instance.GetPopUpUI(UI_ID.UI_RANKING));

		Device.Type("OpenOption");
		Click(Top<UIOption>(), OptionType.OT_CloudData);
		Assert.Equal("$strKey_UI_GooglePlay_Login_Question".ToLocalize(), Message());
		m_Info.SetTutorialComplete(FirstTutorialPhase.FTP_Training);
		// With the training tutorial marked complete, saving to the cloud still returns false
		// while signed out.
		Assert.False(m_Info.SaveDataToSocial(null));
	}

	[Fact]
	public void LeagueIsReadFromTheDownloadAtTheStart()
	{
		// Round-trip ("s") timestamps a whole number of days from now in UTC.
		string Date(double days) => DateTime.UtcNow.AddDays(days).ToString("s");
		// L2, a goal league, runs from yesterday to six days ahead; L1, a base league, ended
		// yesterday.
		Serve("http://league-cdn.example/nonstop_league_2.json", "{\"listLeagueData\": [" +
			$"{{\"leagueType\": \"League_Goal\", \"strLeagueID\": \"L2\", \"showDateTime\": \"{Date(-2)}\", \"startDateTime\": \"{Date(-1)}\", \"endDateTime\": \"{Date(6)}\"}}, " +
			$"{{\"leagueType\": \"League_Base\", \"strLeagueID\": \"L1\", \"showDateTime\": \"{Date(-9)}\", \"startDateTime\": \"{Date(-8)}\", \"endDateTime\": \"{Date(-1)}\"}}]}}");
		// Leagues are read at the start, so a new player is started again now that the file is
		// served.
		Game.NewPlayer();
		Game.Frames(3);

		var league = LeagueManager.Instance.GetLeagueData();
		Assert.IsType<LeagueGoalData>(league);
		Assert.Equal("L2", league.strLeagueID);
		// The ended league is not kept.
		Assert.Null(LeagueManager.Instance.GetLeagueData("L1"));

		var copy = new LeagueData();
		// Decoding into the base LeagueData still restores the league type and end time from the
		// JSON.
		copy.StartJsonDecode(league.StartJsonEncode().ToString());
		Assert.Equal(LeagueType.League_Goal, copy.leaguType);
		Assert.Equal(league.endDateTime, copy.endDateTime);

		// A gift for the league's players is kept for one who joined it, where its market flag allows.
		PlayerGameInfo info = UnitySingleton<PlayerGameInfo>.Instance;
		info.JoinLeague(league);
		// Each coupon string has one closing brace, at its end, so the replacement appends the
		// strparam field inside the object.
		string ForLeague(string gift) => gift.Replace("}", ", \"strparam\": \"league_L2_0\"}");
		Serve(GiftManager.NONSTOP_GIFT_URL, $"[{ForLeague(Coupon("G1"))}, {ForLeague(Coupon("G2", google: 0))}]");
		LeagueManager.Instance.StartCoroutine(info.LoadGiftData());
		Game.Frames(3);
		// The league gift with market flag 0 is left out, as for ordinary gifts.
		Assert.Equal(new[] { "G1" }, info.GetGiftList().Select(g => g.strCouponNumber));
	}

	[Fact]
	public void SoundAndLanguageAreChangedFromTheOptions()
	{
		// Tapped by their words: the first Off is the music's.
		var option = OpenOption();
		Assert.Null(Device.Type("OnClickOnButton Off"));
		Assert.False(OptionManager.GetBGMSound());
		// Only the music's Off was tapped, so effect sound stays on.
		Assert.True(Item<UIOptionRadioButton>(option, OptionType.OT_EffectSound).m_radioOn.GetOn());
		try
		{
			Assert.Null(Device.Type("OnClickButton Select"));
			Assert.Null(Device.Type("OnClickOnButton 한국어"));
			Assert.Null(Device.Type("Close"));
			// Thirty frames let the language change reach the open screen's labels.
			Game.Frames(30);

			Assert.Equal(rtDataEnum.TABLE.LanguageKorean, NonStopDataManager.GetLanguage());
			Assert.Equal(rtDataEnum.TABLE.LanguageKorean, LanguageCode.GetToTable());
			// The labels of the already open screen are re-localised in Korean.
			Assert.Equal("옵션", option.m_labelLocalize[0].text);
			Assert.Equal("언어", Item<UIOptionButton>(option, OptionType.OT_LangurageChange).m_labelOptionItemName.text);
			Assert.Equal("배경음악", Item<UIOptionRadioButton>(option, OptionType.OT_BackgroundSound).m_labelOptionItemName.text);
		}
		finally
		{
			// English is restored even on failure, since later tests compare against English
			// strings.
			NonStopDataManager.LoadLanguageData(rtDataEnum.TABLE.LanguageEnglish, true);
		}
	}

	static void Back()
	{
		// One frame lets the key's handling take effect.
		Device.Type("Escape");
		Game.Frames(1);
	}

	// What the host shows after each line: the popups, top first, the leads, the mode's screen and the
	// goods bar, with their words.
	[Fact]
	public void BackKeyClosesTheTopPopupThenAsksToQuit_AndTheScreenShowsIt()
	{
		Game.Load("12_Campsite");
		Device.Type("OpenOption");
		Game.Frames(1);
		// The top line names the popup and shows the version string and the guest account.
		Assert.StartsWith("[UIOption] a.01.001.000.0000 | guest", Device.Screen());
		Back();
		Assert.Null(PopUpManager.Instance.GetTopPopUpUI());

		// With no popup open the back key asks to quit.
		Back();
		Assert.Equal("$strKey_UI_Message_Application_Quit_Question".ToLocalize(), Message());
		// The quit only happens on Yes; asking does not set the quitting flag.
		Assert.False(Engine.IsQuitting);
		// Under it, the campsite's first lead for a new player, the campsite's own screen, and the
		// goods bar.
		string[] screen = Device.Screen().Split('\n');
		// Screen lines run from the top popup down: the quit question, the tutorial lead, the
		// campsite's own screen, then the goods bar.
		Assert.Equal("[UIMessageBox] Quit | Quit the game? | Yes | No", screen[0]);
		Assert.StartsWith("[UITutorialLead] Welcome to the campsite!", screen[1]);
		Assert.StartsWith("[UICampsiteMode] Day 1 | Guardians | Inventory | Campsite | Skills | Artifacts", screen[2]);
		Assert.Equal("[UIMenuGoods] 0 | 0 | 0 | 0.0% | Lv.1", screen[3]);
	}

	/// <summary>
	/// With null, no patch file is served and the check fails. The same version leaves the title
	/// open; a higher second or third field holds it.
	/// </summary>
	[Theory]
	[InlineData(null, false)]
	[InlineData("a.01.001.000.0000", false)]
	[InlineData("a.02.001.000.0000", true)]
	[InlineData("a.01.002.000.0000", true)]
	public void PatchWithANewerSeasonOrStoreVersionHoldsTheTitle(string strVersion, bool bHeld)
	{
		if (strVersion != null)
			Serve(PatchManager.NONSTOP_PATCH_URL, $"{{\"nonstop_android_version\": \"{strVersion}\"}}");
		Game.Load("01_Title");
		// 900 frames at the default 1/30 s is 30 seconds for the title's checks to finish.
		Game.Frames(30 * 30);

		// The start button is hidden exactly when the title is held.
		Assert.Equal(!bHeld, UnityEngine.Object.FindObjectOfType<TitleManager>().m_objGameStart.activeSelf);
		if (bHeld)
			Assert.Equal("$strKey_UI_Message_AppVersionUpdate_Description".ToLocalize(), Message());
	}

	[Fact]
	public void OfflineDownloadsLeaveTheGameAsItWas()
	{
		// No file is served in this test, so every download fails.
		var option = OpenOption();
		double gem = m_Info.GetGem();
		Submit(option, "C1");
		Assert.Equal("$strKey_UI_Coupon_Error_Network".ToLocalize(), Message());
		Assert.False(m_Info.IsUsedCouponNumber("C1"));
		Assert.Equal(gem, m_Info.GetGem());

		PopUpManager.Instance.StartCoroutine(m_Info.LoadGiftData());
		Game.Frames(3);
		Assert.False(m_Info.IsNewGiftItem());
		// With the league download failed, no league is set.
		Assert.Null(LeagueManager.Instance.GetLeagueData());
	}

	[Fact]
	public void CheatKeyTypedAsACouponOpensTheEventReward()
	{
		var option = OpenOption();
		// Text with "@" is tried as a cheat key; a wrong key shows a fixed Korean message and
		// opens nothing.
		Submit(option, "wrong@key");
		Assert.Equal("잘못 입력하셨습니다.", Message());
		Assert.False(CheatManager.Instance.IsOpenCheat(CHEAT_TYPE.CT_EventReward));

		Submit(option, "event@nonstop");
		Assert.True(CheatManager.Instance.IsOpenCheat(CHEAT_TYPE.CT_EventReward));
	}

	[Fact]
	public void SocialTestScreenButtonsAnswerWithoutSignIn()
	{
		// The screen's scene, entered with the save loaded, and its buttons tapped.
		Game.Load("SocialTest");
		var test = UnityEngine.Object.FindObjectOfType<SocialTestManager>();
		// Twenty seconds of frames let the test screen's start-up finish before its buttons are
		// tapped.
		Game.Frames(30 * 20);

		Assert.Null(Device.Type("OnClickLogin"));
		Assert.Null(Device.Type("OnClickLeaderBoardScoreUp"));
		Assert.Null(Device.Type("OnClickSave"));
		for (int i = 0; i < 30; i++)
			Device.Type("OnClickChangeRandomData");

		// One score-up tap moves the shown score to 1.
		Assert.Equal("1", test.m_labelScore.text);
		Assert.Contains("Success : False", test.m_UILogConsole.m_label.text);
		// Splitting on "Change" yields one more piece than there are matches, so 30 taps must log
		// exactly 30 lines.
		Assert.Equal(30, test.m_UILogConsole.m_label.text.Split("Change").Length - 1);
	}

	[Fact]
	public void AdsTestButtonPlaysAnAdOnlyWhenOneIsReady()
	{
		Game.Load("ADSTest");
		DateTime next = m_Info.GetADSNexADSRewardTime();
		// With no ad ready, tapping writes nothing to the console and leaves the next reward time
		// unchanged.
		Assert.Equal("", Game.Logged(() => Device.Type("OpenADSReward")));
		Assert.Equal(next, m_Info.GetADSNexADSRewardTime());

		// The flag is static, so the finally block resets it for later tests.
		UnityEngine.Advertisements.Advertisement.TestAdReady = true;
		try
		{
			// Readiness is re-checked so the manager sees the ad that is now ready before the tap.
			AdsManager.Instance.ForceCheckAds();
			Device.Type("OpenADSReward");
			Assert.True(m_Info.GetADSNexADSRewardTime() > DateTime.Now);
		}
		finally
		{
			UnityEngine.Advertisements.Advertisement.TestAdReady = false;
		}
	}

	[Fact]
	public void DebugStringAndFrameCounterAndAwsFormShowWhatTheyAreGiven()
	{
		TestDebug.SetDebugString("one");
		TestDebug.SetDebugString("two");
		// Each string is appended after a newline, which gives the leading line break.
		Assert.Equal("\none\ntwo", Top<UIDebugString>().m_labelDebugString.text);

		var fps = Game.Blank<TestDebug>();
		Game.Frames(30);
		// Thirty frames of 1/30 s each read as exactly 30 frames a second.
		Assert.Equal("30.00 FPS", fps.m_CheckFrameLabel.text);

		Game.Load("AWSTest");
		Assert.Null(Device.Type("m_inputNickName=Hero"));
		// Submitting writes the typed field's name and value to the console.
		Assert.Contains("m_inputNickName: Hero", Game.Logged(() => Device.Type("OnSumbit")));
	}
}
