/*
 * Builds and tracks three kinds of player goals (quests, challenges and achievements) from the
 * data tables and from the saved progress lists passed to Init. It also feeds gameplay progress
 * into these goals. Init must run first: it stores the saved lists, then builds each runtime list,
 * and creates saved entries for table rows that have none. Gameplay calls a SetQuestFullFill
 * overload, which adds progress to every achievement and challenge of the matching type. When a
 * goal first completes, that call fires the done listener and saves; it then re-sorts achievements
 * and raises the refresh listener. Level-up achievements are reported separately to SocialManager
 * as a percentage.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// One shared instance through UnitySingleton; SetEvent wires the two listeners that the progress
/// methods invoke.
/// </summary>
public class QuestManager : UnitySingleton<QuestManager>
{
    public bool m_bPKModeStart = false;
	/// <summary>
	/// Saved quest progress handed in by Init; CreateQuest appends an entry for each table quest
	/// that has none, and because this is the caller's own list object, the caller's list grows
	/// too.
	/// </summary>
	List<CQuestInfo>	    m_listQuestInfo;
    /// <summary>
    /// Saved challenge set plus the success counters that GetChallengeSucessCountReward reads and
    /// resets; ResetChallenge replaces its entries.
    /// </summary>
    CChallengeInfo          m_ChallengeInfo;
    /// <summary>
    /// Saved achievement progress, one entry per achievement list matched on m_nListIndex, whose
    /// m_nIndex names the achievement currently tracked in that chain.
    /// </summary>
    List<CAchievementInfo>  m_listAchievementInfo;

    /// <summary>
    /// Runtime goal objects rebuilt by the Create methods; the public getters return these same
    /// list objects, not copies.
    /// </summary>
    List<QuestInfo>			m_listQuest = new List<QuestInfo>();
    List<QuestInfo>			m_listChallenge = new List<QuestInfo>();
    List<QuestInfo>			m_listAchievement = new List<QuestInfo>();
    /// <summary>
    /// Level-up achievements that have a platform achievement ID, searched by level in
    /// GetLevelUpAchievement.
    /// </summary>
    List<rtDataAchievement> m_listLevelUpAchievement = new List<rtDataAchievement>();
	/// <summary>
	/// Quest chosen by ChangeNextQuest; null until that first runs.
	/// </summary>
	QuestInfo m_curQuest;

	/// <summary>
	/// Either listener may be null; each place that invokes one checks for null first.
	/// </summary>
	NonStopEventListener					 OnRefreshInfoEvent;
	NonStopEventListenerQuestInfoQuestTypeParam     OnQuestDoneEvent;

	public void SetEvent(
		NonStopEventListener refreshInfoEvent,
		NonStopEventListenerQuestInfoQuestTypeParam questDoneEvent)
	{
		OnRefreshInfoEvent = refreshInfoEvent;
		OnQuestDoneEvent = questDoneEvent;
	}

	/// <summary>
	/// The lists are stored before building because the builders look up and append to the saved
	/// lists. A new save, or a challenge set whose rewards are all taken, gets three new challenges.
	/// </summary>
	public void Init (PlayerGameInfo gameInfo, List<CQuestInfo> listMission, CChallengeInfo questInfo, List<CAchievementInfo> listAchievementInfo)
	{
		m_listQuestInfo = listMission;
        m_ChallengeInfo = questInfo;
        m_listAchievementInfo = listAchievementInfo;

        // Quests are built first; the current quest is chosen only once the training tutorial is
        // complete.
        CreateQuest(gameInfo.GetTutorialCompleted(FirstTutorialPhase.FTP_Training));
        if (m_ChallengeInfo.m_listChallengeInfo.TrueForAll(info => info.m_bGetedReward))
            ResetChallenge();
        else
            CreateChallenge();
        // Achievements need gameInfo so item-collection goals can start from the player's current
        // items.
        CreateAchievement(gameInfo);
	    CreateLevelUpAchievement();
	}

    // 미션 어싸인먼트 생성
    QuestInfo CreateAssignment(QuestType questType)
    {
        // Maps each listed quest type to its goal class; any other type yields null.
        QuestInfo curAssignment = null;
        switch (questType)
        {
            case QuestType.QT_UserLevel: curAssignment = new QuestUserLevelUp(); break;
            case QuestType.QT_Rebirth: curAssignment = new QuestRebirth(); break;
            case QuestType.QT_Revival: curAssignment = new QuestRevival(); break;
            case QuestType.QT_StageGoal: curAssignment = new QuestStageGoal(); break;
            case QuestType.QT_StageClear: curAssignment = new QuestStageClear(); break;
            case QuestType.QT_SkillUse: curAssignment = new QuestSkillUse(); break;
            case QuestType.QT_ShopUse: curAssignment = new QuestShopUse(); break;
            case QuestType.QT_MonsterKill: curAssignment = new QuestMonsterKill(); break;
            case QuestType.QT_ItemGet: curAssignment = new QuestItemGet(); break;
            case QuestType.QT_ItemUse: curAssignment = new QuestItemUse(); break;
            case QuestType.QT_ItemAccrue: curAssignment = new QuestItemAccrue(); break;
            case QuestType.QT_ItemEnchant: curAssignment = new QuestItemEnchant(); break;
            case QuestType.QT_ItemCollection: curAssignment = new QuestItemCollection(); break;
        }

        return curAssignment;
    }

    QuestInfo CreateAssignment(rtDataAssignment data, CAssignmentInfo info, ASSIGNMENT_TYPE type)
    {
        // Init binds the goal to its table row, saved progress and kind; it is skipped when the
        // type has no class.
        QuestInfo curAssignment = CreateAssignment(data.m_QuestType);
        if(curAssignment != null)
            curAssignment.Init(data, info, type);

        return curAssignment;
    }

    void CreateQuest(bool bTutorialComplete)
    {
        // Only the runtime list is cleared; saved entries persist and are reused by matching table
        // index.
        m_listQuest.Clear();

        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Quest);
        foreach (KeyValuePair<int, rtData> pair in table)
        {
            rtDataQuest data = (rtDataQuest)pair.Value;
            CQuestInfo info = GetCQuestInfo(data.Index);
            
            // 서버에 정보가 없어서 생성해야된다면 
            if (info == null)
            {
                info = new CQuestInfo();
                info.m_nIndex = data.Index;
                info.m_dCurConditionCount = 0;
                info.m_bGetedReward = false;
                info.m_bApply = false;
                m_listQuestInfo.Add(info);
            }

            QuestInfo curQuest = CreateAssignment(data, info, ASSIGNMENT_TYPE.ASST_QUEST);
            if (curQuest == null)
                continue;

            // A saved applied flag is restored onto the rebuilt goal.
            if (info.m_bApply)
                curQuest.SetApply();

            // Only unfinished quests re-initialise their condition count; finished ones keep their
            // saved count.
            if (curQuest.IsDone() == false)
                curQuest.InitConditionCount();

            m_listQuest.Add(curQuest);
        }

        if (bTutorialComplete)
            ChangeNextQuest();
    }

    void CreateChallenge()
    {
        m_listChallenge.Clear();

        // Rebuilds challenges in saved order from the table rows their saved indexes name; the
        // null result of an unmapped type is still added.
        for (int i = 0, count = m_ChallengeInfo.m_listChallengeInfo.Count; i < count; i++ )
        {
            CAssignmentInfo assignmentInfo = m_ChallengeInfo.m_listChallengeInfo[i];
            rtDataChallenge data = (rtDataChallenge)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Challenge, assignmentInfo.m_nIndex);
            QuestInfo curQuest = CreateAssignment(data, assignmentInfo, ASSIGNMENT_TYPE.ASST_CHALLENGE);
            m_listChallenge.Add(curQuest);
        }

    }

    // 챌린지 3개 리셋
    void ResetChallenge()
    {
        // Both runtime and saved challenge lists are cleared, so earlier challenge progress is
        // discarded.
        m_listChallenge.Clear();
        m_ChallengeInfo.m_listChallengeInfo.Clear();

        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Challenge);
        List<rtDataChallenge> listRandomChallenge = new List<rtDataChallenge>();
        List<rtDataChallenge> listTempChallenge = new List<rtDataChallenge>();

        foreach (KeyValuePair<int, rtData> pair in table)
        {
            rtDataChallenge data = (rtDataChallenge)pair.Value;
            listTempChallenge.Add(data);
        }

        // Each pick is removed from the pool, so the three challenges are distinct; a pool of 10
        // rows draws from 10, then 9, then 8.
        for (int i = 0; i < 3; i++)
        {
            rtDataChallenge challenge = TelrariaFuntion.Random<rtDataChallenge>(listTempChallenge.ToArray());
            listRandomChallenge.Add(challenge);
            listTempChallenge.Remove(challenge);
        }
        

        for (int i = 0, count = listRandomChallenge.Count; i < count; i++ )
        {
            rtDataChallenge data = listRandomChallenge[i];
            CAssignmentInfo info = new CAssignmentInfo();
            info.m_nIndex = data.Index;
            info.m_dCurConditionCount = 0;
            info.m_bGetedReward = false;
            m_ChallengeInfo.m_listChallengeInfo.Add(info);

            m_listChallenge.Add(CreateAssignment(data, info, ASSIGNMENT_TYPE.ASST_CHALLENGE));
        }
    }

    void CreateAchievement(PlayerGameInfo gameInfo)
    {
        m_listAchievement.Clear();

        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.AchievementList);
        foreach (KeyValuePair<int, rtData> pair in table)
        {
            rtDataAchievement assignment = null;
            rtDataAchievementList listData = (rtDataAchievementList)pair.Value;
            // Saved entries are found by achievement list, not by achievement, so one entry covers
            // a whole chain.
            CAchievementInfo info = GetCAchievementInfo(listData.Index);

            // 서버에 정보가 없어서 생성해야된다면 
            if (info == null)
            {
                // With no saved entry, tracking starts at the chain's first achievement as step 1
                // of the chain's length.
                assignment = listData.linkFirstAssignment.GetData();
                info = new CAchievementInfo();
                info.m_nIndex = assignment.Index;
                info.m_dCurConditionCount = 0;
                info.m_bGetedReward = false;
                info.m_nListIndex = listData.Index; // 업적 리스트 index
                info.m_nCurCount = 1; // 리스트당 현재 업적 진행 번호
                info.m_nMaxCount = GetMaxAchievementCount(listData); // 리스트당 최대 업적 번호
                m_listAchievementInfo.Add(info);
            }
            else
            {
                // With a saved entry, its m_nIndex picks the achievement, possibly a later step; a
                // list whose saved achievement is missing from the table gets no runtime goal.
                assignment = (rtDataAchievement)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Achievement, info.m_nIndex);
                if (assignment == null)
                    continue;
            }

            QuestInfo curQuest = CreateAssignment(assignment, info, ASSIGNMENT_TYPE.ASST_ACHIEVEMENT);
            if (curQuest == null)
                continue;

            if(curQuest.GetQuestType() == QuestType.QT_ItemCollection)
            {
                QuestItemCollection questItem = (QuestItemCollection)curQuest;
                questItem.InitItemCollection(gameInfo.m_listItems);
            }

            m_listAchievement.Add(curQuest);
        }

        // Sorted once after building so claimable achievements come first.
        SortAchievements();
    }

    void CreateLevelUpAchievement()
    {
        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Achievement);
        foreach (KeyValuePair<int, rtData> pair in table)
        {
            rtDataAchievement data = (rtDataAchievement)pair.Value;

            // 스탭1 : 레벨업 퀘스트만 구분
            if (data.m_QuestType == QuestType.QT_UserLevel
            && GlobalFuntion.GetAchievementIDByPlatform(data) != string.Empty
                )
            {
                m_listLevelUpAchievement.Add(data);
            }
        }
    }

	public void ChangeNextQuest()
	{
        // Picks the first quest, in table order, whose reward is not taken; if every reward is
        // taken, m_curQuest keeps its previous value.
        for (int i = 0, count = m_listQuest.Count; i < count; i++)
        {
            if (!m_listQuest[i].IsGetedReward())
            {
                m_curQuest = m_listQuest[i];
                break;
		}
	}
	}

	/// <summary>
	/// Recomputes the goal's count through CheckConditionCount instead of adding to it; the done
	/// listener fires and the game saves only on the not-done to done transition, and only when a
	/// listener is set.
	/// </summary>
	public void CheckQuestConditionCount(QuestInfo questInfo, QuestKindType eKindType)
	{
		bool bPrevDone = questInfo.IsDone ();
		questInfo.CheckConditionCount ();

		if (bPrevDone == false &&
		    questInfo.IsDone () == true &&
		    OnQuestDoneEvent != null) {
			OnQuestDoneEvent(questInfo, eKindType);
			
			UnitySingleton<PlayerGameInfo>.Instance.SaveData();
        }
    }

    #region get info

    public List<QuestInfo> GetChallengeInfo()
    {
        return m_listChallenge;
    }

    public List<QuestInfo> GetAchievementInfo()
    {
        return m_listAchievement;
    }

    public List<QuestInfo> GetQuestInfo()
    {
        return m_listQuest;
    }

    public QuestInfo GetChallengeInfo(int nIndex)
    {
        return GetQuestInfo(m_listChallenge, nIndex);
    }

    public QuestInfo GetAchievementInfo(int nIndex)
    {
        return GetQuestInfo(m_listAchievement, nIndex);
    }

    public QuestInfo GetQuestInfo(int nIndex)
    {
        return GetQuestInfo(m_listQuest, nIndex);
    }

    /// <summary>
    /// Linear search returning the first goal with that quest index, or null.
    /// </summary>
    QuestInfo GetQuestInfo(List<QuestInfo> list, int nIndex)
    {
        for (int i = 0, count = list.Count; i < count; i++)
        {
            QuestInfo info = list[i];
            if (info.GetQuestIndex() == nIndex)
                return info;
        }

        return null;
    }

    CAchievementInfo GetCAchievementInfo(int nIndex)
    {
        for (int i = 0, count = m_listAchievementInfo.Count; i < count; i++)
        {
            CAchievementInfo info = m_listAchievementInfo[i];
            if (info.m_nListIndex == nIndex)
                return info;
        }

        return null;
    }


    CQuestInfo GetCQuestInfo(int nIndex)
    {
        for (int i = 0, count = m_listQuestInfo.Count; i < count; i++)
        {
            if (m_listQuestInfo[i].m_nIndex == nIndex)
                return m_listQuestInfo[i];
        }

        return null;
    }

    /// <summary>
    /// Counts the chain's length by following linkNextAssignment from the first achievement until
    /// GetData returns null; a chain of three linked achievements gives 3.
    /// </summary>
    int GetMaxAchievementCount(rtDataAchievementList listData)
    {
        int nCount = 1;
        rtDataAchievement assignment = listData.linkFirstAssignment.GetData();
        while (true)
        {
            assignment = assignment.linkNextAssignment.GetData();
            if (assignment == null)
                break;
            nCount++;
        }

        return nCount;
    }

    /// <summary>
    /// Returns the first level-up achievement whose condition count equals the level, or null.
    /// </summary>
    public rtDataAchievement GetLevelUpAchievement(int nLevel)
    {
        for (int i = 0, count = m_listLevelUpAchievement.Count; i < count; i++)
        {
            if (m_listLevelUpAchievement[i].m_ConditionCount == nLevel)
                return m_listLevelUpAchievement[i];
        }

        return null;
    }

    #endregion

    #region done check

    /// <summary>
    /// True when any challenge is done but its reward is still unclaimed.
    /// </summary>
    public bool IsChallengeDone()
    {
        for (int i = 0, count = GetChallengeInfo().Count; i < count; i++)
        {
            QuestInfo info = GetChallengeInfo()[i];
            if (info.IsDone() && info.IsGetedReward() == false)
                return true;
        }

        return false;
    }

    /// <summary>
    /// True only when every quest is done; an empty quest list counts as done.
    /// </summary>
    public bool IsQuestDone()
    {
        for (int i = 0, count = m_listQuest.Count; i < count; i++)
        {
            if (!m_listQuest[i].IsDone())
                return false;
        }

        return true;
    }

    /// <summary>
    /// True when any achievement is done but its reward is still unclaimed.
    /// </summary>
    public bool IsAchievementInfo()
    {
        for (int i = 0, count = GetAchievementInfo().Count; i < count; i++)
        {
            QuestInfo info = GetAchievementInfo()[i];
            if (info.IsDone() && info.IsGetedReward() == false)
                return true;
        }

        return false;
    }

    /// <summary>
    /// An achievement not in the runtime list is resolved by recursing along linkNextAssignment
    /// until one that is in the list is found, and its IsDone is returned; if the chain ends first,
    /// the result is false. Asking about step 1 while step 3 is tracked returns whether step 3 is
    /// done.
    /// </summary>
    public bool CheckAchievementDone(int nIndex)
    {
        QuestInfo info = GetAchievementInfo(nIndex);
        if (info != null)
            return info.IsDone();

        rtDataAchievement data = (rtDataAchievement)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Achievement, nIndex);
        if (data == null || data.linkNextAssignment == null || data.linkNextAssignment.GetData() == null)
            return false;

        return CheckAchievementDone(data.linkNextAssignment.GetData().Index);
	}

    #endregion//done check

    #region challengeInfo

    public QuestInfo GetCurQuestInfo()
	{
        return m_curQuest;
    }

    public int GetCurChallengeSucess5Count()
    {
        return m_ChallengeInfo.m_nChallengeSuccess5Count;
    }

    public int GetCurChallengeSucess10Count()
    {
        return m_ChallengeInfo.m_nChallengeSuccess10Count;
    }

    /// <summary>
    /// n == 5 asks for five random boxes and needs at least 10 on the ten-success counter; any
    /// other n asks for one box and needs at least 5 on the five-success counter. The counter used
    /// is reset to 0 before the draw, and null is returned when its threshold is not met.
    /// </summary>
    public List<rtData> GetChallengeSucessCountReward(int n)
    {
        int nChallengeCount = 1;
        if (n == 5)
            nChallengeCount = 5;

        if (nChallengeCount == 1)
        {
            if (GetCurChallengeSucess5Count() < 5)
                return null;

            m_ChallengeInfo.m_nChallengeSuccess5Count = 0;
        }
        else if (nChallengeCount == 5)
        {
            if (GetCurChallengeSucess10Count() < 10)
                return null;

            m_ChallengeInfo.m_nChallengeSuccess10Count = 0;
        }

        Dictionary<int, rtData> table = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.RandomBox);
        List<rtData> listReward = TelrariaFuntion.RandomList<rtData>(nChallengeCount, table, true);
        return listReward;
    }

    #endregion//challenge

    #region category

    /// <summary>
    /// Progress is dropped while training is incomplete once the title has loaded; before the title
    /// loads, it still applies. Only achievements and challenges of questType are updated here;
    /// quests are not.
    /// </summary>
    public void SetQuestFullFill(double dCount, int nConditionParam1, QuestType questType)
    {
        if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_Training) == false
        && UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded == true)
            return;

        for(int i = 0, count = m_listAchievement.Count; i < count; i++)
        {
            QuestInfo info = m_listAchievement[i];
            if (info.GetQuestType() == questType)
                QuestFullFill(info, dCount, nConditionParam1, QuestKindType.QKT_Achievement);
        }
        foreach (QuestInfo info in m_listChallenge)
            if (info.GetQuestType() == questType)
                QuestFullFill(info, dCount, nConditionParam1, QuestKindType.QKT_Challenge);

        // Re-sorting before the refresh listener runs keeps the achievement order current for
        // whatever the listener shows.
        SortAchievements();

        if (OnRefreshInfoEvent != null)
            OnRefreshInfoEvent.Invoke();
    }

    /// <summary>
    /// Same flow as the single-parameter overload, but each goal receives the whole array of
    /// condition parameters.
    /// </summary>
    public void SetQuestFullFill(double dCount, int[] arrayConditionParam1, QuestType questType)
    {
        if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_Training) == false
       && UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded == true)
            return;

        for (int i = 0, count = m_listAchievement.Count; i < count; i++)
        {
            QuestInfo info = m_listAchievement[i];
            if (info.GetQuestType() == questType)
                QuestFullFill(info, dCount, arrayConditionParam1, QuestKindType.QKT_Achievement);
        }
        foreach (QuestInfo info in m_listChallenge)
            if (info.GetQuestType() == questType)
                QuestFullFill(info, dCount, arrayConditionParam1, QuestKindType.QKT_Challenge);

        SortAchievements();

        if (OnRefreshInfoEvent != null)
            OnRefreshInfoEvent.Invoke();
    }

    /// <summary>
    /// Same flow, passing the item itself so each goal can judge it against its own condition.
    /// </summary>
    public void SetQuestFullFill(ItemInfo itemInfo, double dCount, QuestType questType)
    {
        if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_Training) == false
        && UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded == true)
            return;

        for (int i = 0; i < m_listAchievement.Count; ++i)
        {
            QuestInfo info = m_listAchievement[i];
            if (info.GetQuestType() == questType)
                QuestFullFill(info, itemInfo, dCount, QuestKindType.QKT_Achievement);
        }
        foreach (QuestInfo info in m_listChallenge)
            if (info.GetQuestType() == questType)
                QuestFullFill(info, itemInfo, dCount, QuestKindType.QKT_Challenge);

        SortAchievements();

        if (OnRefreshInfoEvent != null)
            OnRefreshInfoEvent.Invoke();
    }

    /// <summary>
    /// Same flow, passing the unit so each goal can judge it against its own condition.
    /// </summary>
    public void SetQuestFullFill(Unit unit, int nCount, QuestType questType)
    {
        if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_Training) == false
        && UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded == true)
            return;

        for (int i = 0; i < m_listAchievement.Count; ++i)
        {
            QuestInfo info = m_listAchievement[i];
            if (info.GetQuestType() == questType)
                QuestFullFill(info, unit, nCount, QuestKindType.QKT_Achievement);
        }
        foreach (QuestInfo info in m_listChallenge)
            if (info.GetQuestType() == questType)
                QuestFullFill(info, unit, nCount, QuestKindType.QKT_Challenge);

        SortAchievements();

        if (OnRefreshInfoEvent != null)
            OnRefreshInfoEvent.Invoke();
    }

    #endregion//category

    #region QuestFullFill

    //하나의 해당되는 퀘스트가 퀘스트 완료되었을경우 true리턴
    bool QuestFullFill(QuestInfo questInfo, double dCount, int nConditionParam1, QuestKindType eKindType)
    {
        // Returns true only on the not-done to done transition, which is also the only time the
        // listener fires and the game is saved.
        bool bPrevDone = questInfo.IsDone();
        questInfo.AddConditionCount(dCount, nConditionParam1);

        if (bPrevDone == false &&
            questInfo.IsDone() == true)
        {
            if (OnQuestDoneEvent != null)
                OnQuestDoneEvent(questInfo, eKindType);

            UnitySingleton<PlayerGameInfo>.Instance.SaveData();

            return true;
        }

        return false;
    }

    bool QuestFullFill(QuestInfo questInfo, double dCount, int[] arrayConditionParam1, QuestKindType eKindType)
    {
        bool bPrevDone = questInfo.IsDone();
        questInfo.AddConditionCount(dCount, arrayConditionParam1);

        if (bPrevDone == false &&
            questInfo.IsDone() == true)
        {
            if (OnQuestDoneEvent != null)
                OnQuestDoneEvent(questInfo, eKindType);

            UnitySingleton<PlayerGameInfo>.Instance.SaveData();

            return true;
        }

        return false;
    }

    bool QuestFullFill(QuestInfo questInfo, ItemInfo itemInfo, double dCount, QuestKindType eKindType)
    {
        bool bPrevDone = questInfo.IsDone();
        questInfo.AddConditionCount(itemInfo, dCount);

        // Unlike the two count overloads, this one saves and returns true only when a done
        // listener is set.
        if (bPrevDone == false &&
            questInfo.IsDone() == true &&
            OnQuestDoneEvent != null)
        {
			if(OnQuestDoneEvent != null)
                OnQuestDoneEvent(questInfo, eKindType);

            UnitySingleton<PlayerGameInfo>.Instance.SaveData();

            return true;
        }

        return false;
    }

    bool QuestFullFill(QuestInfo questInfo, Unit unit, int nCount, QuestKindType eKindType)
    {
        bool bPrevDone = questInfo.IsDone();
        // As with the item overload, the save and the true result need a done listener to be set.
        questInfo.AddConditionCount(unit, nCount);

        if (bPrevDone == false &&
            questInfo.IsDone() == true &&
            OnQuestDoneEvent != null)
        {
			if(OnQuestDoneEvent != null)
                OnQuestDoneEvent(questInfo, eKindType);

            UnitySingleton<PlayerGameInfo>.Instance.SaveData();

            return true;
        }

        return false;
    }

    #endregion//QuestFullFill

    #region sort

    public void SortAchievements()
    {
        // Orders achievements as follows: done with reward unclaimed first, then unfinished ones
        // by higher progress rate, ties by lower list index, and done with reward taken last. For
        // example, unfinished rates 0.8 and 0.3 put 0.8 before 0.3, both after any claimable one.
        m_listAchievement.Sort((QuestInfo x, QuestInfo y) =>
        {
            if (x.IsDone() && x.IsGetedReward())
                return (y.IsDone() && y.IsGetedReward()) ? 0 : 1;
            else if (y.IsDone() && y.IsGetedReward())
                return -1;

            if (x.IsDone() && !y.IsDone())
                return -1;
            else if (!x.IsDone() && y.IsDone())
                return 1;
            else
            {
                if (x.GetQuestProgressConditionRate() > y.GetQuestProgressConditionRate())
                    return -1;
                else if (x.GetQuestProgressConditionRate() < y.GetQuestProgressConditionRate())
                    return 1;
                else
                {
                    if (x.GetAchievementListIndex() < y.GetAchievementListIndex())
                        return -1;
                    else if (x.GetAchievementListIndex() > y.GetAchievementListIndex())
                        return 1;
                }
            }
            return 0;
        });
    }

    #endregion

    public void SetLevelUpAchievement(int nLevel, float fRate)
    {
        rtDataAchievement data = UnitySingleton<QuestManager>.Instance.GetLevelUpAchievement(nLevel);
        if (data != null)
		{
            // fRate is scaled to a whole percent, truncated and capped at 100, so 0.456 gives 45
            // and 1.2 gives 100; a level with no matching level-up achievement sends nothing.
            int nRate = (int)(fRate * 100);
            if (nRate > 100)
                nRate = 100;
            UnitySingleton<SocialManager>.Instance.SendAchievementCount(GlobalFuntion.GetAchievementIDByPlatform(data), nRate);
        }
    }

    public rtDataQuest TestCreateQuest(int nIndex)
    {
        rtDataQuest data = null;

        return data;
    }
}
