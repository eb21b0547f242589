/*
 * Turns the object every frame to face the same way as the main camera, using the camera's up as
 * its own up.
 */
using UnityEngine;

public class ToolBilboard : MonoBehaviour
{
    public ToolBilboard()
    {
    }

    private void Update()
    {
        transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward,
            Camera.main.transform.rotation * Vector3.up);
    }
}
