using UnityEngine;
using UnityEngine.UI;

namespace NonStopTool
{
    /// <summary>
    /// A unit list entry: SetData stores the unit's index and shows its icon, and GetData returns
    /// that stored index.
    /// </summary>
    public class ToolUIUnitItem : UIListItemBase
    {
        private int m_nUnitIndex;
        public UISprite m_spriteIcon;

        public void SetData(stUnitItem item)
        {
            m_nUnitIndex = item.m_nIndex;
            RUITools.SetSprite(m_spriteIcon, item.m_strIcon, false);
        }

        public int GetData()
        {
            return m_nUnitIndex;
        }
    }
}
