// Stands in for NGUI's EventDelegate: a target and the name of a parameterless method on it, called
// by name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	readonly MonoBehaviour mTarget;
	readonly string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	// Does nothing once the target is destroyed or has no such method.
	public void Execute()
	{
		if (mTarget == null)
			return;
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		method?.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; ++i)
			list[i].Execute();
	}
}
