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
	// A name not listed is a stage's map scene.
	static readonly Dictionary<string, Type[]> s_dicScene = new Dictionary<string, Type[]>
	{
		{ "01_Title", new[] { typeof(TitleManager), typeof(PopUpManager) } },
		{ "02_Loading_InGame", new[] { typeof(LoadingManager) } },
		{ "12_Campsite", new[] { typeof(CampsiteManager), typeof(PopUpManager) } },
		{ "03_InGame", new[] { typeof(CameraManager), typeof(GamePlayManager) } },
		{ "04_UI_InGame", new[] { typeof(UIManager), typeof(PopUpManager) } },
		{ "Map Tool", new[] { typeof(MapToolManager), typeof(LevelInfoToolManager) } },
		{ "Character Tool", new[] { typeof(CharacterToolManager) } },
	};

	const int PLACEHOLDER_DEPTH = 3;

	public static void Load(string strScene, LoadSceneMode mode)
	{
		Type[] types;
		if (!s_dicScene.TryGetValue(strScene, out types))
			types = new[] { typeof(TerrainManager) };

		// Built inactive and then switched on, so Awake and OnEnable see the references filled; a
		// reference to one of the scene's root components points at it.
		List<Component> listRoot = new List<Component>();
		foreach (Type type in types)
		{
			GameObject root = new GameObject(type.Name);
			root.SetActive(false);
			listRoot.Add(root.AddComponent(type));
		}
		s_listSceneRoot = listRoot;
		foreach (Component component in listRoot)
			Fill(component, component, 0);
		s_listSceneRoot = new List<Component>();
		foreach (Component component in listRoot)
			component.gameObject.SetActive(true);
	}

	static List<Component> s_listSceneRoot = new List<Component>();

	// Fills a blank object's references as a scene's are filled.
	public static void Fill(Component component)
	{
		Fill(component, component, 0);
	}

	// Fills the serialized references of a component (or of a plain serializable class it holds) that
	// are still empty: a component already on the owner's object, else a blank child holding one.
	static void Fill(object target, Component owner, int nDepth)
	{
		for (Type type = target.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type fieldType = field.FieldType;
				object value = field.GetValue(target);
				if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField))) || field.IsNotSerialized || (value is UnityEngine.Object obj ? obj != null : value != null))
					continue;
				if (fieldType.IsArray && (typeof(UnityEngine.Object).IsAssignableFrom(fieldType.GetElementType()) || fieldType.GetElementType().IsSerializable))
					field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
				else if (fieldType == typeof(GameObject))
					field.SetValue(target, Child(owner, field.Name));
				else if (fieldType == typeof(Transform))
					field.SetValue(target, Child(owner, field.Name).transform);
				// Actors are spawned at run time, so a reference to one stays empty.
				else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && !typeof(Unit).IsAssignableFrom(fieldType))
				{
					Component component = owner.GetComponent(fieldType) ?? s_listSceneRoot.Find(root => fieldType.IsInstanceOfType(root));
					if (component == null)
					{
						component = Child(owner, field.Name).AddComponent(fieldType);
						if (nDepth < PLACEHOLDER_DEPTH)
							Fill(component, component, nDepth + 1);
					}
					field.SetValue(target, component);
				}
				else if (fieldType.IsClass && fieldType.IsSerializable && fieldType.Assembly == typeof(TitleManager).Assembly && !fieldType.IsSubclassOf(typeof(Delegate)) && fieldType.GetConstructor(Type.EmptyTypes) != null)
				{
					value = Activator.CreateInstance(fieldType);
					field.SetValue(target, value);
					Fill(value, owner, nDepth);
				}
			}
		}
	}

	static GameObject Child(Component owner, string strName)
	{
		GameObject obj = new GameObject(strName);
		obj.transform.SetParent(owner.transform, false);
		return obj;
	}

	// Calls the named handler on the first live object that holds it, as a button's onClick would.
	public static bool Tap(string strHandler)
	{
		foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			MethodInfo method = behaviour.GetType().GetMethod(strHandler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || !behaviour.enabled)
				continue;
			object result = method.Invoke(behaviour, method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray());
			if (result is IEnumerator routine)
				behaviour.StartCoroutine(routine);
			return true;
		}
		return false;
	}
}
