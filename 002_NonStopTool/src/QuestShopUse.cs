/*
 * Counts shop use by item index or item group. Unlike the other item kinds, it keeps the base tier
 * advance, so progress restarts at 0 in each new tier.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;


//------------------------------------------------
// 상점 사용
//------------------------------------------------
public class QuestShopUse : QuestInfo
{
  public QuestShopUse()
  {
  }
  
  public override QuestType GetQuestType()
  {
    return QuestType.QT_ShopUse;
  }
  
  protected override bool AddIndexConditionCount(ItemInfo itemInfo, double dCount)
  {
    return AddConditionCount(dCount, itemInfo.GetItemIndex());
  }
  
  protected override bool AddGroupIDConditionCount(ItemInfo itemInfo, double dCount)
  {
    return AddConditionCount(dCount, itemInfo.GetItemGroup());
  }

  public override double GetQuestTargetConditonCount()
  {
    return m_QuestData.m_ConditionCount;
  }
}
