/*
 * Achievement that adds up items gained, matched by item index or item group against the row's
 * params. Grade events are not counted. Claiming a tier keeps the running total for the next one.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

//------------------------------------------------
// ITEM 획득 누적
//------------------------------------------------
public class QuestItemAccrue : QuestInfo
{
  public QuestItemAccrue()
  {
  }

  public override QuestType GetQuestType()
  {
    return QuestType.QT_ItemAccrue;
  }

  /// <summary>
  /// The index goes through the single-param filter, so an index of 0 or less counts without
  /// matching.
  /// </summary>
  protected override bool AddIndexConditionCount(ItemInfo itemInfo, double dCount)
  {
    return AddConditionCount(dCount, itemInfo.GetItemIndex());
  }
  
  protected override bool AddGroupIDConditionCount(ItemInfo itemInfo, double dCount)
  {
    return AddConditionCount(dCount, itemInfo.GetItemGroup());
  }

  protected override void NextQeust()
  {
    NextQeustForAccrue();
  }

  public override double GetQuestTargetConditonCount()
  {
    return m_QuestData.m_ConditionCount;
  }

  /// <summary>
  /// The description's first format slot takes the target count in measure format.
  /// </summary>
  public override string GetQuestDescription()
  {
    GlobalFuntion.strLocal.Clear();
    GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize(m_QuestData.m_strDescription), UIFuntion.GetMeasureString(m_QuestData.m_ConditionCount));
    return GlobalFuntion.strLocal.ToString();
  }
}
