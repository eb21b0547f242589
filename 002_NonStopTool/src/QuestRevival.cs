/*
 * Achievement fed only through the integer-param overloads, because its item and unit hooks still
 * refuse. Claimed tiers keep the total.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class QuestRevival : QuestInfo
{
  public QuestRevival()
  {
    
  }
  
  public override QuestType GetQuestType()
  {
    return QuestType.QT_Revival;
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
