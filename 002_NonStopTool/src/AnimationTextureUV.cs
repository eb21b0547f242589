/*
 * Plays a sprite sheet once over the particle lifetime. Start caches the lifetime, the start delay
 * and the last tile index. Each Update turns the time since the delay into a tile and sets the
 * main texture's offset and scale. Stopping the system resets the clock.
 */
using UnityEngine;

public class AnimationTextureUV : MonoBehaviour
{
    private float fTime;
    private float fLifeTime;
    private float fStartDelayTime;
    private ParticleSystem getParticleSystem;
    private Renderer getRenderer;

    public float uvAnimationTileX = 1f;
    public float uvAnimationTileY = 1f;
    private float imageCount = 1f;
    void Start()
    {
        getParticleSystem = GetComponent<ParticleSystem>();
        getRenderer = GetComponent<Renderer>();
        fTime = 0f;
        // Only the constant values are read, so curve or random lifetime and delay settings are
        // not followed.
        fLifeTime = getParticleSystem.main.startLifetime.constant;
        fStartDelayTime = getParticleSystem.main.startDelay.constant;
        // One less than the tile count, so a progress of 1 lands on the last tile; a 4 by 2 sheet
        // gives 7.
        imageCount = uvAnimationTileX * uvAnimationTileY - 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (getParticleSystem.isStopped)
        {
            fTime = 0f;
            return;
        }

        fTime += Time.deltaTime;

        if (fStartDelayTime >= fTime)
            return;

        // Clamping holds the last tile after the lifetime ends.
        if (fTime > fLifeTime + fStartDelayTime)
        {
            fTime = fLifeTime + fStartDelayTime;
        }

	    float perc = (fTime - fStartDelayTime) / fLifeTime;
	    int index = (int)(perc * imageCount);
        Vector2 tileUV = new Vector2(1f / uvAnimationTileX, 1f / uvAnimationTileY);

	    int yIndex = (int)(index % uvAnimationTileX);
	    int xIndex = (int)(index / uvAnimationTileX);

        // Rows fill from the top, for example index 3 on a 4 by 2 sheet gives column 3, row 0 and
        // offset (0.75, 0.5).
        Vector2 uvOffset = new Vector2(yIndex * tileUV.x, 1f - tileUV.y - xIndex * tileUV.y);

        getRenderer.material.SetTextureOffset("_MainTex", uvOffset);
        getRenderer.material.SetTextureScale("_MainTex", tileUV);
    }
}
