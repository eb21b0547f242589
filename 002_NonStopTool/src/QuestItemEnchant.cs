/*
 * Achievement that counts item enhancements, matched by item index, item group or the item's equip
 * grade as an int against the row's params. The total carries into each new tier.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

//------------------------------------------------
// ITEM 강화
//------------------------------------------------
public class QuestItemEnchant : QuestInfo
{
  public QuestItemEnchant()
  {
  }
  
  public override QuestType GetQuestType()
  {
    return QuestType.QT_ItemEnchant;
  }
  
  protected override bool AddIndexConditionCount(ItemInfo itemInfo, double dCount)
  {
    return AddConditionCount(dCount, itemInfo.GetItemIndex());
  }
  
  protected override bool AddGroupIDConditionCount(ItemInfo itemInfo, double dCount)
  {
    return AddConditionCount(dCount, itemInfo.GetItemGroup());
  }
  
  /// <summary>
  /// The grade uses the single-param filter, so a grade value of 0 or less counts without matching.
  /// </summary>
  protected override bool AddGradeConditionCount(ItemInfo itemInfo, double dCount)
  {
    return AddConditionCount(dCount, (int)itemInfo.GetEquipGrade());
  }
  
  protected override void NextQeust()
  {
    NextQeustForAccrue();
  }
  
  public override double GetQuestTargetConditonCount()
  {
    return m_QuestData.m_ConditionCount;
  }
}
