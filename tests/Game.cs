using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using nonstopCommon.Data.Engine;
using UnityEngine;

// The job tests' common start: a fresh engine and an empty save folder, the host's scenes, the shipped
// data loaded as the title loads it, and the player's game info initialised (a new save).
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
}
