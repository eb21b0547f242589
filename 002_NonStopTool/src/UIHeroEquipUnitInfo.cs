/*
 * A unit-info variant used for previewing equipment. Both setters change the equipped-item
 * dictionary and then recompute abilities with CalAbilityInfo.
 */
using System.Collections.Generic;

using static nonstopCommon.CommDefine;

public class UIHeroEquipUnitInfo : PlayerUnitInfo
{
    public override void SetEquipItem(Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo> dicEquiped)
    {
        m_dicEquipedItemInfo.Clear();

        // Entries are copied into m_dicEquipedItemInfo one by one. Later single-slot changes
        // therefore edit that dictionary, not the one passed in.
        Dictionary<EQUIP_DETAIL_TYPE, EquipItemInfo>.Enumerator i = dicEquiped.GetEnumerator();
        while(i.MoveNext())
        {
            m_dicEquipedItemInfo.Add(i.Current.Key, i.Current.Value);
        }

        CalAbilityInfo();
    }

    public void SetEquipItem(EQUIP_DETAIL_TYPE type, EquipItemInfo equipItemInfo)
    {
        // Adds the slot if it is missing, otherwise replaces it. Either way, each slot holds at
        // most one item.
        if(!m_dicEquipedItemInfo.ContainsKey(type))
        {
            m_dicEquipedItemInfo.Add(type, equipItemInfo);
        }
        else
        {
            m_dicEquipedItemInfo[type] = equipItemInfo;
        }

        CalAbilityInfo();
    }
}
