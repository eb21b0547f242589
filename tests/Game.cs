using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using nonstopCommon.Data.Engine;
using UnityEngine;
using Object = UnityEngine.Object;

// The tests' common start: a fresh engine and an empty save folder, the host's scenes and engine
// assets, the shipped data loaded as the title loads it, and the player's game info initialised (a new
// save); and the tests' shared means: frames, scene loads, the console's log and blank objects.
public static class Game
{
	public static PlayerGameInfo NewPlayer()
	{
		return Start(Path.Combine(Path.GetTempPath(), "nonstop-game-" + Guid.NewGuid().ToString("N")));
	}

	// Starts the game on the save folder given, as the next start after a run that saved there.
	public static PlayerGameInfo Start(string strSaveDir)
	{
		Engine.Reset();
		Engine.SceneLoader = Scenes.Load;
		Engine.Prefabs = Assets.Load;
		Resources.ProjectRoot = RepositoryRoot();
		Directory.CreateDirectory(strSaveDir);
		Application.persistentDataPath = strSaveDir;
		Engine.Frame();
		LoadData();
		PlayerGameInfo info = UnitySingleton<PlayerGameInfo>.Instance;
		info.Init();
		info.m_bTitleLoaded = true;
		return info;
	}

	// The shipped Assets folder, wherever the tests were built.
	static string RepositoryRoot([CallerFilePath] string strPath = "")
	{
		return Path.GetDirectoryName(Path.GetDirectoryName(strPath));
	}

	// The game keeps its tables for the whole process; a library test may have put another data
	// method in the manager, and then they are loaded again.
	static void LoadData()
	{
		if (NonStopDataManager.GetMethod() == null || !NonStopDataManager.GetMethod().m_isLoaded)
		{
			typeof(NonStopDataManager).GetField("s_bLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
			typeof(NonStopDataManager).GetField("s_nLoadedLanguageVersion", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
			theManagerData.Instance.Init(new rtDataMethod());
		}
		NonStopDataManager.LoadDataVersion();
		NonStopDataManager.LoadBuildDataVersion();
		NonStopDataManager.LoadLocal();
		if (NonStopDataManager.GetLanguage() != rtDataEnum.TABLE.LanguageEnglish)
			NonStopDataManager.LoadLanguageData(rtDataEnum.TABLE.LanguageEnglish, true);
	}

	// Runs n frames of dt seconds each, as the host runs them.
	public static void Frames(int n, float dt = 1f / 30f)
	{
		for (int i = 0; i < n; i++) Device.Frame(dt);
	}

	// Loads a scene as the game does and runs the frame it takes effect on.
	public static void Load(string strScene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(strScene);
		Engine.Frame();
	}

	// What the engine writes to the console (logs, errors, exceptions) while the action runs.
	public static string Logged(Action action)
	{
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out, stderr = Console.Error;
		Console.SetOut(log);
		Console.SetError(log);
		try { action(); }
		finally { Console.SetOut(stdout); Console.SetError(stderr); }
		return log.ToString();
	}

	// A blank object holding T (under the owner, if given), its references filled as the host fills a
	// scene's before it wakes.
	public static T Blank<T>(Component owner = null) where T : Component => (T)Blank(typeof(T), owner);

	static Component Blank(Type type, Component owner)
	{
		GameObject go = new GameObject(type.Name);
		go.SetActive(false);
		if (owner != null) go.transform.parent = owner.transform;
		Component component = go.AddComponent(type);
		Scenes.Fill(component);
		go.SetActive(true);
		return component;
	}
}
