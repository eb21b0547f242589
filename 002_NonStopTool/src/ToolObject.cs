/*
 * Base for tool scene objects; it tints every material on the child mesh renderers and scales the
 * object uniformly.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolObject : MonoBehaviour
{
    protected List<MeshRenderer> m_listMeshRenderer = new List<MeshRenderer>();

    private void Start()
    {
        // Collected once at Start, including the object's own renderer but only active ones;
        // renderers added later are not tinted.
        var meshRenderers = GetComponentsInChildren<MeshRenderer>();
        foreach( var meshRenderer in meshRenderers)
        {
            m_listMeshRenderer.Add(meshRenderer);
        }
    }

    protected void ChangeColor(Color color)
    {
        foreach( var meshRenderer in m_listMeshRenderer )
        {
            // Reading materials gives this renderer its own material instances, so the tint does
            // not change shared materials.
            var mats = meshRenderer.materials;
            foreach(var mat in mats)
            {
                mat.SetColor("_Color", color);
            }
        }
    }

    public void SetSize(float fSize)
    {
        transform.localScale    = Vector3.one * fSize;
    }
}
