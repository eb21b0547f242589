/*
 * On start, runs a coroutine that plays four named clips in turn on this object's Animation
 * component, once, without looping.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class animation : MonoBehaviour
{
	public animation()
	{
	}

	public virtual void Start()
	{
		this.StartCoroutine("TestPlay");
	}

	public virtual IEnumerator TestPlay()
	{
		Animation getAnimation = (Animation)this.GetComponent(typeof(Animation));
		getAnimation.Play("Hero_01_attack_ALL");
		// Each wait lasts the length of the component's default clip (Animation.clip), not
		// necessarily that of the clip just started.
		yield return new WaitForSeconds(getAnimation.clip.length);
		getAnimation.Play("aim 1");
		yield return new WaitForSeconds(getAnimation.clip.length);
		getAnimation.Play("run 1");
		yield return new WaitForSeconds(getAnimation.clip.length);
		getAnimation.Play("fallBackward 1");
		yield return new WaitForSeconds(getAnimation.clip.length);
	}

	public virtual void Main()
	{
	}
}
