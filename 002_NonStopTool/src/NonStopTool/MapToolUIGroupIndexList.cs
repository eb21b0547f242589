/*
 * Dropdown of spawn group indices headed by an "Add" entry, plus a row of icons showing the groups
 * linked as next to a given group. Picking "Add" raises the add-group handler; picking a number
 * raises the select-group handler with that number. SetGroupNextIndex rebuilds the icon row and
 * fills a second dropdown with groups that can still be linked. Delete buttons forward to the
 * handlers passed to Init.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
//////////////////////////////////////////////////////////////////////
/// 그룹 인덱스 리스트 UI

public class MapToolUIGroupIndexList : ToolUIListBase
{
    public GameObject                   m_objGroupNextIndex;
    public GameObject                   m_objGroupNextIndexPrefabs;
    public MapToolUIGroupNextIndexList  m_AddGroupNextIndexList;
    private MapToolUIGroupNextIcon      m_selecGroupNext;
    
    private List<int>                   m_listGroupIndex;
    private List<MapToolUIGroupNextIcon>m_listGroupNextIndex = new List<MapToolUIGroupNextIcon>();

    event NonStopEventListener              OnAddGroup;
    event NonStopEventListener              OnDelGroup;
    event NonStopEventListenerIntParam      OnSelectGroup;
    event NonStopEventListenerIntParam      OnDelGroupNext;

    public void Init(NonStopEventListener addGroup, NonStopEventListener delGroup, NonStopEventListenerIntParam selectGroup, NonStopEventListenerIntParam selectGroupNext, NonStopEventListenerIntParam delGroupNext)
    {
        base.Init();

        // Plain assignment, so a later Init replaces the earlier handlers instead of adding to
        // them.
        OnAddGroup          = addGroup;
        OnDelGroup          = delGroup;
        OnSelectGroup       = selectGroup;
        OnDelGroupNext      = delGroupNext;

        // selectGroupNext goes only to the dropdown of candidate next groups; this class never
        // raises it itself.
        m_AddGroupNextIndexList.Init(selectGroupNext);
    }

    public void SetData(List<int> listGroupIndex)
    {
        // Existing items are removed first so each call rebuilds the list instead of appending to
        // it.
        AllDelItem();
        
        m_listGroupIndex    = listGroupIndex;

        float fItemXGap     = 0;           // 리스트 아이템 x좌표 위치 오프셋
        float fItemYGap     = 0;           // 리스트 아이템 y좌표 위치 오프셋        
        int nCreateCount    = 0;                                   // 생성할때 쓰기 위한 카운터
    
        
        // "Add" is created before any group entry, so it always heads the list.
        CreateItem("Add", ref nCreateCount, ref fItemXGap, ref fItemYGap);
        
        foreach (int nGroupIndex in listGroupIndex)
        {
            CreateItem(nGroupIndex.ToString(), ref nCreateCount, ref fItemXGap, ref fItemYGap);
        }      
    }

    //----------------------------------------------------------------
    //  부모 메서드 오버라이드
    //-------------------------------------------------
    public override void SelectItem()
    {
        UIListItemBase uiGroup = GetItem(m_nSelectItemIndex);
        // Items are told apart by label text: "Add" starts a new group, anything else is parsed as
        // a group index, e.g. label "3" calls OnSelectGroup(3).
        if (uiGroup.m_NameLabel.text == "Add")
            OnAddGroup();
        else
            OnSelectGroup(uiGroup.m_NameLabel.text.ToInt());
        
        ShowListBox(false);
    } 
    //-------------------------------------------------------------------

    public void SetGroupNextIndex(SpawnGroup group)
    {
        // Icons from the previously shown group are destroyed so only the given group's links
        // remain.
        foreach(MapToolUIGroupNextIcon obj in m_listGroupNextIndex)
        {
            GameObject.Destroy(obj.gameObject);
        }
        m_listGroupNextIndex.Clear();
        
        Vector3 pos = Vector3.zero;
        // Icons are laid left to right 34 units apart: the third next index sits at x = 68.
        foreach (int index in group.m_listNextIndex)
        {
            GameObject objNextIcon = GameObject.Instantiate(m_objGroupNextIndexPrefabs) as GameObject;
            objNextIcon.transform.parent = m_objGroupNextIndex.transform;
            objNextIcon.transform.localPosition = pos;
            objNextIcon.transform.localScale    = Vector3.one;

            MapToolUIGroupNextIcon icon = objNextIcon.GetComponent<MapToolUIGroupNextIcon>();
            // Clicking an icon calls SelectGroupNext on this list through this callback.
            icon.SetInfo(SelectGroupNext, index);
            m_listGroupNextIndex.Add(icon);
            
            pos.x += 34;
        }


        // Without a selected group there is no own index to exclude, so the candidate dropdown is
        // not rebuilt.
        if (m_nSelectItemIndex == -1)
            return;

        UIListItemBase uiGroup  = GetItem(m_nSelectItemIndex);
        // The selected group's number is read back from its label text.
        int nGroupLabel         = uiGroup.m_NameLabel.text.ToInt();
        //-------------------------------------------
        float fItemXGap = 0;           // 리스트 아이템 x좌표 위치 오프셋
        float fItemYGap = 0;           // 리스트 아이템 y좌표 위치 오프셋        
        int nCreateCount = 0;                                   // 생성할때 쓰기 위한 카운터
        
        m_AddGroupNextIndexList.AllDelItem();
        
        // Candidates are every known group except the selected one and those already linked; e.g.
        // groups 1, 2, 3, 4 with 2 selected and next {4} leaves 1 and 3.
        foreach (int nGroup in m_listGroupIndex)
        {
            if (nGroupLabel == nGroup)
                continue;

            bool bAdd = false;
            foreach(int index in group.m_listNextIndex)
            {
                if (index == nGroup)
                {
                    bAdd = true;
                    break;
                }

            }

            if(bAdd == false)
                m_AddGroupNextIndexList.CreateItem(nGroup.ToString(), ref nCreateCount, ref fItemXGap, ref fItemYGap);
        }
    }

    public void OnClickAddGroupNextIndex()
    {
        m_AddGroupNextIndexList.ShowHideListBox();
    }

    public void SelectGroupNext(MapToolUIGroupNextIcon nextIcon)
    {
        foreach(MapToolUIGroupNextIcon icon in m_listGroupNextIndex)
        {
            // Only the clicked icon shows its highlight sprite; every other icon is cleared.
            icon.OnSelect(icon == nextIcon);        
        }
        m_selecGroupNext = nextIcon;
    }

    public void OnClickDelGroupNextIndex()
    {
        // Nothing happens until an icon has been clicked.
        if (m_selecGroupNext == null)
            return;

        // Passes the linked group index stored in the icon, not its position in the row.
        if (OnDelGroupNext != null) OnDelGroupNext(m_selecGroupNext.GetIndex());        
    }

    public void OnClickDelGroup()
    {
        if (OnDelGroup != null) OnDelGroup();
    }
}

}//NonStopTool
