/*
 * Fills a list box with map file names and closes it when an item is picked. SetMapList keeps the
 * list it is given and passes counters starting at zero to CreateItem for each entry.
 */
using System.Collections.Generic;

namespace NonStopTool
{
    public class MapToolUIMapList : ToolUIListBase
    {
        private List<stFileItem>  m_listMapFileName;

        public void SetMapList( List<stFileItem> listMapFileName )
        {
            m_listMapFileName = listMapFileName;

            float fWidth = 0;
            float fHeight = 0;
            int nCount = 0;

            foreach (var map in m_listMapFileName)
            {              
                CreateItem( map.strFileName, ref nCount, ref fWidth, ref fHeight);
            }
        }

        public override void SelectItem()
        {
            ShowListBox(false);
        }
    }
}
