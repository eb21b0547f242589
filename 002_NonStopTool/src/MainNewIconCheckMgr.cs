/*
 * Singleton with two AddItem overloads. Each checks whether an item is equipment, by item type or
 * by equipment detail type, and then returns.
 */
using UnityEngine;

public class MainNewIconCheckMgr : UnitySingleton<MainNewIconCheckMgr>
{
	public void AddItem (nonstopCommon.Data.rtDataItem itemData)
	{
		if (itemData.m_itemType == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP)
		{
			
		}
	}
	
	public void AddItem (ItemInfo itemInfo)
	{
		if (itemInfo != null && itemInfo.GetEquipDeatilType () != nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_NONE)
		{
			
		}
	}

}
