// Stand-in for the Unity engine's Animator: it plays the states of its controller's clips, which are
// missing art (blank clips of a placeholder length). A state's normalizedTime runs on with game time
// times speed over its clip's length; Play makes a state current from a time, CrossFade makes it the
// next one for the fade's seconds and then the current one; a controller starts in its first state.
// When a clip that doesn't loop ends, the state goes on by the controller's exits: to the one whose
// bool parameter is set, else to the plain one (with none, it holds at its end).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// A blank clip lasts half a second.
	public class AnimationClip : Object
	{
		public float length { get; set; } = 0.5f;
		public bool isLooping { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
		// (state, bool parameter or null, next state), set by whoever makes the controller.
		public List<(string from, string parameter, string to)> exits = new List<(string, string, string)>();
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal int m_Hash;
		internal AnimationClip m_Clip;
		internal float m_Time;
		public int fullPathHash => m_Hash;
		public float length => m_Clip?.length ?? 0f;
		public bool loop => m_Clip?.isLooping ?? false;
		public float normalizedTime => m_Time;
	}

	public enum AnimatorCullingMode { AlwaysAnimate }

	public class Animator : Behaviour
	{
		AnimatorStateInfo m_Current, m_Next;
		float m_fFade, m_fFaded;
		readonly Dictionary<string, bool> m_dicBool = new Dictionary<string, bool>();

		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		RuntimeAnimatorController m_Controller;

		// A controller set starts in its default state, its first clip's, as Unity's enters it.
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => m_Controller;
			set
			{
				m_Controller = value;
				m_Current = State(value?.animationClips.FirstOrDefault()?.name, 0f);
				m_Next = default;
			}
		}

		// A stable 32-bit hash of the name (FNV-1a).
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name)
				hash = (hash ^ c) * 16777619;
			return (int)hash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_Current;
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => m_Next;
		public bool IsInTransition(int layerIndex) => m_Next.m_Clip != null;
		public void SetBool(string name, bool value) => m_dicBool[name] = value;

		// The state of the clip of that name on the base layer; none (no clip) if the controller lacks it.
		AnimatorStateInfo State(string stateName, float normalizedTime)
		{
			AnimationClip clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == stateName);
			return clip == null ? default : new AnimatorStateInfo { m_Name = stateName, m_Hash = StringToHash("Base Layer." + stateName), m_Clip = clip, m_Time = normalizedTime };
		}

		// Without a time, the current state goes on where it is and another starts at its beginning.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			AnimatorStateInfo state = State(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
			if (state.m_Clip == null)
				return;
			if (float.IsNegativeInfinity(normalizedTime) && state.m_Hash == m_Current.m_Hash)
				state.m_Time = m_Current.m_Time;
			m_Current = state;
			m_Next = default;
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			AnimatorStateInfo state = State(stateName, 0f);
			if (state.m_Clip == null)
				return;
			if (transitionDuration <= 0f || m_Current.m_Clip == null)
			{
				Play(stateName, 0, 0f);
				return;
			}
			m_Next = state;
			m_fFade = transitionDuration;
			m_fFaded = 0f;
		}

		public void Update(float deltaTime)
		{
			float fStep = deltaTime * speed;
			if (m_Current.m_Clip != null)
				m_Current.m_Time += fStep / m_Current.m_Clip.length;
			if (m_Next.m_Clip == null)
			{
				if (m_Current.m_Clip != null && !m_Current.m_Clip.isLooping && m_Current.m_Time >= 1f)
				{
					var exits = runtimeAnimatorController.exits.Where(exit => exit.from == m_Current.m_Name && (exit.parameter == null || m_dicBool.GetValueOrDefault(exit.parameter)));
					if (exits.Any())
						Play(exits.OrderBy(exit => exit.parameter == null).First().to, 0, 0f);
				}
				return;
			}
			m_Next.m_Time += fStep / m_Next.m_Clip.length;
			if ((m_fFaded += fStep) >= m_fFade)
			{
				m_Current = m_Next;
				m_Next = default;
			}
		}
	}
}
