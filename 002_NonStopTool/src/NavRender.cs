/*
 * Draws the baked navigation mesh as cyan triangles after the camera renders. Start takes a single
 * triangulation snapshot, so later NavMesh changes are not drawn. OnPostRender walks the index
 * array three entries at a time, one triangle per step.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavRender : MonoBehaviour
{
    private NavMeshTriangulation m_NavMeshTriangle;

    private void Start()
    {
        m_NavMeshTriangle       = NavMesh.CalculateTriangulation();   
    }

    /// <summary>
    /// Unity calls this only for scripts on a Camera, after it renders; indices stay null until
    /// Start has filled the struct, hence the early return.
    /// </summary>
    private void OnPostRender()
    {
        if (m_NavMeshTriangle.indices == null)
            return;

        GL.PushMatrix();
        GL.Begin(GL.TRIANGLES);
        for (int i = 0; i < m_NavMeshTriangle.indices.Length; i += 3)
        {
            int i1 = m_NavMeshTriangle.indices[i];
            int i2 = m_NavMeshTriangle.indices[i + 1];
            int i3 = m_NavMeshTriangle.indices[i + 2];

            // Each vertex is raised 0.1 units so the overlay is drawn slightly above the mesh
            // surface it traces.
            Vector3 v1 = m_NavMeshTriangle.vertices[i1]; v1.y += 0.1f;
            Vector3 v2 = m_NavMeshTriangle.vertices[i2]; v2.y += 0.1f;
            Vector3 v3 = m_NavMeshTriangle.vertices[i3]; v3.y += 0.1f;

            Color color = Color.cyan;
            GL.Color(color);
            GL.Vertex(v1);
            GL.Vertex(v2);
            GL.Vertex(v3);
        }
        GL.End();
        GL.PopMatrix();
    }
}
