// Stand-in for the Unity engine's MonoBehaviour and its coroutines and yield instructions;
// Engine schedules them.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;

		// Runs the routine up to its first yield now; the loop resumes it. An inactive object can't start one.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = this, m_Routine = routine };
			Engine.s_Coroutines.Add(co);
			Engine.Step(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Message(GetType(), methodName).Invoke(this, null));
		}

		public void StopAllCoroutines() => Engine.StopCoroutines(this);

		// Nothing in the game schedules an Invoke, so there is nothing to cancel.
		public void CancelInvoke() { }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal int m_Frame;
		internal float m_Until;
		internal bool m_Done;
		internal Coroutine m_Parent;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A wait that lasts while keepWaiting is true.
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone => m_Done;
		public float progress => m_Done ? 1f : 0f;
	}
}
