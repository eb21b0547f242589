using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class QuestRebirth : QuestInfo
{
  public QuestRebirth()
  {

  }

  public override QuestType GetQuestType()
  {
    return QuestType.QT_Rebirth;
  }

  protected override void NextQeust()
  {
    // 9999회 도달시 버튼을 더이상 활성화 시키지 않는다.
    // 이로 인해 임의의 ID로 등록된 달성 목표(계속 카운팅중)를 임시 처리함.
    NextQeustForAccrue();
  }
  
  public override double GetQuestTargetConditonCount()
  {
    return m_QuestData.m_ConditionCount;
  }

  /// <summary>
  /// Reports the same achievement ID differently depending on the chain step.
  /// </summary>
  public override void SendSocialAchievement()
  {  
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_ACHIEVEMENT)
      return;
    
    // 9999회 달성시 할당된 ID가 다시 등록되므로 태초에 등록된것은 예외 처리
    CAchievementInfo pAchievement = m_AssignmentInfo as CAchievementInfo;
    // From the second chain step on, the normal count report applies.
    if(pAchievement.m_nCurCount > 1)
    {
      base.SendSocialAchievement();
      return;
    }
    
    rtDataAchievement pQuestData = m_QuestData as rtDataAchievement;
    string strAchievementID = GlobalFuntion.GetAchievementIDByPlatform(pQuestData);
    
    if(strAchievementID == string.Empty)
      return;

    // The first step sends a fixed 100.0f through SendAchievement rather than the count.
    UnitySingleton<SocialManager>.Instance.SendAchievement(strAchievementID, 100.0f);
  }
}
