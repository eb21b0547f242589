/*
 * One clickable icon in the next-group row: it stores a group index, shows it as text, and reports
 * clicks to its owner's callback. SetInfo hides the highlight sprite; OnSelect toggles it.
 */
using UnityEngine;

namespace NonStopTool
{
//////////////////////////////////////////////////////////////////////
/// 그룹 인덱스 리스트 UI

public class MapToolUIGroupNextIcon : MonoBehaviour
{
    public UILabel          m_label;
    public UISprite         m_sprite;
    private int             m_nIndex;
        
    private NonStopEventListenerNextSpawnGroupIconParam OnSelectItem;
    
    public void SetInfo(NonStopEventListenerNextSpawnGroupIconParam selectIcon, int nIndex)
    {
        OnSelectItem    = selectIcon;
        
        m_nIndex        = nIndex;
        m_label.SetLabelText(m_nIndex);
        m_sprite.SetActive(false);
    }

    public void OnClickSelect()
    {
        // Passes itself so the owner can compare references to decide which icon is highlighted.
        if (OnSelectItem != null) OnSelectItem(this);                
    }
    
    public void OnSelect(bool bSelect)
    {
        m_sprite.SetActive(bSelect);
    }

    public int GetIndex()
    {
        return m_nIndex;
    }
}

}//NonStopTool
