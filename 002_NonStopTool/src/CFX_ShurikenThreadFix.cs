using System.Collections;
using UnityEngine;

//This script is used to fix an async error appearing when the ShurikenThread library is used in the scene along with the Legacy Particle Sistem
//Whenever the object is active, it replays all its Shuriken systems in order to prevent this error
public class CFX_ShurikenThreadFix : MonoBehaviour 
{
	private ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();

        // The replay waits one frame. Systems are fetched on every enable, so children added while
        // disabled are included.
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;

        foreach (ParticleSystem ps in systems)
        {
            ps.Play(true);
        }
    }
}
