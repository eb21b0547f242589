/*
 * Base class for every quest and achievement kind. It pairs the table row that describes the goal
 * (m_QuestData) with the player's progress record (m_AssignmentInfo) and decides when the goal is
 * met. Game events come in through the AddConditionCount overloads: item and unit events are
 * routed by the row's sub type to hooks that subclasses override. Accepted counts go to
 * CheckConditionCount, which sets m_bDone and, for achievements, reports progress to the social
 * service. SetGetedReward moves an achievement on to its linked next tier. Init must run before
 * any other member, because they all read the row and the record.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public abstract class QuestInfo
{
  //------------------------------------------------
  // protected variables
  //------------------------------------------------

  protected rtDataAssignment  m_QuestData;
  /// <summary>
  /// The player's progress record, holding the current count and the reward flag. It is cast to
  /// CAchievementInfo or CQuestInfo according to m_eAssignmentType.
  /// </summary>
  protected CAssignmentInfo   m_AssignmentInfo;
  /// <summary>
  /// Set once the count reaches the target. Only a tier advance clears it.
  /// </summary>
  protected bool              m_bDone;
  protected bool              m_bApply;
  /// <summary>
  /// Chooses how the record and the row are cast. Getters that belong to the other kind return 0 or
  /// null.
  /// </summary>
  protected ASSIGNMENT_TYPE   m_eAssignmentType;

  public abstract QuestType GetQuestType();


  //------------------------------------------------
  // protected Functions
  //------------------------------------------------
  protected QuestInfo(){ }

  public ASSIGNMENT_TYPE GetAssignmentType()
  {
    return m_eAssignmentType;
  }


  //------------------------------------------------
  // public Functions
  //------------------------------------------------
  public virtual void Init(rtDataAssignment data, CAssignmentInfo info, ASSIGNMENT_TYPE eType)
  {
    m_QuestData = data;
    m_AssignmentInfo = info;
    CheckConditionCount();
    m_eAssignmentType = eType;
  }

  /// <summary>
  /// Only an achievement whose row links to a next row advances; otherwise the object stays done
  /// and rewarded. Advancing clears the done and reward flags, raises the tier count, restarts
  /// progress at 0 and opens the new tier on the social service at 0.
  /// </summary>
  protected virtual void NextQeust()
  {
    if(m_eAssignmentType == ASSIGNMENT_TYPE.ASST_ACHIEVEMENT)
    {
      
      rtDataAchievement currentAchievementData = m_QuestData as rtDataAchievement;
      rtDataAchievement nextAchievementData = currentAchievementData.linkNextAssignment.GetData();

      if(nextAchievementData != null)
      {
        m_bDone = false;
        // 다음 달성도를 진행하게 되면 보상을 다시 받게 함
        m_AssignmentInfo.m_bGetedReward = false;

        CAchievementInfo pAchievement = m_AssignmentInfo as CAchievementInfo;
        pAchievement.m_nCurCount++;
        
        // 리스트 정렬시 카운트 표시 순서를 맞추기 위해 index값 직접 할당
        pAchievement.m_nIndex = nextAchievementData.Index;
        pAchievement.m_dCurConditionCount = 0;

        m_QuestData = nextAchievementData;
        OpenSocialAchievement(nextAchievementData);
      }
    }
  }

  /// <summary>
  /// Works like NextQeust but keeps the current count, so progress carries into the next tier. For
  /// example, 130 counted toward a target of 100 shows 130 / 500 when the next target is 500.
  /// m_bDone stays false until the next count update checks it again, even if the carried count
  /// already meets the new target.
  /// </summary>
  protected void NextQeustForAccrue()
  {
    if(m_eAssignmentType == ASSIGNMENT_TYPE.ASST_ACHIEVEMENT)
    {
      
      rtDataAchievement currentAchievementData = m_QuestData as rtDataAchievement;
      rtDataAchievement nextAchievementData = currentAchievementData.linkNextAssignment.GetData();

      if(nextAchievementData != null)
      {
        m_bDone = false;
        m_AssignmentInfo.m_bGetedReward = false;

        CAchievementInfo pAchievement = m_AssignmentInfo as CAchievementInfo;
        pAchievement.m_nCurCount++;
        pAchievement.m_nIndex = nextAchievementData.Index;
  

        m_QuestData = nextAchievementData;
        OpenSocialAchievement(nextAchievementData);
      }
    }
  }

  /// <summary>
  /// The event counts only if any of its params equals any of the row's ConditionParam1 values; for
  /// example, row {3, 7} and event {5, 7} match on 7. A null event array is refused. An empty
  /// array, or a row with no params, counts without any matching.
  /// </summary>
  public virtual bool AddConditionCount(double dCount, int[] arrayConditionParam)
  {
    if(arrayConditionParam == null)
      return false;

    if(m_QuestData.m_ConditionParam1 != null && arrayConditionParam != null && arrayConditionParam.Length > 0)
    {
      bool bFind = false;
      for(int ii = 0;ii < m_QuestData.m_ConditionParam1.Length;ii++)
      {
        for(int jj = 0;jj < arrayConditionParam.Length;jj++)
        {
          if(m_QuestData.m_ConditionParam1[ii] == arrayConditionParam[jj])
          {
            bFind = true;
            break;
          }
        }
        if(bFind)
          break;
      }

      if(!bFind)
        return false;
    }
  
    m_AssignmentInfo.m_dCurConditionCount += dCount;
    CheckConditionCount();
    return true;
  }
  
  /// <summary>
  /// An event param of 0 or less, or a row with no params, skips matching and always counts.
  /// Otherwise the param must equal one of the row's params.
  /// </summary>
  public virtual bool AddConditionCount(double dCount,int nConditionParam)
  {
    if(m_QuestData.m_ConditionParam1 != null && nConditionParam > 0)
    {
      bool bFind = false;
      for(int ii = 0;ii < m_QuestData.m_ConditionParam1.Length;ii++)
      {
        if(m_QuestData.m_ConditionParam1[ii] == nConditionParam)
        {
          bFind = true;
          break;
        }
        if(bFind)
          break;
      }
      
      if(!bFind)
        return false;
    }
    
    m_AssignmentInfo.m_dCurConditionCount += dCount;
    CheckConditionCount();
    return true;
  }

  /// <summary>
  /// Routes by the row's sub type. The base hooks refuse, so each subclass opts in only to the sub
  /// types it supports; any other sub type returns false.
  /// </summary>
  public virtual bool AddConditionCount(ItemInfo itemInfo, double dCount)
  {
    if(m_QuestData.m_QuestSubType == QuestSubType.QST_Index)
      return AddIndexConditionCount(itemInfo, dCount);
    else if(m_QuestData.m_QuestSubType == QuestSubType.QST_GroupID)
      return AddGroupIDConditionCount(itemInfo, dCount);
    else if(m_QuestData.m_QuestSubType == QuestSubType.QST_Grade)
      return AddGradeConditionCount(itemInfo, dCount);

    return false;
  }

  protected virtual bool AddIndexConditionCount(ItemInfo itemInfo, double dCount)
  {
    return false;
  }

  protected virtual bool AddGroupIDConditionCount(ItemInfo itemInfo, double dCount)
  {
    return false;
  }

  protected virtual bool AddGradeConditionCount(ItemInfo itemInfo, double dCount)
  {
    return false;
  }

  /// <summary>
  /// Routes unit events such as kills in the same way.
  /// </summary>
  public virtual bool AddConditionCount(Unit unit, int nCount)
  {
    if(m_QuestData.m_QuestSubType == QuestSubType.QST_Index)
      return AddIndexConditionCount(unit, nCount);
    else if(m_QuestData.m_QuestSubType == QuestSubType.QST_GroupID)
      return AddGroupIDConditionCount(unit, nCount);
    else if(m_QuestData.m_QuestSubType == QuestSubType.QST_Grade)
      return AddGradeConditionCount(unit, nCount);

    return false;
  }

  protected virtual bool AddIndexConditionCount(Unit unit, int nCount)
  {
    return false;
  }
  
  protected virtual bool AddGroupIDConditionCount(Unit unit, int nCount)
  {
    return false;
  }
  
  protected virtual bool AddGradeConditionCount(Unit unit, int nCount)
  {
    return false;
  }

  /// <summary>
  /// For an achievement with a next tier, NextQeust clears this flag again straight away.
  /// </summary>
  public void SetGetedReward()
  {
    m_AssignmentInfo.m_bGetedReward = true;
    NextQeust();
  }

  /// <summary>
  /// Never clears m_bDone. It reports to the social service on every call, whether or not the
  /// target is met.
  /// </summary>
  public void CheckConditionCount()
  {
    if(m_AssignmentInfo.m_dCurConditionCount >= m_QuestData.m_ConditionCount)
      m_bDone = true;
    
    SendSocialAchievement();
  }

  public void SetApply()
  {
    m_bApply = true;

    // Quests also copy the flag into the shared record; achievements keep it only on this object.
    if(m_eAssignmentType == ASSIGNMENT_TYPE.ASST_QUEST)
    {
      CQuestInfo pCQuestInfo = m_AssignmentInfo as CQuestInfo;
      pCQuestInfo.m_bApply = m_bApply;
    }
  }

  /// <summary>
  /// Leaves m_bDone as it is.
  /// </summary>
  public void InitConditionCount()
  {
    m_AssignmentInfo.m_dCurConditionCount = 0;
  }

  /// <summary>
  /// Sends the count truncated to an int, so 12.7 is sent as 12. A row with no ID for the current
  /// platform sends nothing.
  /// </summary>
  public virtual void SendSocialAchievement()
  {  
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_ACHIEVEMENT)
      return;
    
    rtDataAchievement pQuestData = m_QuestData as rtDataAchievement;
    string strAchievementID = GlobalFuntion.GetAchievementIDByPlatform(pQuestData);
    
    if(strAchievementID == string.Empty)
      return;

    UnitySingleton<SocialManager>.Instance.SendAchievementCount(strAchievementID, (int)m_AssignmentInfo.m_dCurConditionCount);
  }

  /// <summary>
  /// Reports a newly opened tier at 0.
  /// </summary>
  public virtual void OpenSocialAchievement(rtDataAchievement achievementData)
  {
    string strAchievementID = GlobalFuntion.GetAchievementIDByPlatform(achievementData);
    
    if(strAchievementID == string.Empty)
      return;
    
    UnitySingleton<SocialManager>.Instance.SendAchievementCount(strAchievementID, 0);
  }

  public int GetQuestIndex()
  {
    return m_QuestData.Index;
  }
  
  /// <summary>
  /// The localized name is a format string whose first slot takes the target count.
  /// GlobalFuntion.strLocal is a shared builder, so it is cleared first and its text is copied out
  /// before returning.
  /// </summary>
  public virtual string GetQuestName()
  {
    GlobalFuntion.strLocal.Clear();
    GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize(m_QuestData.m_strName), TelrariaFuntion.PositionalNumber(m_QuestData.m_ConditionCount));

    return GlobalFuntion.strLocal.ToString();
  }
  
  public string GetQuestIconName()
  {
    return m_QuestData.m_IconName;
  }
  
  public virtual string GetQuestDescription()
  {
    return NonStopDataManager.ToLocalize(m_QuestData.m_strDescription);
  }
  
  public virtual int[] GetQuestConditionParma1()
  {
    return m_QuestData.m_ConditionParam1;
  }
  
  public virtual double GetQuestConditonCount()
  {
    return m_AssignmentInfo.m_dCurConditionCount;
  }
  
  public virtual double GetQuestTargetConditonCount()
  {
    return m_QuestData.m_ConditionCount;
  }
  
  /// <summary>
  /// The result is not clamped: 150 of 100 gives 1.5. Progress of 0 or less gives 0, and a target
  /// of 0 with positive progress gives infinity.
  /// </summary>
  public float GetQuestProgressConditionRate()
  {
    float fRate = 0.0f;
    if(m_AssignmentInfo.m_dCurConditionCount > 0)
      fRate = (float)( m_AssignmentInfo.m_dCurConditionCount / m_QuestData.m_ConditionCount );
    
    return fRate;
  }
  
  public rtDataItem GetQuestRewardItem()
  {
    return m_QuestData.linkRewardItem.GetData();
  }
  
  public int GetQuestRewardCount()
  {
    return m_QuestData.m_RewardCount;
  }

  public bool IsDone()
  {
    return m_bDone;
  }
  
  public bool IsApply()
  {
    return m_bApply;
  }
  
  public bool IsGetedReward()
  {
    return m_AssignmentInfo.m_bGetedReward;
  }

  /// <summary>
  /// The achievement-only getters return 0 for quests.
  /// </summary>
  public int GetAchievementCurCount()
  {
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_ACHIEVEMENT)
      return 0;

    CAchievementInfo pAchievement = m_AssignmentInfo as CAchievementInfo;

    return pAchievement.m_nCurCount;
  }

  public int GetAchievementMaxCount()
  {
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_ACHIEVEMENT)
      return 0;
      
    CAchievementInfo pAchievement = m_AssignmentInfo as CAchievementInfo;
    
    return pAchievement.m_nMaxCount;
  }

  public int GetAchievementListIndex()
  {
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_ACHIEVEMENT)
      return 0;
    
    CAchievementInfo pAchievement = m_AssignmentInfo as CAchievementInfo;
    
    return pAchievement.m_nListIndex;
  }

  /// <summary>
  /// The quest-only getters return 0 or null for achievements.
  /// </summary>
  public int GetQuestStageIndex()
  {
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_QUEST)
      return 0;
  
    rtDataQuest pQuest = m_QuestData as rtDataQuest;
    return pQuest.linkQuestStage.GetDataIndex();
  }
  
  public rtDataQuestStage GetQuestStageData()
  {
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_QUEST)
      return null;

    rtDataQuest pQuest = m_QuestData as rtDataQuest;
    return pQuest.linkQuestStage.GetData();
  }

  public rtDataItem GetQuestRewardItem2()
  {
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_QUEST)
      return null;
  
    rtDataQuest pQuest = m_QuestData as rtDataQuest;
    return pQuest.linkRewardItem2.GetData();
  }
  
  public int GetQuestRewardCount2()
  {
    if(m_eAssignmentType != ASSIGNMENT_TYPE.ASST_QUEST)
      return 0;

    rtDataQuest pQuest = m_QuestData as rtDataQuest;
    return pQuest.m_RewardCount2;
  }

  public virtual string GetQuestConditionCountProgressString()
  {
    double dCurConditionCount = GetQuestConditonCount();
    double dTargetConditionCount = GetQuestTargetConditonCount();

    // Caps the shown progress at the target, so 130 of 100 reads as 100 / 100.
    if(dCurConditionCount > dTargetConditionCount)
      dCurConditionCount = dTargetConditionCount;

    GlobalFuntion.strLocal.Clear();
    GlobalFuntion.strLocal.Append(TelrariaFuntion.PositionalNumber(dCurConditionCount));
    GlobalFuntion.strLocal.Append(" / ");
    GlobalFuntion.strLocal.Append(TelrariaFuntion.PositionalNumber(dTargetConditionCount));
    
    return GlobalFuntion.strLocal.ToString();
  }

  public void SetTest(int nIndex, bool bDone)
  {
  }
}
