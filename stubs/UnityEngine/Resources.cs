// Stand-in for the Unity engine's Resources: reads the project's Resources folders (every folder named
// Resources under <ProjectRoot>/Assets). Text and binary files load as TextAssets; a prefab is the
// host's blank placeholder (Engine.Prefabs); any other asset is not there (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_Bytes;
		public byte[] bytes => m_Bytes;
	}

	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".bytes", ".txt", ".xml", ".json" };
		static string s_Root;
		static string[] s_Folders;

		// The folder holding Assets: found walking up from the current directory, then from the program's; may be set.
		public static string ProjectRoot
		{
			get => s_Root ??= FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
			set { s_Root = value; s_Folders = null; }
		}

		static string FindRoot(string dir)
		{
			for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return d.FullName;
			return null;
		}

		static string[] Folders => s_Folders ??= ProjectRoot == null ? new string[0] :
			Directory.GetDirectories(Path.Combine(ProjectRoot, "Assets"), "Resources", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal).ToArray();

		static TextAsset Read(string file) => new TextAsset { m_Name = Path.GetFileNameWithoutExtension(file), m_Bytes = File.ReadAllBytes(file) };

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (var folder in Folders)
					foreach (var ext in s_TextExtensions)
					{
						var file = Path.Combine(folder, path + ext);
						if (File.Exists(file)) return Read(file);
					}
			return systemTypeInstance.IsAssignableFrom(typeof(GameObject)) ? Prefabs(path).FirstOrDefault() : null;
		}

		static GameObject[] Prefabs(string path) => Engine.Prefabs?.Invoke(path) ?? new GameObject[0];

		public static Object[] LoadAll(string path)
		{
			var list = new List<Object>();
			foreach (var folder in Folders)
			{
				var dir = Path.Combine(folder, path);
				if (Directory.Exists(dir))
					list.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => s_TextExtensions.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal).Select(Read));
			}
			list.AddRange(Prefabs(path.TrimEnd('/') + "/"));
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Done = true };
	}
}
