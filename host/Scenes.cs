// The engine's part in loading a scene: the scenes aren't in the tree, so each is built from the root
// components the code says it holds, and their serialized references get blank placeholder objects,
// as missing art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using NonStopTool;

public static class Scenes
{
	// A scene's root objects: one holding each script (or scripts), and a blank one for each name
	// (found by it, and the object that a reference of that name points at). The popups open under the
	// UI's root. The sample scene is named after its GUI's title, and each test screen's script sits
	// on its UI's root. A name not listed is a stage's map scene: as the game loads it, with the
	// terrain manager that loads the stage's play and UI scenes; laid under the map tool (additively),
	// the map's ground alone.
	static readonly Type[] s_UIRoot = { typeof(PopUpManager), typeof(UIRoot) };

	// The test screens work on the game's loaded save (PlayerGameInfo), so each is entered from the
	// game's start once the title has loaded it, as a developer enters it.
	public static readonly string[] TestScreens = { "SocialTest", "ADSTest", "AWSTest" };
	static readonly Dictionary<string, object[]> s_dicScene = new Dictionary<string, object[]>
	{
		{ "01_Title", new object[] { typeof(TitleManager), s_UIRoot } },
		{ "02_Loading_InGame", new object[] { typeof(LoadingManager) } },
		{ "12_Campsite", new object[] { typeof(CampsiteManager), s_UIRoot } },
		{ "03_InGame", new object[] { typeof(CameraManager), typeof(GamePlayManager) } },
		{ "04_UI_InGame", new object[] { typeof(UIManager), s_UIRoot } },
		{ "Map Tool", new object[] { typeof(MapToolManager), typeof(LevelInfoToolManager), typeof(UICamera), "Spawn" } },
		{ "Character Tool", new object[] { typeof(CharacterToolManager) } },
		{ "FT FreeSample DEMO", new object[] { typeof(SampleSceneGUI_1), typeof(move), new[] { typeof(Camera), typeof(Animation) }, new[] { typeof(animation), typeof(Animation) }, typeof(StopCAM), "BG", typeof(VisibleBG) } },
		{ "SocialTest", new object[] { s_UIRoot.Append(typeof(SocialTestManager)).ToArray() } },
		{ "ADSTest", new object[] { s_UIRoot.Append(typeof(ADSTestManager)).ToArray() } },
		{ "AWSTest", new object[] { s_UIRoot.Append(typeof(AWSTest)).ToArray() } },
	};

	public static void Load(string strScene, LoadSceneMode mode)
	{
		object[] entries;
		if (!s_dicScene.TryGetValue(strScene, out entries))
			entries = mode == LoadSceneMode.Single ? new object[] { typeof(TerrainManager) } : new object[] { strScene };

		// Built inactive and then switched on, so Awake and OnEnable see the references filled; a
		// reference to one of the scene's root components points at it.
		List<GameObject> listRoot = new List<GameObject>();
		foreach (object entry in entries)
		{
			Type[] types = entry as Type[] ?? (entry is Type type ? new[] { type } : new Type[0]);
			GameObject root = new GameObject(entry as string ?? types[0].Name);
			root.SetActive(false);
			s_listSceneRoot.AddRange(types.Length == 0 ? new Component[] { root.transform } : types.Select(script => root.AddComponent(script)));
			listRoot.Add(root);
		}
		foreach (Component component in s_listSceneRoot.ToArray())
			Fill(component);
		s_listSceneRoot.Clear();
		foreach (GameObject root in listRoot)
			root.SetActive(true);
	}

	static readonly List<Component> s_listSceneRoot = new List<Component>();

	// Fills a blank object's references as a scene's are filled.
	public static void Fill(Component component)
	{
		s_listFilling.Add(component.GetType());
		try { Fill(component, component); }
		finally { s_listFilling.RemoveAt(s_listFilling.Count - 1); }
	}

	// Fills the serialized references of a component (or of a plain serializable class it holds) that
	// are still empty: a prefab placeholder where Assets names one, a component already on the owner's
	// object, else a blank child holding one; arrays get the length that Assets gives them.
	static void Fill(object target, Component owner)
	{
		for (Type type = target.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type fieldType = field.FieldType;
				object value = field.GetValue(target);
				if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField))) || field.IsNotSerialized || (value is UnityEngine.Object obj ? obj != null : value != null))
					continue;
				GameObject prefab = Assets.Referenced(target.GetType(), field.Name);
				if (fieldType.IsArray)
				{
					Type elementType = fieldType.GetElementType();
					if (!typeof(UnityEngine.Object).IsAssignableFrom(elementType) && !elementType.IsSerializable)
						continue;
					Type[] elementTypes = Assets.Elements(target.GetType(), field.Name) ?? Enumerable.Repeat(elementType, Assets.Length(target.GetType(), field.Name)).ToArray();
					Array array = Array.CreateInstance(elementType, elementTypes.Length);
					for (int i = 0; i < array.Length; i++)
						array.SetValue(Make(elementTypes[i], null, owner, field.Name), i);
					field.SetValue(target, array);
				}
				else if (prefab != null)
					field.SetValue(target, fieldType == typeof(GameObject) ? prefab : fieldType == typeof(Transform) ? prefab.transform : prefab.GetComponent(fieldType));
				else if (Placeholder(fieldType))
					field.SetValue(target, Existing(fieldType, target, owner, field.Name) ?? Make(fieldType, Assets.Part(target.GetType(), field.Name), owner, field.Name));
				else if (fieldType.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(fieldType))
					field.SetValue(target, Make(fieldType, null, owner, field.Name));
			}
		}
		Assets.Wire(target);
	}

	// A component that the owner's object holds (not the target itself), or a root of the scene; an
	// object, the blank root of the reference's name.
	static object Existing(Type type, object target, Component owner, string strName)
	{
		if (type == typeof(GameObject))
			return s_listSceneRoot.Find(root => root is Transform && root.name == strName)?.gameObject;
		if (!type.IsSubclassOf(typeof(Component)) || type == typeof(Transform))
			return null;
		Component component = owner.GetComponent(type);
		return component != null && component != target ? component : s_listSceneRoot.Find(root => type.IsInstanceOfType(root));
	}

	// Actors are spawned at run time, and an Animator plays art (a popup's open and close): a
	// reference to either stays empty.
	static bool Placeholder(Type type)
	{
		return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Unit).IsAssignableFrom(type) && type != typeof(Animator));
	}

	// The scripts of the blank children being filled: a placeholder holds no copy of itself, so a
	// reference to one of them from within stays empty.
	static readonly List<Type> s_listFilling = new List<Type>();

	// A new element for a field: a blank child holding the scripts (by default the field's own type),
	// filled; or a plain serializable class of the game's, filled; null for other types.
	static object Make(Type type, Type[] scripts, Component owner, string strName)
	{
		if (Placeholder(type))
		{
			scripts = scripts ?? (type == typeof(GameObject) ? new Type[0] : new[] { type });
			if (scripts.Any(s_listFilling.Contains))
				return null;
			GameObject child = Child(owner, strName);
			s_listFilling.AddRange(scripts);
			try
			{
				foreach (Component script in scripts.Select(script => child.AddComponent(script)).ToArray())
					Fill(script, script);
			}
			finally { s_listFilling.RemoveRange(s_listFilling.Count - scripts.Length, scripts.Length); }
			return type == typeof(GameObject) ? child : child.GetComponent(type);
		}
		if (type.IsClass && type.IsSerializable && type.Assembly == typeof(TitleManager).Assembly && !type.IsSubclassOf(typeof(Delegate)) && type.GetConstructor(Type.EmptyTypes) != null)
		{
			object value = Activator.CreateInstance(type);
			Fill(value, owner);
			return value;
		}
		return null;
	}

	static GameObject Child(Component owner, string strName)
	{
		GameObject obj = new GameObject(strName);
		obj.transform.SetParent(owner.transform, false);
		return obj;
	}
}
