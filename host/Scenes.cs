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
		{ "03_InGame", new[] { typeof(GamePlayManager), typeof(CameraManager) } },
		{ "04_UI_InGame", new[] { typeof(UIManager), typeof(PopUpManager) } },
		{ "Map Tool", new[] { typeof(MapToolManager), typeof(LevelInfoToolManager) } },
		{ "Character Tool", new[] { typeof(CharacterToolManager) } },
	};

	const int PLACEHOLDER_DEPTH = 2;

	public static void Load(string strScene, LoadSceneMode mode)
	{
		Type[] types;
		if (!s_dicScene.TryGetValue(strScene, out types))
			types = new[] { typeof(TerrainManager) };

		// Built inactive and then switched on, so Awake and OnEnable see the references filled.
		List<GameObject> listRoot = new List<GameObject>();
		foreach (Type type in types)
		{
			GameObject root = new GameObject(type.Name);
			root.SetActive(false);
			Fill(root.AddComponent(type), 0);
			listRoot.Add(root);
		}
		foreach (GameObject root in listRoot)
			root.SetActive(true);
	}

	static void Fill(Component component, int nDepth)
	{
		for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.IsNotSerialized || field.GetValue(component) != null)
					continue;
				Type fieldType = field.FieldType;
				if (fieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(fieldType.GetElementType()))
					field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
				else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) && typeof(UnityEngine.Object).IsAssignableFrom(fieldType.GetGenericArguments()[0]))
					field.SetValue(component, Activator.CreateInstance(fieldType));
				else if (typeof(UnityEngine.Object).IsAssignableFrom(fieldType))
					field.SetValue(component, Placeholder(fieldType, field.Name, component.transform, nDepth));
			}
		}
	}

	static UnityEngine.Object Placeholder(Type type, string strName, Transform parent, int nDepth)
	{
		if (type == typeof(GameObject) || type == typeof(Transform) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
		{
			GameObject obj = new GameObject(strName);
			obj.transform.SetParent(parent, false);
			if (type == typeof(GameObject))
				return obj;
			if (type == typeof(Transform))
				return obj.transform;
			Component component = obj.AddComponent(type);
			// The game's own components hold references of their own.
			if (nDepth < PLACEHOLDER_DEPTH && type.Assembly == typeof(TitleManager).Assembly)
				Fill(component, nDepth + 1);
			return component;
		}
		ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
		return constructor != null && !type.IsAbstract ? (UnityEngine.Object)constructor.Invoke(null) : null;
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
