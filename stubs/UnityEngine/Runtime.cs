// Stand-in for the Unity engine's runtime services: Time, Input (fed by the host), Application,
// Screen, SystemInfo, PlayerPrefs (a JSON file), Debug (the console) and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get => s_TimeScale; set => s_TimeScale = value; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * s_TimeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			frameCount = 0;
			deltaTime = unscaledDeltaTime = time = 0f;
			s_TimeScale = 1f;
		}
	}

	// The host presses keys and buttons for the next frame; they clear when it ends.
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly HashSet<int> s_MouseDown = new HashSet<int>(), s_MouseUp = new HashSet<int>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }
		public static void PressKey(KeyCode key) => s_Down.Add(key);
		public static void ReleaseKey(KeyCode key) => s_Up.Add(key);
		public static void PressMouseButton(int button) => s_MouseDown.Add(button);
		public static void ReleaseMouseButton(int button) => s_MouseUp.Add(button);
		public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;

		/// <summary>
		/// A key counts as held only on the frame it was pressed, since EndFrame clears it; in
		/// Unity GetKey stays true on every frame until the key is released.
		/// </summary>
		public static bool GetKey(KeyCode key) => s_Down.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
		public static bool GetMouseButtonDown(int button) => s_MouseDown.Contains(button);
		public static bool GetMouseButtonUp(int button) => s_MouseUp.Contains(button);
		/// <summary>
		/// An axis reads exactly what the host set for this frame, with no smoothing, and 0 on any
		/// other frame; Unity smooths axis values and throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			s_MouseDown.Clear();
			s_MouseUp.Clear();
			s_Axes.Clear();
		}
	}

	public enum KeyCode { None, Delete, E, R, W, Z, Alpha0, Alpha6, Alpha7, Alpha8, Alpha9, F1, F2, F3, F4, F5, F6, F7, F8, Escape, Home, Menu, LeftAlt }

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public enum SystemLanguage { ChineseSimplified, ChineseTraditional, English, Indonesian, Korean, Russian, Vietnamese }

	public static class Application
	{
		static string s_DataPath;
		internal static bool s_Playing;

		// The host's data folder: NONSTOP_DATA_DIR, else a NonStop folder in the user's local application data.
		// Tests may point it elsewhere; PlayerPrefs then reload from there.
		public static string persistentDataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					var env = Environment.GetEnvironmentVariable("NONSTOP_DATA_DIR");
					persistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NonStop") : env;
				}
				return s_DataPath;
			}
			set
			{
				Directory.CreateDirectory(value);
				s_DataPath = value;
				PlayerPrefs.s_Prefs = null;
			}
		}

		public static bool isPlaying => s_Playing;
		/// <summary>
		/// The platform, language and bundle identifier are fixed here, whereas Unity reports the
		/// running device and app.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static string bundleIdentifier => "com.example.nonstop";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Does nothing here; Unity opens the link.
		/// </summary>
		public static void OpenURL(string url) { }

		// Sends OnApplicationQuit, saves PlayerPrefs and tells the host to stop.
		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			Engine.IsQuitting = true;
			s_Playing = false;
		}
	}

	public enum ScreenOrientation { AutoRotation }

	public static class Screen
	{
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Both values are fixed here; Unity reads them from the device.
		/// </summary>
		public static string deviceUniqueIdentifier => "00000000000000000000000000000001";
		public static string operatingSystem => "Android OS 7.0 / API-24";
	}

	// Kept as JSON in PlayerPrefs.json under Application.persistentDataPath; Save writes the file.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> s_Prefs;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_Prefs == null)
				{
					var path = FilePath;
					s_Prefs = new Dictionary<string, object>();
					if (File.Exists(path))
						foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
							s_Prefs[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value : p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
				}
				return s_Prefs;
			}
		}

		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) => Prefs.Remove(key);
		public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine("[Log] " + message);
		public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
		public static void LogError(object message) => Console.Error.WriteLine("[Error] " + message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("[Exception] " + exception);
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
	}

	// Reads public and [SerializeField] fields, as the engine's serializer does.
	public static class JsonUtility
	{
		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type) =>
				type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))).Cast<MemberInfo>().ToList();
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };
		public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, s_Settings);
	}
}
