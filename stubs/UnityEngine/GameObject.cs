// Stand-in for the Unity engine's GameObject: components, activation, lookup and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_KeepOnLoad;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			Engine.s_Objects.Add(this);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is taken as a tag in this stub, unlike Unity, which throws when a tag not
		/// defined in the project is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy
		{
			get
			{
				for (var t = m_Transform; t is not null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return !m_Destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_ActiveSelf) return;
			var before = Engine.Snapshot(this);
			m_ActiveSelf = value;
			Engine.Transition(before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		// Adds the components named by [RequireComponent] first, as the engine does.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.s_Behaviours.Add(mb);
				if (activeInHierarchy) Engine.Wake(mb);
			}
			return c;
		}

		public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
			Engine.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<T>()).ToArray();
		public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
		public T GetComponentInParent<T>() => GetComponentInParent(typeof(T)) is T c ? c : default;
		public Component GetComponentInParent(Type type)
		{
			for (var t = m_Transform; t is not null; t = t.m_Parent)
				if (t.m_GameObject.activeInHierarchy && t.m_GameObject.GetComponent(type) is Component c) return c;
			return null;
		}

		/// <summary>
		/// Only the whole name is compared in this stub, unlike Unity, which reads a name with
		/// slashes as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.s_Objects.FirstOrDefault(g => g.m_Name == name && g.activeInHierarchy);

		// Calls the named method on every MonoBehaviour of this object; an inactive object gets no message.
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var mb in m_Components.OfType<MonoBehaviour>().ToArray())
					received |= Engine.Send(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {methodName} has no receiver!");
		}
	}
}
