using UnityEngine;
using nonstopCommon.CommDefine;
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
    return QuestType.SkillUse;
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
