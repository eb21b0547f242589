/*
 * Tab button tagged with an inventory tab type. Its new-item marker is hidden in Awake and toggled
 * by SetExclamationActive.
 */
using UnityEngine;

public class UIInventoryTab : UITab
{
	public UIInventoryTabType m_eInventoryTabType;

    public GameObject m_objNew;

    private void Awake()
    {
        SetExclamationActive (false);
    }

    public void SetExclamationActive(bool bActive)
    {
        RUITools.SetActive (m_objNew, bActive);
    }
}
