// The device (the player's part): a typed line is a key pressed for one frame (Escape, W, Delete,
// F1, Mouse0 ...; Mouse0 x y clicks at that screen point), text typed into the input field of that
// name (field=text), a tap on the handler it names, or a tap on what shows the words after the
// handler's name (Handler words); the screen on top takes them first, as a finger would reach it.
// What the screen shows is given as text: the open popups, top first, a tutorial's lead, the game
// mode's UI and the goods bar, with the words of their visible labels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Device
{
	// Keys and buttons pressed in the last frame, released in the next.
	static readonly List<Action> s_listRelease = new List<Action>();

	// Does what the line says; what it couldn't find to act on, or null.
	public static string Type(string strLine)
	{
		KeyCode key;
		int nSplit = strLine.IndexOf('=');
		int nSpace = strLine.IndexOf(' ');
		string[] words = strLine.Split(' ');
		Vector3? point = words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y) ? new Vector3(x, y, 0f) : (Vector3?)null;
		if (words[0].StartsWith("Mouse") && int.TryParse(words[0].Substring(5), out int nButton) && (words.Length == 1 || point != null))
		{
			if (point != null)
				Input.mousePosition = point.Value;
			Input.PressMouseButton(nButton);
			s_listRelease.Add(() => Input.ReleaseMouseButton(nButton));
		}
		else if (Enum.TryParse(strLine, out key))
		{
			Input.PressKey(key);
			s_listRelease.Add(() => Input.ReleaseKey(key));
		}
		else if (nSplit > 0 && (nSpace < 0 || nSpace > nSplit))
		{
			UIInput input = OnScreen<UIInput>().FirstOrDefault(field => field.name == strLine.Substring(0, nSplit));
			if (input == null)
				return "no field " + strLine.Substring(0, nSplit);
			input.value = strLine.Substring(nSplit + 1);
		}
		else if (nSpace > 0)
		{
			string strWords = strLine.Substring(nSpace + 1);
			Transform[] shown = Shown(strWords).ToArray();
			if (shown.Length == 0)
				return "nothing shows " + strWords;
			if (!shown.Any(tapped => Tap(strLine.Substring(0, nSpace), tapped)))
				return "no object holds " + strLine.Substring(0, nSpace) + " at " + strWords;
		}
		else if (!OnScreen<MonoBehaviour>().Any(behaviour => Call(behaviour, strLine, null)))
			return "no object holds " + strLine;
		return null;
	}

	// A frame, after which the keys pressed in it are released.
	public static void Frame(float fDeltaTime)
	{
		Engine.Frame(fDeltaTime);
		List<Action> listRelease = new List<Action>(s_listRelease);
		s_listRelease.Clear();
		listRelease.ForEach(release => release());
	}

	// The live scripts of the type, the top popup's first, then the rest of the scene's.
	static IEnumerable<T> OnScreen<T>() where T : Component
	{
		UIPopUp top = PopUpManager.Instance != null ? PopUpManager.Instance.GetTopPopUpUI() : null;
		IEnumerable<T> onTop = top != null ? top.GetComponentsInChildren<T>() : new T[0];
		return onTop.Concat(Object.FindObjectsOfType<T>().Except(onTop));
	}

	// What shows the words, on the screen on top first: the visible labels whose text is the words,
	// then those whose text holds them, then the objects without a label whose name holds them.
	static IEnumerable<Transform> Shown(string strWords)
	{
		UILabel[] labels = OnScreen<UILabel>().Where(Visible).ToArray();
		return labels.Where(label => label.text == strWords).Concat(labels.Where(label => label.text.Contains(strWords))).Select(label => label.transform)
			.Concat(OnScreen<Transform>().Where(shown => shown.GetComponent<UILabel>() == null && shown.name.Contains(strWords))).Distinct();
	}

	// A tap on what is shown: from it up through its parents, the first script that holds the handler
	// takes it, as the NGUI button there would call it. The first of what shows the words that leads
	// to the handler takes the tap.
	static bool Tap(string strHandler, Transform shown)
	{
		for (Transform transform = shown; transform != null; transform = transform.parent)
			if (transform.GetComponents<MonoBehaviour>().Any(behaviour => Call(behaviour, strHandler, shown)))
				return true;
		return false;
	}

	// Calls the named handler (its class's or a base's) on the script if it holds it enabled, as a
	// button's onClick would: one that takes no arguments, or the object tapped (NGUI's button message),
	// or, on a tap on what is shown, one whose parameter is a component met on the way up from it (a
	// tab). What it throws is logged, as the engine logs it, and play goes on.
	static bool Call(MonoBehaviour behaviour, string strHandler, Transform shown)
	{
		Func<ParameterInfo, object> argument = p => p.HasDefaultValue ? p.DefaultValue
			: p.ParameterType == typeof(GameObject) ? (shown ?? behaviour.transform).gameObject
			: shown != null && typeof(Component).IsAssignableFrom(p.ParameterType) ? shown.GetComponentInParent(p.ParameterType) : null;
		MethodInfo method = null;
		for (Type type = behaviour.GetType(); type != null && method == null; type = type.BaseType)
			method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(m => m.Name == strHandler && m.GetParameters().All(p => argument(p) != null || p.HasDefaultValue));
		if (method == null || !behaviour.enabled)
			return false;
		try
		{
			if (method.Invoke(behaviour, method.GetParameters().Select(argument).ToArray()) is IEnumerator routine)
				behaviour.StartCoroutine(routine);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
		return true;
	}

	// What is on top of the screen, a line each: the open popups, top first, a tutorial's lead that
	// waits for a tap, the game mode's UI (the campsite's, or the battle's with the modes beside it),
	// and the goods bar, with the words of their visible labels; where there are none (the title, the
	// tools), the screen's, and where it shows no words, the names of its live root objects.
	public static string Screen()
	{
		List<string> listTop = Object.FindObjectsOfType<UIPopUp>().Where(popup => popup.IsOpened()).OrderByDescending(popup => popup.GetDepth()).Select(Line).ToList();
		listTop.AddRange(Object.FindObjectsOfType<UITrainingMode>().Where(training => training.GetActive()).Select(Line));
		listTop.AddRange(Object.FindObjectsOfType<UITutorialLead>().Where(lead => lead.IsActive()).Select(Line));
		UIMode[] modes = Object.FindObjectsOfType<UIMode>().Where(mode => !(mode is UITutorialLead)).ToArray();
		if (modes.Length > 0)
			listTop.Add("[" + modes[0].GetType().Name + "] " + string.Join(" | ", new[] { Words(modes.SelectMany(mode => mode.GetComponentsInChildren<UILabel>())) }.Concat(modes.SelectMany(Parts)).Where(words => words.Length > 0)));
		listTop.AddRange(Object.FindObjectsOfType<UIMenuGoods>().Select(Line));
		if (listTop.Count > 0)
			return string.Join("\n", listTop);
		string strWords = Words(Object.FindObjectsOfType<UILabel>());
		return "[screen] " + (strWords.Length > 0 ? strWords : string.Join(" | ", UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().Where(root => root.activeInHierarchy).Select(root => root.name)));
	}

	static string Line(MonoBehaviour ui)
	{
		return "[" + ui.GetType().Name + "] " + Words(ui.GetComponentsInChildren<UILabel>());
	}

	// The parts of a mode's UI that show with no words (a button drawn as an image): the names of its
	// objects that are shown and hold no label.
	static IEnumerable<string> Parts(UIMode mode)
	{
		return mode.GetType().GetFields().Select(field => field.GetValue(mode) as GameObject)
			.Where(part => part != null && part.activeInHierarchy && part.GetComponentInChildren<UILabel>() == null).Select(part => part.name);
	}

	static string Words(IEnumerable<UILabel> labels)
	{
		return string.Join(" | ", labels.Where(Visible).Select(label => label.text.Replace("\n", " ")));
	}

	static bool Visible(UILabel label)
	{
		return label.alpha > 0f && !string.IsNullOrEmpty(label.text);
	}
}
