// Stand-in for the Unity engine's scene management: a load hands the scene's name to Engine.SceneLoader
// (set by the host) at the start of the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string m_Name;
		public string name => m_Name;
		public bool isLoaded => m_Name != null && SceneManager.s_Loaded.Contains(m_Name);
		// The root objects of the loaded scenes (one set for them all), not those kept on load.
		public GameObject[] GetRootGameObjects() => Engine.s_Objects.Where(go => go.transform.m_Parent is null && !go.m_KeepOnLoad && !go.m_Destroyed).ToArray();
	}

	public static class SceneManager
	{
		internal static readonly List<string> s_Loaded = new List<string>();
		static string s_Active = "";
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation();
			s_Pending.Add((sceneName, mode, op));
			return op;
		}

		public static Scene GetActiveScene() => new Scene { m_Name = s_Active };
		public static Scene GetSceneByName(string name) => new Scene { m_Name = name };
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			s_Active = scene.name;
			return true;
		}

		// Single mode drops every root object not kept with DontDestroyOnLoad, then the host builds the scene.
		internal static void LoadPending()
		{
			var pending = s_Pending.ToArray();
			s_Pending.Clear();
			foreach (var (name, mode, op) in pending)
			{
				if (mode == LoadSceneMode.Single)
				{
					foreach (var go in Engine.s_Objects.ToArray())
						if (go.transform.m_Parent is null && !go.m_KeepOnLoad) Engine.DestroyNow(go);
					s_Loaded.Clear();
				}
				s_Loaded.Add(name);
				Engine.SceneLoader?.Invoke(name, mode);
				if (mode == LoadSceneMode.Single) s_Active = name;
				op.m_Done = true;
			}
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Loaded.Clear();
			s_Active = "";
		}
	}
}
