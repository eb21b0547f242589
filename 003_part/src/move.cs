/*
 * Moves the object along its local z axis at speed units per second.
 */
using System;
using UnityEngine;

[Serializable]
public class move : MonoBehaviour
{
	public float speed;

	public move()
	{
		speed = 5f;
	}

	public virtual void Update()
	{
		this.transform.Translate(new Vector3(0f, 0f, speed) * Time.deltaTime);
	}

	public virtual void Main()
	{
	}
}
