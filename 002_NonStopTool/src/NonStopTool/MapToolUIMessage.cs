/*
 * Shows a message window: ShowMessageBox sets the description label, then opens the window through
 * the base class.
 */
using UnityEngine;

namespace NonStopTool
{ 
    public class MapToolUIMessage : MapToolUIBase
    {
        public UILabel          m_labelDescription;

        public void ShowMessageBox( string strDescription )
        {
            RUITools.SetLabelText(m_labelDescription, strDescription);
            OpenWindow();
        }
    }
}
