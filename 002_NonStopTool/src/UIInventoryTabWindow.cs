/*
 * Serializable holder for a tab button, so Unity can edit it inline as a field.
 */
using System;

[Serializable]
public class UIInventoryTabWindow
{
    public UIInventoryTab m_TabButton;
}
