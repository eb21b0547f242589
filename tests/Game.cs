using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using nonstopCommon.Data.Engine;
using UnityEngine;
using Object = UnityEngine.Object;

// The job tests' common start: a fresh engine and an empty save folder, the host's scenes, the shipped
// data loaded as the title loads it, and the player's game info initialised (a new save); and the
// tests' shared means: frames, scene loads, the console's log and the engine assets as blank prefabs.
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

	// Runs n frames of dt seconds each.
	public static void Frames(int n, float dt = 1f / 30f)
	{
		for (int i = 0; i < n; i++) Engine.Frame(dt);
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

	static GameObject s_Assets;

	// An engine asset (a prefab) that isn't in the tree: a blank object under a root kept out of play.
	// After the fill, its lists of labels, slots and icons still empty get six blank elements each.
	public static T Asset<T>(Action<T> fill = null) where T : Component => (T)Asset(typeof(T), c => fill?.Invoke((T)c));

	static Component Asset(Type type, Action<Component> fill = null)
	{
		if (s_Assets == null)
		{
			s_Assets = new GameObject("Assets");
			s_Assets.SetActive(false);
			Object.DontDestroyOnLoad(s_Assets);
		}
		Component asset = Blank(type, s_Assets.transform);
		fill?.Invoke(asset);
		foreach (Component part in asset.GetComponentsInChildren<Component>(true))
			foreach (FieldInfo field in part.GetType().GetFields())
			{
				Type element = field.FieldType.GetElementType();
				if (element == null || !typeof(Component).IsAssignableFrom(element) || element.IsAbstract || ((Array)field.GetValue(part))?.Length != 0)
					continue;
				Array list = Array.CreateInstance(element, 6);
				for (int i = 0; i < list.Length; i++)
					list.SetValue(new GameObject(field.Name) { transform = { parent = part.transform } }.AddComponent(element), i);
				field.SetValue(part, list);
			}
		return asset;
	}

	// A UI prefab in the game's UI resources under the name the code looks it up by: by default "UI_"
	// and the class name after "UI" (a popup is found by its id once the resources are read).
	public static T UIAsset<T>(string strName = null, Action<T> fill = null) where T : Component => (T)UIAsset(Asset(fill), strName);

	static Component UIAsset(Component asset, string strName = null)
	{
		UnitySingleton<ResourceManager>.Instance.m_UIPrefabResource.GetAllResource()[strName ?? "UI_" + asset.GetType().Name.Substring(2)] = asset.gameObject;
		return asset;
	}

	// Bare popups (and UI prefabs) in the UI resources, which are then read (they are read once).
	public static void Popups(params Type[] types)
	{
		foreach (Type type in types)
			UIAsset(Asset(type));
		UnitySingleton<ResourceManager>.Instance.m_UIPrefabResource.Init();
	}

	// The unit models and effects a battle's loading preloads, as bare prefabs.
	public static void Models()
	{
		ResourceManager res = UnitySingleton<ResourceManager>.Instance;
		foreach (string strName in new[] { "Hero_01", "Mon_Slime", "Mon_Goblin", "Mon_Orc", "Mon_GoldGolem", "Boss_OrcKing", "Boss_Dragon", "Pet_Wolf", "Pet_Fairy" })
			res.m_UnitPrefabResource.GetAllResource()[strName] = Asset<ModelControl>(model =>
			{
				model.gameObject.AddComponent<CapsuleCollider>();
				model.gameObject.AddComponent<SphereCollider>();
				model.gameObject.AddComponent<Animator>();
				model.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
			}).gameObject;
		foreach (string strName in new[] { "FX_UI_HollyBullet", "FX_UI_posion_active" })
			res.m_EffectResource.GetAllResource()[strName] = Asset<ManagedParticleRes>().gameObject;
	}
}
