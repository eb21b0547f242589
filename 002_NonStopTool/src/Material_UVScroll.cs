/*
 * Scrolls one material's texture offset at a fixed rate per second. The texture name and material
 * slot are chosen in the inspector.
 */
using UnityEngine;

public class Material_UVScroll : MonoBehaviour
{
    public string textureName = "_MainTex";
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public int materialIndex = 0;

    Vector2 uvOffset = Vector2.zero;
    private Material materialToScroll;
    private Renderer getRenderer;

    void Awake()
    {
        getRenderer = GetComponent<Renderer>();
        materialToScroll = getRenderer.materials[materialIndex];
    }
  
    void LateUpdate()
    {
        uvOffset += (uvAnimationRate * Time.deltaTime);
        // The remainder keeps each component between -1 and 1, so the offset never grows without
        // bound.
        uvOffset.x %= 1.0f;
        uvOffset.y %= 1.0f;

        if (getRenderer.enabled)
        {
            materialToScroll.SetTextureOffset(textureName, uvOffset);
        }
    }
}
