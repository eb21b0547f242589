/*
 * Spins its transform every frame around its own up, forward and right axes at 30 degrees per
 * second per unit of speed. For example, ySpeed 2 gives 60°/s.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour 
{
	public float xSpeed = 0f;
	public float ySpeed = 0f;
	public float zSpeed = 0f;

	private float fTime;

	void Update () 
	{
		fTime = Time.deltaTime * 30f;
		transform.Rotate(Vector3.up * fTime * ySpeed, Space.Self);
		transform.Rotate(Vector3.forward * fTime * zSpeed, Space.Self);
		transform.Rotate(Vector3.right * fTime * xSpeed, Space.Self);
	}
}
