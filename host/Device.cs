// The device (the player's part): a typed line is a key pressed for one frame (Escape, W, Delete,
// F1, Mouse0 ...), text typed into the input field of that name (field=text), or a tap on the handler
// it names; the screen on top takes them first, as a finger would reach it. What the screen shows is
// given as text: the open popups, top first, a tutorial's lead, and the goods bar, with the words of
// their visible labels.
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
		if (strLine.StartsWith("Mouse") && int.TryParse(strLine.Substring(5), out int nButton))
		{
			Input.PressMouseButton(nButton);
			s_listRelease.Add(() => Input.ReleaseMouseButton(nButton));
		}
		else if (Enum.TryParse(strLine, out key))
		{
			Input.PressKey(key);
			s_listRelease.Add(() => Input.ReleaseKey(key));
		}
		else if (nSplit > 0)
		{
			UIInput input = OnScreen<UIInput>().FirstOrDefault(field => field.name == strLine.Substring(0, nSplit));
			if (input == null)
				return "no field " + strLine.Substring(0, nSplit);
			input.value = strLine.Substring(nSplit + 1);
		}
		else if (!Tap(strLine))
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

	// Calls the named handler (one that takes no arguments) on the first enabled script that holds
	// it, as a button's onClick would; what it throws is logged, as the engine logs it, and play goes on.
	static bool Tap(string strHandler)
	{
		foreach (MonoBehaviour behaviour in OnScreen<MonoBehaviour>())
		{
			MethodInfo method = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == strHandler && m.GetParameters().All(p => p.HasDefaultValue));
			if (method == null || !behaviour.enabled)
				continue;
			try
			{
				if (method.Invoke(behaviour, method.GetParameters().Select(p => p.DefaultValue).ToArray()) is IEnumerator routine)
					behaviour.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}
		return false;
	}

	// What is on top of the screen, a line each: the open popups, top first, a tutorial's lead that
	// waits for a tap, and the goods bar, with the words of their visible labels; where there are none
	// (the title, the tools), the screen's.
	public static string Screen()
	{
		List<MonoBehaviour> listTop = Object.FindObjectsOfType<UIPopUp>().Where(popup => popup.IsOpened()).OrderByDescending(popup => popup.GetDepth()).ToList<MonoBehaviour>();
		listTop.AddRange(Object.FindObjectsOfType<UITrainingMode>().Where(training => training.GetActive()));
		listTop.AddRange(Object.FindObjectsOfType<UITutorialLead>().Where(lead => lead.IsActive()));
		listTop.AddRange(Object.FindObjectsOfType<UIMenuGoods>());
		if (listTop.Count == 0)
			return "[screen] " + Words(Object.FindObjectsOfType<UILabel>());
		return string.Join("\n", listTop.Select(ui => "[" + ui.GetType().Name + "] " + Words(ui.GetComponentsInChildren<UILabel>())));
	}

	static string Words(IEnumerable<UILabel> labels)
	{
		return string.Join(" | ", labels.Where(label => label.alpha > 0f && !string.IsNullOrEmpty(label.text)).Select(label => label.text.Replace("\n", " ")));
	}
}
