/*
 * Turns the viewer model about its up axis when the attached widget is dragged.
 */
using UnityEngine;


public class UIHeroEquipModelRotation : MonoBehaviour
{
    private ViewerUnit m_unitView = null;
    private float m_fViewModelAngle = 0.0f;

    public void SetViewerUnit(ViewerUnit unit)
    {
        m_unitView = unit;
    }

    public void ReSet()
    {
        m_fViewModelAngle = 0.0f;

        OnModelRotation(m_fViewModelAngle);
    }

    private void OnDrag(Vector2 delta)
    {
        // The angle accumulates. A drag with delta.x 10 over a 0.02 s frame subtracts 4 degrees.
        m_fViewModelAngle += (delta.x * -20.0f) * Time.deltaTime;
        OnModelRotation(m_fViewModelAngle);
    }

    public void OnModelRotation(float fAngle)
    {
        if (m_unitView == null)
        {
            return;
        }

        m_unitView.GetTrans().localRotation = Quaternion.AngleAxis(fAngle, Vector3.up);
    }
}
