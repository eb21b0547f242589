// Stand-in for the Unity engine's object model: Object (identity, destruction, Instantiate, Find),
// Component and Behaviour, and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		int m_Id = ++s_NextId;
		internal string m_Name = "";
		internal bool m_Destroyed;

		internal virtual Object NameOwner => this;
		public string name { get => NameOwner.m_Name; set => NameOwner.m_Name = value; }

		// A destroyed object compares equal to null and converts to false, as in the engine.
		static bool Dead(Object o) => o is null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object u ? this == u : o is null && m_Destroyed;
		public override int GetHashCode() => m_Id;
		public override string ToString() => Dead(this) ? "null" : $"{name} ({GetType().FullName})";

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!Dead(obj)) Engine.s_Destroys.Add((obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the given object's hierarchy, whereas Unity applies
			// DontDestroyOnLoad only to root objects and logs a warning when given a child.
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Engine.s_Objects.ToArray())
				if (go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) list.Add(go);
					list.AddRange(go.m_Components.Where(type.IsInstanceOfType));
				}
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, true, position, rotation);

		// Copies an asset, or a GameObject tree with its components, at the root; references inside the tree point to the copies.
		static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo is null)
			{
				var asset = (Object)original.MemberwiseClone();
				asset.m_Id = ++s_NextId;
				asset.m_Name = original.m_Name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(srcGo, map);
			root.m_Name = srcGo.m_Name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c)
					CopyFields(c, pair.Value, c.GetType(), map, 0);
			// Without a position, the copy's root takes the original's local position and rotation
			// as its world placement; Unity places such a clone at the original's world position
			// and rotation, which differs when the original has a parent.
			root.transform.m_Parent = null;
			if (place)
			{
				root.transform.m_LocalPosition = pos;
				root.transform.m_LocalRotation = rot;
			}
			root.SetActive(srcGo.m_ActiveSelf);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.m_Name) { m_ActiveSelf = false, tag = src.tag, layer = src.layer };
			map[src] = go;
			var t = go.transform;
			map[src.transform] = t;
			t.m_LocalPosition = src.transform.m_LocalPosition;
			t.m_LocalRotation = src.transform.m_LocalRotation;
			t.m_LocalScale = src.transform.m_LocalScale;
			foreach (var c in src.m_Components)
				if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
			foreach (var child in src.transform.m_Children)
			{
				var copy = CopyTree(child.gameObject, map);
				copy.transform.SetParent(t, false);
				copy.m_ActiveSelf = child.gameObject.m_ActiveSelf;
			}
			return go;
		}

		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Copies serialized fields (public or [SerializeField], not [NonSerialized]); the stand-in's own types copy all fields.
		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool own = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(Fields))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (own || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& CopyValue(f.GetValue(src), f.FieldType, map, depth, out var v))
						f.SetValue(dst, v);
			}
		}

		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (value is Object o && map.TryGetValue(o, out var copy)) result = copy;
				return true;
			}
			if (type.IsValueType || type == typeof(string)) return true;
			if (depth > 7) return false;
			if (type.IsArray)
			{
				var el = type.GetElementType();
				var src = value as Array;
				var arr = Array.CreateInstance(el, src?.Length ?? 0);
				for (int i = 0; i < arr.Length; i++)
					if (CopyValue(src.GetValue(i), el, map, depth + 1, out var v)) arr.SetValue(v, i);
				result = arr;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var el = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				if (value != null)
					foreach (var item in (IList)value)
						list.Add(CopyValue(item, el, map, depth + 1, out var v) ? v : null);
				result = list;
				return true;
			}
			if (type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.Namespace?.StartsWith("System") != true && type.GetConstructor(Type.EmptyTypes) != null)
			{
				result = Activator.CreateInstance(type);
				if (value != null) CopyFields(value, result, value.GetType(), map, depth + 1);
				return true;
			}
			return false;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal override Object NameOwner => m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public Component GetComponentInParent(Type type) => m_GameObject.GetComponentInParent(type);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		// True between OnEnable and OnDisable (enabled, awake and active in the hierarchy).
		internal bool m_Live;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				m_Enabled = value;
				if (this is MonoBehaviour mb && !m_Destroyed && mb.m_Awoken && m_GameObject.activeInHierarchy) Engine.SetLive(mb, value);
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type;
		public RequireComponent(Type type) { m_Type = type; }
	}
}
