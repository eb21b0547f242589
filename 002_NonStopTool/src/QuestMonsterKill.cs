/*
 * Achievement that counts kills from unit events: by unit index, by monster group for monster
 * units, or by grade. The total carries into each new tier.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

//------------------------------------------------
// 적 킬
//------------------------------------------------
public class QuestMonsterKill : QuestInfo
{
  public QuestMonsterKill()
  {
  }
  
  public override QuestType GetQuestType()
  {
    return QuestType.QT_MonsterKill;
  }
  
  protected override void NextQeust()
  {
    NextQeustForAccrue();
  }
  
  protected override bool AddIndexConditionCount(Unit unit, int nCount)
  {
    return AddConditionCount(nCount, unit.GetUnitInfo().GetUnitIndex());
  }
  
  /// <summary>
  /// Units that are not monsters never count toward group goals.
  /// </summary>
  protected override bool AddGroupIDConditionCount(Unit unit, int nCount)
  {
    if(unit.GetUnitType() == UNIT_TYPE.UT_MONSTER)
    {
      rtDataEnemy pEnemy = unit.GetUnitInfo().GetUnitData() as rtDataEnemy;
      return AddConditionCount(nCount, pEnemy.m_MonsterGroupID);
    }
    
    return false;
  }
  
  /// <summary>
  /// Boss detail types match param 2 and every other unit matches 1. So row params {2} count only
  /// bosses, and {1, 2} count every kill.
  /// </summary>
  protected override bool AddGradeConditionCount(Unit unit, int nCount)
  {
    if(unit.GetUnitDetailType() == UNIT_DETAIL_TYPE.UDT_BOSS)
      return AddConditionCount(nCount, 2);     // GRADE_TYPE_BOSS
    
    return AddConditionCount(nCount, 1);       // GRADE_TYPE_ENEMY
  }
  
  public override double GetQuestTargetConditonCount()
  {
    return m_QuestData.m_ConditionCount;
  }
}
