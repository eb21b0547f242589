/*
 * Slides the object it sits on sideways by page, 1440 units per page, after Start resets it to its
 * parent's origin.
 */
using UnityEngine;

public class CampsiteCameraMove : MonoBehaviour
{
    private Transform m_tran;
    private int m_nPage;

    private void Start()
    {
        m_tran = transform;

        m_tran.localPosition = Vector3.zero;
    }

    public void SetPage(int n)
    {
        if (n == m_nPage)
            return;

        m_nPage = n;

        Vector3 camPos = m_tran.localPosition;
        // Page 2 gives x = 2880; y and z keep their current values.
        camPos.x = m_nPage * 1440;
        m_tran.localPosition = camPos;
    }
}
