/*
 * Offers a fixed list of unit choices and turns the chosen one into a Spawn record passed to the
 * listener given to Init. Selecting a list item immediately runs OnOK, which reads the unit index
 * from the item and the scale from the input field. The spawn is placed at the origin facing
 * forward. OpenWindow resets the scale field to 1 on every opening.
 */
using UnityEngine;
using System.Collections.Generic;


namespace NonStopTool
{
public struct stUnitItem
{
    public stUnitItem(int nIndex, string strIcon)
    {
        m_nIndex = nIndex;
        m_strIcon = strIcon;
    }

    public int m_nIndex;
    public string m_strIcon;
}

/// 스폰 몬스터 편집창 클래스
public class MapToolUIAddSpawn : MapToolUIListBase
{
    public UIInput m_inputScale;

    event NonStopEventListenerSapwnParam OnAddSpawn;

    public void Init(NonStopEventListenerSapwnParam addSpawn)
    {
        // += means a second Init registers the handler again, and OnOK would then raise it twice.
        OnAddSpawn += addSpawn;     
        SetSpawnUnitList();
    }

    public void SetSpawnUnitList()
    {
        List<stUnitItem> list = new List<stUnitItem>();
        // Each entry pairs a unit index, which becomes the item's label, with an icon name.
        list.Add(new stUnitItem(1, "obj_2"));
        list.Add(new stUnitItem(2, "obj_4"));
        list.Add(new stUnitItem(3, "obj_1"));
        list.Add(new stUnitItem(4, "obj_3"));
        list.Add(new stUnitItem(5, "obj_5"));

        float fItemXGap   = 0;           // 리스트 아이템 x좌표 위치 오프셋
        float fItemYGap   = 0;           // 리스트 아이템 y좌표 위치 오프셋        
        int nCreateCount = 0;                                   // 생성할때 쓰기 위한 카운터

        foreach (stUnitItem item in list)
        {
            ToolUIUnitItem uiItem = CreateItem(item.m_nIndex.ToString(), ref nCreateCount, ref fItemXGap, ref fItemYGap) as ToolUIUnitItem;
            uiItem.SetData(item);
        }
    }

    public void OnOK()
    {
        ToolUIUnitItem uiItem = GetItem(m_nSelectItemIndex) as ToolUIUnitItem;
        Spawn spawn         = new Spawn();
        spawn.m_nUnitIndex  = uiItem.GetData();
        // Scale is whatever text the user typed, converted by ToFloat; OpenWindow seeds it with
        // "1".
        spawn.m_fScale      = m_inputScale.value.ToFloat();
        spawn.m_vPos        = Vector3.zero;
        spawn.m_vDir        = Vector3.forward;
        OnAddSpawn(spawn);
    }

    /// <summary>
    /// Picking an item confirms it at once; there is no separate OK step.
    /// </summary>
    public override void SelectItem()
    {
        OnOK();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        m_inputScale.value  = "1";
    }
}


}//NonStopTool
