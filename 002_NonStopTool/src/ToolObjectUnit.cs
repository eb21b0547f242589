/*
 * Scene marker for a unit, holding an id, a text label and a selection indicator, with helpers to
 * place, aim and scale it.
 */
using UnityEngine;

public class ToolObjectUnit : MonoBehaviour
{
    public int      m_TUID;
    public TextMesh m_Text;
    public GameObject m_objSelect;
    
    public void SetText(string strText)
    {
        m_Text.text = strText;
    }

    public void SetSelect(bool bSelect)
    {
        m_objSelect.SetActive(bSelect);
    }

    public void SetPosition(Vector3 vPos)
    {
        transform.position  = vPos;
    }

    public void SetDirection(Vector3 vDir)
    {
        transform.rotation  = Quaternion.LookRotation(vDir);
    }

    public void SetScale(float fScale)
    {
        transform.localScale = new Vector3(fScale, fScale, fScale);
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    /// <summary>
    /// Returns the forward axis, so a direction passed to SetDirection comes back normalised.
    /// </summary>
    public Vector3 GetDirection()
    {
        return transform.rotation * Vector3.forward;
    }
}
