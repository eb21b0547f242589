/*
 * Appends lines to a single log label and keeps a box collider sized to that label. The static
 * Instance, set in Awake or found on first use, lets SetText log from anywhere.
 */
using UnityEngine;
using System.Text;

public class UILogConsole : MonoBehaviour
{
    private static UILogConsole m_Instance;
    public UILabel              m_label;
    public BoxCollider          m_boxCollider;

    private StringBuilder       m_string = new StringBuilder(2048);

    public static UILogConsole Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<UILogConsole>();
            }

            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;
    }

    public static void SetText(string strText)
    {
        // Does nothing when no console exists in the scene.
        if (Instance == null)
        {
            return;
        }

        Instance.AddText(strText);
    }

    public void AddText(string strText)
    {
        if(m_string.Length > 0)
        {
            m_string.Append("\n");
        }

        m_string.Append(strText);
        RUITools.SetLabelText(m_label, m_string);

        // Resizes the collider to the label's current size after each line; for example, a 400 by
        // 200 label gets size (400, 200, 0) and center (200, 100, 0).
        m_boxCollider.size      = new Vector3(m_label.localSize.x, m_label.localSize.y, 0);
        m_boxCollider.center    = new Vector3(m_label.localSize.x * 0.5f, m_label.localSize.y * 0.5f, 0);
    }
}
