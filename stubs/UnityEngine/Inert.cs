// Stand-in for the Unity engine's rendering, audio, physics, animation, GUI and Android types: inert,
// they keep what is set and answer as an empty scene would.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		public bool enabled { get; set; } = true;
		public Material[] materials { get => m_Materials; set => m_Materials = value ?? new Material[0]; }
		public Material material
		{
			// Hands back the shared first material, so a change made through it reaches every
			// renderer that shares it; Unity's Renderer.material gives this renderer its own copy
			// of that material instead.
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set { if (m_Materials.Length > 0) m_Materials[0] = value; else m_Materials = new[] { value }; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public Bounds localBounds { get; set; }
		public Mesh sharedMesh { get; set; }
	}
	public class Mesh : Object { }

	// Keeps the properties set on it; one never set reads as unset (zero, null, or HasProperty false).
	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		/// <summary>
		/// True only for a name already set on this material, unlike Unity, where the answer
		/// depends on the properties the shader declares.
		/// </summary>
		public bool HasProperty(string name) => m_Props.ContainsKey(name);
		public Color GetColor(string name) => m_Props.TryGetValue(name, out var v) && v is Color c ? c : default;
		public void SetColor(string name, Color value) => m_Props[name] = value;
		public void SetFloat(string name, float value) => m_Props[name] = value;
		public Texture GetTexture(string name) => m_Props.TryGetValue(name, out var v) ? v as Texture : null;
		public void SetTexture(string name, Texture value) => m_Props[name] = value;
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "_Offset"] = value;
		public void SetTextureScale(string name, Vector2 value) => m_Props[name + "_Scale"] = value;
	}
	public class Shader : Object
	{
		/// <summary>
		/// Gives a new Shader for any name, unlike Unity, which returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) => new Shader { m_Name = name };
	}
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class TextMesh : Component { public string text { get; set; } }

	// A perspective (60° field of view) or orthographic camera over the whole screen, projecting from its transform.
	public class Camera : Behaviour
	{
		const float FieldOfView = 60f, Near = 0.3f;
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.s_Objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}

		float Aspect => Screen.width * rect.width / (Screen.height * rect.height);
		float HalfHeight(float z) => orthographic ? orthographicSize : (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad) * z;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(v.z);
			return new Vector3(v.x / (h * Aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var v = new Vector3((position.x - 0.5f) * 2f * h * Aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * v;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			var v = new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, Near);
			var origin = ViewportToWorldPoint(v);
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}

	// Playback of a non-looping sound or effect ends at once: there is no audio or particle data to play.
	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		[NonSerialized] bool m_Playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		/// <summary>
		/// Unity, by contrast, keeps isPlaying true until a non-looping clip reaches its end.
		/// </summary>
		public bool isPlaying => m_Playing && loop;
		public void Play() => m_Playing = true;
		public void Pause() => m_Playing = false;
		public void Stop() => m_Playing = false;
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool m_Playing, m_Paused;
		bool m_Loop;
		public struct MainModule
		{
			internal ParticleSystem m_System;
			public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
			/// <summary>
			/// Fixed at 5 and 0 seconds whatever the system holds, unlike Unity, where these read
			/// the module's configured values.
			/// </summary>
			public MinMaxCurve startLifetime => new MinMaxCurve { constant = 5f };
			public MinMaxCurve startDelay => new MinMaxCurve { constant = 0f };
		}
		public struct MinMaxCurve { public float constant; }
		public MainModule main => new MainModule { m_System = this };
		public bool isPlaying => m_Playing && m_Loop && !m_Paused;
		public bool isPaused => m_Paused;
		public bool isStopped => !isPlaying && !m_Paused;
		/// <summary>
		/// withChildren is ignored and the answer simply follows isPlaying; Unity's IsAlive stays
		/// true while emitted particles are still alive.
		/// </summary>
		public bool IsAlive(bool withChildren) => isPlaying;
		public void Play(bool withChildren = true) { m_Playing = true; m_Paused = false; }
		public void Pause(bool withChildren = true) => m_Paused = true;
		public void Stop(bool withChildren = true) { m_Playing = false; m_Paused = false; }
		public void Clear(bool withChildren = true) { }
	}

	public class Collider : Component { public bool enabled { get; set; } = true; }
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}
	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Transform transform { get; set; }
	}

	// No colliders are simulated: nothing is ever hit.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1) { hitInfo = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1) { hitInfo = default; return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = default; return false; }
	}

	// Built-in "UI" is layer 5; each other name gets the next user layer from 8 on.
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int> { { "UI", 5 } };
		public static int NameToLayer(string layerName)
		{
			// An unknown name is given a new layer here (the first gets 8, the next 9), whereas
			// Unity returns -1 for a name no layer has.
			if (!s_Layers.TryGetValue(layerName, out var layer)) s_Layers[layerName] = layer = 8 + s_Layers.Count - 1;
			return layer;
		}
	}

	public enum WrapMode { Once, Loop, ClampForever }

	// Play(name) records that clip as playing; a clip that doesn't loop or clamp stops after its length.
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		[NonSerialized] AnimationState m_Playing;
		[NonSerialized] float m_Start;

		public AnimationClip clip { get; set; }
		public AnimationState this[string name] => m_States.Find(s => s.name == name);
		public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();
		public AnimationClip GetClip(string name) => this[name]?.clip;
		public void AddClip(AnimationClip clip, string newName) { if (this[newName] == null) m_States.Add(new AnimationState { name = newName, clip = clip }); }

		public bool isPlaying => m_Playing != null && IsPlaying(m_Playing.name);
		public bool IsPlaying(string name)
		{
			var s = m_Playing;
			if (s == null || s.name != name) return false;
			return s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.ClampForever || Time.time - m_Start < s.length / Math.Max(s.speed, 1e-6f);
		}

		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null) return false;
			m_Playing = s;
			m_Start = Time.time;
			return true;
		}
		/// <summary>
		/// fadeLength is ignored and the clip switches at once, where Unity blends the animation
		/// weights over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public void Stop() => m_Playing = null;
	}

	[Serializable]
	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1f;
		/// <summary>
		/// Playback never advances this value here, unlike Unity, where a playing state's time
		/// grows each frame; it changes only when set.
		/// </summary>
		public float time { get; set; }
		public float length => clip?.length ?? 0f;
		public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Eases between keys with flat tangents; clamps outside them.
	public class AnimationCurve
	{
		readonly Keyframe[] m_Keys;
		public AnimationCurve(params Keyframe[] keys) { m_Keys = keys; }
		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++)
				if (time < m_Keys[i].time)
				{
					Keyframe a = m_Keys[i - 1], b = m_Keys[i];
					float s = (time - a.time) / (b.time - a.time);
					return a.value + (b.value - a.value) * s * s * (3f - 2f * s);
				}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}

	public class GUISkin : Object { }
	public class GUIContent
	{
		public GUIContent(string text, string tooltip) { }
	}
	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static string tooltip => "";
		// A button answers the left click that went down over it this frame (GUI space: y from the top).
		public static bool Button(Rect position, GUIContent content)
		{
			Vector3 mouse = Input.mousePosition;
			float y = Screen.height - mouse.y;
			// True on the frame the left button goes down, whereas Unity's GUI.Button answers when
			// the click is released over the button.
			return Input.GetMouseButtonDown(0) && mouse.x >= position.x && mouse.x < position.x + position.width && y >= position.y && y < position.y + position.height;
		}
		public static void Label(Rect position, string text) { }
	}
	public enum FontStyle { Normal }

	public static class GL
	{
		public const int TRIANGLES = 4;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Caching { public static bool ready => true; }

	// No Java runtime: calls do nothing; an object asked for is an empty one, any other answer is the default.
	public class AndroidJavaObject
	{
		internal AndroidJavaObject() { }
		protected static T Answer<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
		public T Call<T>(string methodName, params object[] args) => Answer<T>();
		public T Get<T>(string fieldName) => Answer<T>();
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) => Answer<T>();
	}
}

namespace UnityEngine.AI
{
	// There is no navmesh: no path is found and no ray is blocked.
	public enum NavMeshPathStatus { PathInvalid }
	public class NavMeshPath { public Vector3[] corners => new Vector3[0]; }
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
	}
	public struct NavMeshTriangulation
	{
		public Vector3[] vertices;
		public int[] indices;
	}
	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) => false;
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition };
			return false;
		}
		public static NavMeshTriangulation CalculateTriangulation() => new NavMeshTriangulation { vertices = new Vector3[0], indices = new int[0] };
	}
	public class NavMeshAgent : Behaviour
	{
		public float acceleration { get; set; } = 8f;
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathInvalid;
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : UnityEngine.MonoBehaviour { public float saturation = 1f; }
	public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour { public float intensity = 0.375f; }
}
