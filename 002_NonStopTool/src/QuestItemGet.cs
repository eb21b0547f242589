/*
 * Achievement that counts items obtained, matched by item index or item group; grade events are
 * not counted. The total carries into each new tier. Its name and progress text use the measure
 * format rather than positional numbers.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

//------------------------------------------------
// ITEM 획득
//------------------------------------------------
public class QuestItemGet : QuestInfo
{
  public QuestItemGet()
  {
  }
  
  public override QuestType GetQuestType()
  {
    return QuestType.QT_ItemGet;
  }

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
  /// The name's first format slot takes the target count in measure format.
  /// </summary>
  public override string GetQuestName()
  {
    GlobalFuntion.strLocal.Clear();
    GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize(m_QuestData.m_strName), UIFuntion.GetMeasureString(m_QuestData.m_ConditionCount));

    return GlobalFuntion.strLocal.ToString();
  }
  
  /// <summary>
  /// Caps progress at the target, so 130 of 100 reads as the measure of 100 over itself. Both sides
  /// use the measure format, unlike the base version.
  /// </summary>
  public override string GetQuestConditionCountProgressString()
  {
    double dCurConditionCount = GetQuestConditonCount();
    double dTargetConditionCount = GetQuestTargetConditonCount();
    
    if(dCurConditionCount > dTargetConditionCount)
      dCurConditionCount = dTargetConditionCount;
    
    GlobalFuntion.strLocal.Clear();
    GlobalFuntion.strLocal.Append(UIFuntion.GetMeasureString(dCurConditionCount));
    GlobalFuntion.strLocal.Append(" / ");
    GlobalFuntion.strLocal.Append(UIFuntion.GetMeasureString(dTargetConditionCount));
    
    return GlobalFuntion.strLocal.ToString();
  }
}
