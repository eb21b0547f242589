/*
 * Dropdown of group indices, each item labeled with its number. SetData rebuilds it from scratch,
 * and selecting an item parses the label back to an int, hands it to the Init callback and closes
 * the box.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
//////////////////////////////////////////////////////////////////////
/// 그룹 인덱스 리스트 UI

public class MapToolUIGroupNextIndexList : UIListBase
{
    event NonStopEventListenerIntParam             OnSelectGroup;


    public void Init(NonStopEventListenerIntParam selectGroup)
    {
        base.Init();

        // += means calling Init again stacks another handler, so one selection would raise it
        // twice.
        OnSelectGroup += selectGroup;
    }

    public void SetData(List<int> listGroupIndex)
    {
        AllDelItem();

        float fItemXGap     = 0;           // 리스트 아이템 x좌표 위치 오프셋
        float fItemYGap     = 0;           // 리스트 아이템 y좌표 위치 오프셋        
        int nCreateCount    = 0;                                   // 생성할때 쓰기 위한 카운터
        
        
        foreach (int nGroupIndex in listGroupIndex)
        {
            CreateItem(nGroupIndex.ToString(), ref nCreateCount, ref fItemXGap, ref fItemYGap);
        }    
    }

    public override void SelectItem()
    {
        UIListItemBase item = GetItem(m_nSelectItemIndex);
        // Label "5" is passed on as group index 5.
        OnSelectGroup(item.m_NameLabel.text.ToInt());
        ShowListBox(false);          
    }

}

}//NonStopTool
