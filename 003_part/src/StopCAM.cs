/*
 * Toggles a camera Animation on each mouse click on this object's collider. The first click stops
 * it and the next plays it again, while myCheck records whether it is playing and is returned.
 */
using System;
using UnityEngine;

[Serializable]
public class StopCAM : MonoBehaviour
{
	public bool myCheck;
	public Animation camAnim;

	public StopCAM()
	{
		this.myCheck = true;
	}

	public virtual bool OnMouseDown()
	{
		bool flag = true;
		Animation component = (Animation)camAnim.GetComponent(typeof(Animation));
		bool result;
		if (myCheck == flag)
		{
			component.Stop();
			this.myCheck = false;
			result = this.myCheck;
		}
		else if (!this.myCheck)
		{
			component.Play();
			this.myCheck = true;
			result = this.myCheck;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public virtual void Main()
	{
	}
}
