/*
 * Flips a renderer's main texture through frames of named clips. A non-looping clip passes to its
 * endClip index when it ends. ChangeClip switches clips by index or by name.
 */
using UnityEngine;

[System.Serializable]
public class Clip
{
    public string name;
    public bool loop;
    public int fps;
    public Texture[] tex;
    public int endClip;
}

public class SC_Animation : MonoBehaviour
{
    public Clip[] clip;
    public int clipIndex;

    float count;
    int frameIndex;
    private Renderer getRenderer;
	// Use this for initialization
	void Start ()
    {
        getRenderer = GetComponent<Renderer>();
        count = 1 / (float)clip[clipIndex].fps;
        getRenderer.material.mainTexture = clip[clipIndex].tex[frameIndex];
        
    }
	
	// Update is called once per frame
	void Update ()
    {
		// The countdown drops a fixed 1/30 per Update, not Time.deltaTime, so fps holds only at
		// about 30 updates a second.
		if(count <= 0)
        {
            count = 1 / (float)clip[clipIndex].fps;
            getRenderer.material.mainTexture = clip[clipIndex].tex[frameIndex++];

            // A looping clip wraps to frame 0; otherwise playback moves to the clip at endClip.
            if (frameIndex >= clip[clipIndex].tex.Length)
            {
                if (clip[clipIndex].loop) frameIndex = 0;
                else ChangeClip(clip[clipIndex].endClip);
            }
        }
        else
        {
            count -= 1f / 30f;
        }
	}

    public void ChangeClip(int index)
    {
        clipIndex = index;
        frameIndex = 0;
        count = 1 / (float)clip[clipIndex].fps;
    }
    public void ChangeClip(string name)
    {
        int i;
        for (i=0; i<clip.Length; i++)
        {
            if (clip[i].name == name) break;
        }
        // i reaches clip.Length only when no name matched, so the current clip keeps playing and
        // an error is logged.
        if (i != clip.Length)
        {
            clipIndex = i;
            frameIndex = 0;
            count = 1 / (float)clip[clipIndex].fps;
        }
        else Debug.LogError(name + " is the wrong name.");
    }

}
