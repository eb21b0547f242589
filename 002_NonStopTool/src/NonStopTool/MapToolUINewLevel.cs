/*
 * Window for creating a new level, with inputs for the level name and selected map plus OK and
 * Cancel buttons. It forwards map file names to its embedded map list and keeps that list's box
 * collapsed whenever the window opens or closes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NonStopTool
{
    public class MapToolUINewLevel : UIBase
    {
        public MapToolUIMapList m_MapList;
        public UIInput       m_inputNewLevel;
        public UIInput       m_inputSelectMap;

        public UIButton      m_btnOK;
        public UIButton      m_btnCancle;
        
        public void SetMapList( List<stFileItem>  listMapFileName )
        {
            m_MapList.SetMapList( listMapFileName );
        }

        public override void OpenWindow()
        {
            base.OpenWindow();
            m_MapList.ShowListBox(false);
        }

        public override void CloseWindow()
        {
            base.CloseWindow();
            m_MapList.ShowListBox(false);
        }
    }
}
