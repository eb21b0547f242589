/*
 * Base class for menu buttons that show a new marker. Awake caches the object and hides the
 * marker, then Update calls the overridable CheckNewIcon each frame so subclasses can refresh the
 * marker.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIBaseMenu : MonoBehaviour
{
    protected GameObject m_obj;
    public GameObject m_objNew;

	protected virtual void Awake () 
    {
        m_obj = gameObject;

        RUITools.SetActive(m_objNew, false);
	}
	
	// Update is called once per frame
    protected virtual void Update () 
    {
        CheckNewIcon();
	}
	
    protected virtual void CheckNewIcon()
    {

    }

    public void SetActive(bool bActive)
    {
        RUITools.SetActive(m_obj, bActive);
    }

    public void SetActiveNewIcon(bool bActive)
    {
        RUITools.SetActive(m_objNew, bActive);
    }
}
