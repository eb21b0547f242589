/*
 * Achievement that counts distinct items whose group list shares a value with the row's params.
 * m_listCollectionIndex records each item already counted, so no item is counted twice, whether it
 * came from the first scan or from a later group event. Only group sub-type events count, and the
 * total carries into the next tier.
 */
using UnityEngine;
using System.Collections.Generic;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

//------------------------------------------------
// ITEM 수집
//------------------------------------------------
public class QuestItemCollection : QuestInfo
{
  /// <summary>
  /// Indices of items already counted. The list guards against double counting and also makes
  /// InitItemCollection skip once it holds anything.
  /// </summary>
  private List<int> m_listCollectionIndex = new List<int>();

  public QuestItemCollection()
  {
  }
  
  public override QuestType GetQuestType()
  {
    return QuestType.QT_ItemCollection;
  }

  /// <summary>
  /// Recounts from zero over the given items, adding one for each item with any group in the row's
  /// params. For example, params {10} with items A {10, 20}, B {30} and C with no groups give a
  /// count of 1 and a list of [A]. If nothing matches, the list stays empty and a later call scans
  /// again.
  /// </summary>
  public void InitItemCollection(List<ItemInfo> listItemInfo)
  {
    if(m_listCollectionIndex.Count > 0)
      return;

    m_AssignmentInfo.m_dCurConditionCount = 0;

    int nItemCount = listItemInfo.Count;
    for(int ii = 0;ii < nItemCount;ii++)
    {
      if(listItemInfo[ii].GetItemGroup() == null || listItemInfo[ii].GetItemGroup().Length == 0)
        continue;

      bool bBreak = false;
      for(int jj = 0;jj < m_QuestData.m_ConditionParam1.Length && !bBreak;jj++)
      {
        for(int kk = 0;kk < listItemInfo[ii].GetItemGroup().Length;kk++)
        {
          if(listItemInfo[ii].GetItemGroup()[kk] == m_QuestData.m_ConditionParam1[jj])
          {
            m_AssignmentInfo.m_dCurConditionCount++;
            m_listCollectionIndex.Add(listItemInfo[ii].GetItemIndex());
            bBreak = true;
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Refuses an item already in the list. A newly matched item is recorded only after its count is
  /// accepted.
  /// </summary>
  protected override bool AddGroupIDConditionCount(ItemInfo itemInfo, double dCount)
  {
    int nCollectionCount = m_listCollectionIndex.Count;
    for(int ii = 0;ii < nCollectionCount;ii++)
    {
      if(m_listCollectionIndex[ii] == itemInfo.GetItemIndex())
        return false;
    }

    bool bAdded = AddConditionCount(dCount, itemInfo.GetItemGroup());
    if(bAdded)
      m_listCollectionIndex.Add(itemInfo.GetItemIndex());

    return bAdded;
  }

  protected override void NextQeust()
  {
    NextQeustForAccrue();
  }

  public override double GetQuestTargetConditonCount()
  {
    return m_QuestData.m_ConditionCount;
  }

  public override string GetQuestName()
  {
    GlobalFuntion.strLocal.Clear();
    GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize(m_QuestData.m_strName), UIFuntion.GetMeasureString(m_QuestData.m_ConditionCount));

    return GlobalFuntion.strLocal.ToString();
  }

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
