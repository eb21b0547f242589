// Stand-in for the Unity engine's player loop: the live-object registry, lifecycle messages found by
// reflection, coroutine scheduling, animators stepped on game time, and deferred destruction. A host
// drives it one Frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		// Set by the host: builds the named scene's root objects.
		public static Action<string, LoadSceneMode> SceneLoader;
		// Set by the host: the blank placeholders of the prefabs at a Resources path (the one named, or
		// those in the folder named).
		public static Func<string, GameObject[]> Prefabs;
		public static bool IsQuitting { get; internal set; }

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

		public static void Frame(float deltaTime = 1f / 30f)
		{
			Application.s_Playing = !IsQuitting;
			Time.Advance(deltaTime);
			SceneManagement.SceneManager.LoadPending();
			foreach (var b in s_Behaviours.ToArray())
				if (b.m_Live && !b.m_Started)
				{
					b.m_Started = true;
					Call(b, "Start");
				}
			Each("Update");
			Resume(false);
			foreach (var animator in s_Objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<Animator>()))
				if (animator.enabled) animator.Update(Time.deltaTime);
			Each("LateUpdate");
			Each("OnGUI");
			Resume(true);
			Input.EndFrame();
			foreach (var d in s_Destroys.ToArray())
				if (d.time <= Time.time && s_Destroys.Remove(d)) DestroyNow(d.obj);
		}

		public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

		// For tests: drops every object without callbacks and puts time, input and scenes back to the start.
		public static void Reset()
		{
			foreach (var go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (var c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			SceneManagement.SceneManager.Reset();
			Input.EndFrame();
			Time.Reset();
			IsQuitting = false;
			Application.s_Playing = false;
		}

		internal static void Broadcast(string message, object arg = null)
		{
			foreach (var b in s_Behaviours.ToArray())
				if (b.m_Awoken && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) Call(b, message, arg);
		}

		static void Each(string message)
		{
			foreach (var b in s_Behaviours.ToArray())
				if (b.m_Started && b.m_Live) Call(b, message);
		}

		// The most-derived method of that name with at most one parameter, of any access, cached per type.
		internal static MethodInfo Message(Type type, string name)
		{
			if (!s_Messages.TryGetValue((type, name), out var m))
			{
				for (var t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
				s_Messages[(type, name)] = m;
			}
			return m;
		}

		// Calls a message if the behaviour declares it; an exception is logged and the caller goes on.
		internal static bool Send(MonoBehaviour mb, string message, object arg = null)
		{
			var m = Message(mb.GetType(), message);
			if (m == null) return false;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
			return true;
		}
		static void Call(MonoBehaviour mb, string message, object arg = null) => Send(mb, message, arg);

		internal static void Wake(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			Call(mb, "Awake");
			if (mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) SetLive(mb, true);
		}

		internal static void SetLive(MonoBehaviour mb, bool live)
		{
			if (mb.m_Live == live) return;
			mb.m_Live = live;
			Call(mb, live ? "OnEnable" : "OnDisable");
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				list.InsertRange(i + 1, list[i].transform.m_Children.Select(t => t.m_GameObject));
			return list;
		}

		internal static List<(GameObject go, bool active)> Snapshot(GameObject go) => Subtree(go).Select(g => (g, g.activeInHierarchy)).ToList();

		// After a change of active state or parent: Awake/OnEnable where an object became active, OnDisable where it stopped.
		internal static void Transition(List<(GameObject go, bool active)> before)
		{
			foreach (var (g, was) in before)
			{
				if (g.m_Destroyed || g.activeInHierarchy == was) continue;
				foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToArray())
				{
					if (!was && !mb.m_Awoken) Wake(mb);
					else if (!was) { if (mb.m_Enabled) SetLive(mb, true); }
					else { SetLive(mb, false); StopCoroutines(mb); }
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				foreach (var g in Subtree(go))
				{
					foreach (var c in g.m_Components.ToArray()) Kill(c);
					g.m_Destroyed = true;
					s_Objects.Remove(g);
				}
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				Kill(c);
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				SetLive(mb, false);
				if (mb.m_Awoken) Call(mb, "OnDestroy");
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var co in s_Coroutines.Where(co => co.m_Owner == (object)mb).ToArray())
			{
				co.m_Done = true;
				s_Coroutines.Remove(co);
			}
		}

		// Moves a coroutine on to its next yield and records what it waits for.
		internal static void Step(Coroutine co)
		{
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception ex)
			{
				// A coroutine that throws ends there, unfinished: one waiting on it is not resumed.
				Debug.LogException(ex);
				s_Coroutines.Remove(co);
				return;
			}
			if (co.m_Done) return;
			if (!more)
			{
				co.m_Done = true;
				s_Coroutines.Remove(co);
				var p = co.m_Parent;
				if (p != null && !p.m_Done && p.m_Wait == co) Step(p);
				return;
			}
			object y = co.m_Routine.Current;
			co.m_Frame = Time.frameCount;
			if (y is WaitForSeconds w) co.m_Until = Time.time + w.m_Seconds;
			if (y is IEnumerator e) y = co.m_Owner.StartCoroutine(e);
			if (y is Coroutine c)
			{
				if (c.m_Done) y = null;
				else c.m_Parent = co;
			}
			co.m_Wait = y;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (var co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				bool ready;
				try
				{
					ready = endOfFrame ? co.m_Wait is WaitForEndOfFrame : Time.frameCount > co.m_Frame && co.m_Wait switch
					{
						WaitForEndOfFrame or Coroutine => false,
						WaitForSeconds => Time.time >= co.m_Until,
						CustomYieldInstruction y => !y.keepWaiting,
						AsyncOperation op => op.isDone,
						_ => true,
					};
				}
				catch (Exception e) { Debug.LogException(e); ready = false; }
				if (ready) Step(co);
			}
		}
	}
}
