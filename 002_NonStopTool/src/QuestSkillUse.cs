/*
 * Skill-use achievement fed only through the integer-param overloads; item and unit events refuse.
 * The total carries into each new tier.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;


//------------------------------------------------
// 스킬 사용
//------------------------------------------------
public class QuestSkillUse : QuestInfo
{
  public QuestSkillUse()
  {
  }
  
  public override QuestType GetQuestType()
  {
    return QuestType.QT_SkillUse;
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
