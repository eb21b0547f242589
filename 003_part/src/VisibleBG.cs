/*
 * Each mouse click on this object's collider toggles the BG GameObject: the first click hides it
 * and the next shows it, while myCheck tracks visibility and is returned.
 */
using System;
using UnityEngine;

[Serializable]
public class VisibleBG : MonoBehaviour
{
	public bool myCheck;
	public GameObject BG;

	public VisibleBG()
	{
		this.myCheck = true;
	}

	public virtual bool OnMouseDown()
	{
		bool flag = true;
		bool result;
		if (myCheck == flag)
		{
			BG.SetActive(false);
			this.myCheck = false;
			result = this.myCheck;
		}
		else
		{
			if (!this.myCheck)
			{
				BG.SetActive(true);
				this.myCheck = true;
			}
			result = this.myCheck;
		}
		return result;
	}

	public virtual void Main()
	{
	}
}
