/*
 * Plays the Animation's clip on start. F1 logs the clip name, rewinds the clip to zero and replays
 * nodeFX's particles with children.
 */
using UnityEngine;

public class PlayFX : MonoBehaviour
{
    public GameObject nodeFX;

    private string strAnimName;
    private Animation getAnimation;

    void Start()
    {
        getAnimation = GetComponent<Animation>();
        strAnimName = getAnimation.clip.name;
        getAnimation.Play();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            Debug.Log(strAnimName);
            getAnimation[strAnimName].time = 0f;
            nodeFX.GetComponent<ParticleSystem>().Play(true);
        }
    }
}
