/*
 * Tracks the latest reported stage value, which carries into the next tier.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class QuestStageGoal : QuestInfo
{
  public QuestStageGoal()
  {
  }
  
  public override QuestType GetQuestType()
  {
    return QuestType.QT_StageGoal;
  }
  
  /// <summary>
  /// Overwrites progress with the reported value, which can lower it, and ignores the param. It
  /// sets m_bDone without calling CheckConditionCount, so no social update is sent.
  /// </summary>
  public override bool AddConditionCount(double dCount,int nConditionParam)
  {
    m_AssignmentInfo.m_dCurConditionCount = dCount;
    
    if(m_AssignmentInfo.m_dCurConditionCount >= m_QuestData.m_ConditionCount)
      m_bDone = true;
    
    return true;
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
