/*
 * Holds per-player records (assignments, quests, challenges, achievements, shop state, attendance,
 * stage clears, PK and PvP counters, tutorial progress, rest bonus, secret rewards, gold dungeon,
 * league data and base player stats) and converts each to and from JSON. Every class derives from
 * SerializerJson and overrides JsonEncode and JsonDecode. JsonEncode adds its fields to the
 * inherited m_JsonObject and returns that object. JsonDecode first lets the base parse the string,
 * returns false if that fails, and otherwise reads each key back with GetJsonObejctValue.
 * Subclasses call the base encode or decode first, so the parent's keys land in the same object.
 * Lists are cleared before decoding, and nested entries are written through StartJsonEncode or
 * JsonItemEncode and rebuilt from each array element's text with StartJsonDecode.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using AvoEx;
using AvoEx.EncryptType;

/// <summary>
/// Base record for a numbered task: its index, a progress count kept as a double, and whether its
/// reward was taken. CQuestInfo and CAchievementInfo extend it, and CChallengeInfo keeps a list of
/// it.
/// </summary>
public class CAssignmentInfo : SerializerJson
{
    public int      m_nIndex = 0;
    public double   m_dCurConditionCount = 0;
    public bool     m_bGetedReward = false;

    public CAssignmentInfo()
    {

    }
    protected override JObject JsonEncode()
    {
        // Key names written here must match the ones read in JsonDecode; they drop the m_ prefix,
        // so m_nIndex is stored as nIndex.
        m_JsonObject.Add("nIndex", m_nIndex);
        m_JsonObject.Add("dCurConditionCount", m_dCurConditionCount);
        m_JsonObject.Add("bGetedReward", m_bGetedReward);
        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        // If the base cannot parse the string, false is returned before any field is read, and
        // every subclass passes that result up through the same check.
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("nIndex", ref m_nIndex);
        GetJsonObejctValue("dCurConditionCount", ref m_dCurConditionCount);
        GetJsonObejctValue("bGetedReward", ref m_bGetedReward);
        return true;
    }
}

public class CQuestInfo : CAssignmentInfo
{
    public bool m_bApply = false;

    public CQuestInfo()
    {

    }
    protected override JObject JsonEncode()
    {
        // The base fills m_JsonObject with nIndex, dCurConditionCount and bGetedReward and returns
        // that same object, so its return value is not kept and bApply is added alongside.
        base.JsonEncode();

        m_JsonObject.Add("bApply", m_bApply);
        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        // The three assignment fields are read by the base first; bApply is read only if that
        // succeeded.
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("bApply", ref m_bApply);
        return true;
    }
}

public class CChallengeInfo : SerializerJson
{
    /// <summary>
    /// Every entry comes back from JsonDecode as a plain CAssignmentInfo.
    /// </summary>
    public List<CAssignmentInfo>    m_listChallengeInfo = new List<CAssignmentInfo>();

	// 초월 의지 슈퍼 그로우 시스템 : 수주 달성도를 저장 - 챌린저 퀘스트의 달성도 저장
    public int m_nChallengeSuccess5Count;

	// 초월 의지 슈퍼 그로우 시스템 : 수주 달성도를 저장
	public int m_nChallengeSuccess10Count;
	
    public CChallengeInfo()
    {

    }

    // 초월 의지 슈퍼 그로우 시스템 : 수주 달성도를 저장 - 챌린저 퀘스트의 달성도 저장
    public void AddSucessCount()
    {
        // Both counters rise by one on each call and are then clamped, so they saturate at 5 and
        // 10. For example, counts of 5 and 7 become 6 and 8, then the first is clamped back to 5
        // while the second stays at 8.
        m_nChallengeSuccess5Count++;
		m_nChallengeSuccess10Count++;

        if (m_nChallengeSuccess5Count > 5)
            m_nChallengeSuccess5Count = 5;
		if (m_nChallengeSuccess10Count > 10)
			m_nChallengeSuccess10Count = 10;

	}

    protected override JObject JsonEncode()
    {
		//초월 의지 슈퍼 그로우 시스템 : 수주 달성도를 저장 - 챌린저 퀘스트의 달성도 저장
		m_JsonObject.Add("m_nChallengeSuccess5Count", m_nChallengeSuccess5Count);

		//초월 의지 슈퍼 그로우 시스템 : 수주 달성도를 저장
		m_JsonObject.Add("m_nChallengeSuccess10Count", m_nChallengeSuccess10Count);

		// Each challenge is encoded on its own through StartJsonEncode, and the results are
		// gathered in m_TempJsonArray, which is stored under listChallengeInfo.
		int nCount = m_listChallengeInfo.Count;

        for (int i = 0; i < nCount; ++i)
        {
            m_TempJsonArray.Add(m_listChallengeInfo[i].StartJsonEncode());
        }
        m_JsonObject.Add("listChallengeInfo", m_TempJsonArray);
        return m_JsonObject;
    }

    protected override bool JsonDecode(string str)
    {
        // The two success counters are read under keys that keep the m_ prefix, matching what
        // JsonEncode writes.
        if (false == base.JsonDecode(str))
            return false;
		
		//초월 의지 슈퍼 그로우 시스템 : 수주 달성도를 저장 - 챌린저 퀘스트의 달성도 저장
		GetJsonObejctValue("m_nChallengeSuccess5Count", ref m_nChallengeSuccess5Count);

		//초월 의지 슈퍼 그로우 시스템 : 수주 달성도를 저장
		GetJsonObejctValue("m_nChallengeSuccess10Count", ref m_nChallengeSuccess10Count);

		// Clearing first makes a decode replace the list instead of appending to it; if
		// listChallengeInfo is absent, the list ends up empty.
		m_listChallengeInfo.Clear();

        JArray jArray = GetJsonArrayValue("listChallengeInfo");
        if (null != jArray)
        {
            int nCount = jArray.Count;
            for (int i = 0; i < nCount; ++i)
            {
                CAssignmentInfo info = new CAssignmentInfo();
                // Each element is turned back into JSON text and decoded into a new
                // CAssignmentInfo, whatever type the entry was encoded from.
                info.StartJsonDecode(jArray[i].ToString());

                m_listChallengeInfo.Add(info);
            }
        }
        return true;
    }
}

/// <summary>
/// Achievement record that adds a list position and a current and a maximum count, all ints, on top
/// of the assignment fields.
/// </summary>
public class CAchievementInfo : CAssignmentInfo
{
    public int      m_nListIndex = 0;
    public int      m_nCurCount = 0;
    public int      m_nMaxCount = 0;
    public CAchievementInfo()
    {

    }

    protected override JObject JsonEncode()
    {
        // Same chaining as CQuestInfo: the base keys are written first, then the three achievement
        // keys go into the same object.
        base.JsonEncode();

        m_JsonObject.Add("nListIndex", m_nListIndex);
        m_JsonObject.Add("nCurCount", m_nCurCount);
        m_JsonObject.Add("nMaxCount", m_nMaxCount);

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("nListIndex", ref m_nListIndex);
        GetJsonObejctValue("nCurCount", ref m_nCurCount);
        GetJsonObejctValue("nMaxCount", ref m_nMaxCount);

        return true;
    }
}

/// <summary>
/// Shop stock: the time of the next reset and a list of int entries.
/// </summary>
public class CShopItemInfo : SerializerJson
{
    public DateTime         m_NextResetTime;
    public List<int>        m_listShopItem = new List<int>();

    public CShopItemInfo()
    {

    }
    protected override JObject JsonEncode()
    {
        // The DateTime goes into the JSON object as a date value, and JsonDecode reads it back
        // under the same NextResetTime key.
        m_JsonObject.Add("NextResetTime", m_NextResetTime);
        int nCount = m_listShopItem.Count;
        for (int i = 0; i < nCount; ++i)
        {
            m_TempJsonArray.Add(m_listShopItem[i]);
        }
        m_JsonObject.Add("listShopItem", m_TempJsonArray);

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("NextResetTime", ref m_NextResetTime);
        // The list is cleared before reading, so a missing listShopItem key leaves it empty; each
        // element is converted with ToObject<int>.
        m_listShopItem.Clear();

        JArray jArray = GetJsonArrayValue("listShopItem");
        if (null != jArray)
        {
            int nCount = jArray.Count;
            for (int i = 0; i < nCount; ++i)
            {
                m_listShopItem.Add(jArray[i].ToObject<int>());
            }
        }
        return true;
    }
}

/// <summary>
/// One purchase record: the shop index, the time of purchase and the count bought.
/// </summary>
public class CShopBuyItemInfo : SerializerJson
{
    public int          m_nShopIndex;
    public DateTime     m_BuyTime;
    public int          m_nBuyCount;

    public CShopBuyItemInfo()
    {

    }
    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("ShopIndex", m_nShopIndex);
        m_JsonObject.Add("BuyTime", m_BuyTime);
        m_JsonObject.Add("nBuyCount", m_nBuyCount);

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("ShopIndex", ref m_nShopIndex);
        GetJsonObejctValue("BuyTime", ref m_BuyTime);
        GetJsonObejctValue("nBuyCount", ref m_nBuyCount);

        return true;
    }
}

/// <summary>
/// Limited-period shop record: a shop index with its start time and the time of its last reward.
/// </summary>
public class CShopLimitedPeriod : SerializerJson
{
    public int          m_nShopIndex;
    public DateTime     m_StartTime;
    public DateTime     m_LastRewardTime;

    public CShopLimitedPeriod()
    {

    }

    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("ShopIndex", m_nShopIndex);
        m_JsonObject.Add("StartTime", m_StartTime);
        m_JsonObject.Add("LastRewardTime", m_LastRewardTime);

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("ShopIndex", ref m_nShopIndex);
        GetJsonObejctValue("StartTime", ref m_StartTime);
        GetJsonObejctValue("LastRewardTime", ref m_LastRewardTime);

        return true;
    }
}

/// <summary>
/// Attendance state: the next reward date, the last rewarded day number and the items already
/// handed out.
/// </summary>
public class CAttendanceInfo : SerializerJson
{
    public DateTime                     m_NextRewardDate;
    public int                          m_nRewardLastDay;
    public List<CItemBaseInfo>          m_listRewarded = new List<CItemBaseInfo>();

    public CAttendanceInfo()
    {

    }
    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("NextRewardDate", m_NextRewardDate);
        m_JsonObject.Add("nRewardLastDay", m_nRewardLastDay);

        // The array is taken from GetNextJsonArray before it is filled.
        m_TempJsonArray = GetNextJsonArray();
        int nCount = m_listRewarded.Count;
        for (int i = 0; i < nCount; ++i)
        {
            // Each item encodes itself with its own GetItemInfoType, so an override such as the
            // one in CSoulStoneItemInfo can add its own fields.
            m_TempJsonArray.Add(m_listRewarded[i].JsonItemEncode(m_listRewarded[i].GetItemInfoType()));
        }
        m_JsonObject.Add("listRewarded", m_TempJsonArray);

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("NextRewardDate", ref m_NextRewardDate);
        GetJsonObejctValue("nRewardLastDay", ref m_nRewardLastDay);
        
        m_listRewarded.Clear();
        JArray jArray = GetJsonArrayValue("listRewarded");
        if (null != jArray)
        {
            int nCount = jArray.Count;
            for (int i = 0; i < nCount; ++i)
            {
                // Every entry is rebuilt as a plain CItemBaseInfo, regardless of the item type it
                // was encoded with.
                CItemBaseInfo item = new CItemBaseInfo();
                item.StartJsonDecode(jArray[i].ToString());

                m_listRewarded.Add(item);
            }
        }
        return true;
    }
}
public class CStageClearInfo : SerializerJson
{
    /// <summary>
    /// Holds stStageClear structs; as long as entries are added only through
    /// SetAdventureStageClearInfo, there is one per stage index.
    /// </summary>
    public List<stStageClear> m_listAdventureStageClear = new List<stStageClear>();

    public CStageClearInfo()
    {

    }
    #region public func

    /// <summary>
    /// Searches the list linearly. A matching stage gets its star count overwritten, not kept at
    /// the higher value; otherwise a new entry is appended. For example, if stage 3 holds 2 stars,
    /// (3, 1) leaves it at 1 star, and (4, 3) appends stage 4.
    /// </summary>
    public void SetAdventureStageClearInfo(int nStageIndex, byte byStarCount)
    {
        int nAdventureStageClearCount = m_listAdventureStageClear.Count;
        for (int i = 0; i < nAdventureStageClearCount; ++i)
        {
            stStageClear stTemp = m_listAdventureStageClear[i];

            if (stTemp.m_nStageIndex == nStageIndex)
            {
                // stStageClear is a struct, so stTemp is a copy; writing it back at index i is
                // what actually stores the change.
                stTemp.m_byStarCount = byStarCount;
                m_listAdventureStageClear[i] = stTemp;
                return;
            }
        }

        stStageClear stAdd;
        stAdd.m_nStageIndex = nStageIndex;
        stAdd.m_byStarCount = byStarCount;
        m_listAdventureStageClear.Add(stAdd);
    }

    #endregion
    protected override JObject JsonEncode()
    {
        int nAdventureStageClearCount = m_listAdventureStageClear.Count;

        for (int i = 0; i < nAdventureStageClearCount; ++i)
        {
            // Each stage gets its own object from GetNextJsonInfo, which JsonEncode_StageClear
            // fills before it is appended to the array.
            m_TempJsonInfo = GetNextJsonInfo();
            JsonEncode_StageClear(m_TempJsonInfo, m_listAdventureStageClear[i]);
            m_TempJsonArray.Add(m_TempJsonInfo);
        }
        m_JsonObject.Add("listAdventureStageClear", m_TempJsonArray);
        
        return m_JsonObject;
    }

    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        m_listAdventureStageClear.Clear();

        JArray jArray = GetJsonArrayValue("listAdventureStageClear");
        if (null != jArray)
        {
            int nCount = jArray.Count;
            for (int i = 0; i < nCount; ++i)
            {
                // Each element is parsed again from its text, and JsonDecode_StageClear turns that
                // object into a stStageClear value.
                m_TempJsonInfo = JObject.Parse(jArray[i].ToString());
                m_listAdventureStageClear.Add(JsonDecode_StageClear(m_TempJsonInfo));
            }
        }
        return true;
    }
}

/// <summary>
/// Cumulative defeated-enemy count and the last challenge level reached.
/// </summary>
public class CPKModeInfo : SerializerJson
{
    public int      m_nTotalPlayerKillCount;    //누적 적 처치 수
    public int      m_nLastChallengeLevel;      //마지막 도전 단계
    public CPKModeInfo()
    {

    }
    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("TotalPlayerKillCount", m_nTotalPlayerKillCount);
        m_JsonObject.Add("LastChallengeLevel", m_nLastChallengeLevel);
        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("TotalPlayerKillCount", ref m_nTotalPlayerKillCount);
        GetJsonObejctValue("LastChallengeLevel", ref m_nLastChallengeLevel);

        return true;
    }
}

/// <summary>
/// PvP points plus free tickets and tickets bought with points.
/// </summary>
public class CPvPModeInfo : SerializerJson
{
    public int  m_nPvPPoint;            // 현재 PvP 포인트
    public int  m_nFreePvPTicket;       // 무료 PvP 횟수
    public int  m_nBuyPvPTicket;        // 포인트로 구매한 PvP 횟수
    public CPvPModeInfo()
    {

    }
    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("PvPPoint", m_nPvPPoint);
        m_JsonObject.Add("FreePvPTicket", m_nFreePvPTicket);
        m_JsonObject.Add("BuyPvPTicket", m_nBuyPvPTicket);
        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("PvPPoint", ref m_nPvPPoint);
        GetJsonObejctValue("FreePvPTicket", ref m_nFreePvPTicket);
        GetJsonObejctValue("BuyPvPTicket", ref m_nBuyPvPTicket);
        return true;
    }
}

/// <summary>
/// Tutorial progress as a phase enum and a done flag.
/// </summary>
public class CFirstTutorialInfo : SerializerJson
{
    public FirstTutorialPhase   m_ePhase;
    public bool                 m_bDone;

    public CFirstTutorialInfo()
    {

    }
    protected override JObject JsonEncode()
    {
        // The phase is stored as its byte value, so the JSON holds a number rather than the enum
        // name.
        m_JsonObject.Add("ePhase", (byte)m_ePhase);
        m_JsonObject.Add("bDone", m_bDone);

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        // The number is read as an int and cast through byte before becoming the enum, so only its
        // low eight bits count: a stored 3 gives phase 3, and a stored 259 also gives phase 3.
        int n = 0;
        GetJsonObejctValue("ePhase", ref n);
        m_ePhase = (FirstTutorialPhase)(byte)n;
        GetJsonObejctValue("bDone", ref m_bDone);
        return true;
    }
}

/// <summary>
/// Rest bonus state: when play last happened, the reward stage level, and whether the reward can be
/// claimed. Besides JSON, it has its own underscore-separated string form.
/// </summary>
public class CRestBonusRewardInfo  : SerializerJson
{
    public DateTime         m_LastPlayDateTime;     //게임을 플레이 했을때의 시간
    public int              m_nStageLevel;          //보상 레벨
    public bool             m_bActive;              //보상 받을 수 있는 상태인가?
    public CRestBonusRewardInfo()
    {

    }

    public void SetLastPlayInfo(int nStageLevel)
    {
        // Records the current local time from DateTime.Now and marks the reward as claimable.
        m_LastPlayDateTime = DateTime.Now;
        m_nStageLevel = nStageLevel;
        m_bActive = true;
    }

    /// <summary>
    /// Joins date, level and flag with underscores in the shared GlobalFuntion.strLocal, which is
    /// cleared first. With date text D and level 12, the result is D_12_ followed by the text of
    /// the flag.
    /// </summary>
    public string GetEncode()
    {
        GlobalFuntion.strLocal.Clear();
        // DateTime.ToString uses the current culture, and SetDecode reads the text back with
        // DateTime.Parse, which also uses the current culture.
        GlobalFuntion.strLocal.Append(m_LastPlayDateTime.ToString());
        GlobalFuntion.strLocal.Append("_");
        GlobalFuntion.strLocal.Append(m_nStageLevel);
        GlobalFuntion.strLocal.Append("_");
        GlobalFuntion.strLocal.Append(m_bActive);

        return GlobalFuntion.strLocal.ToString();
    }
    /// <summary>
    /// Reverses GetEncode. The text before the first underscore is the date, the text up to the
    /// next underscore is the level, and the rest is the flag. A string with no underscore leaves
    /// every field unchanged.
    /// </summary>
    public void SetDecode(string str)
    {
        string strTemp = str;
        int nIndex = strTemp.IndexOf("_");
        if (-1 == nIndex)
            return;

        m_LastPlayDateTime = DateTime.Parse(strTemp.Substring(0, nIndex));

        // Dropping the date and its separator lets the next IndexOf find the underscore after the
        // level; for example, D_12_True leaves 12_True, and then True.
        strTemp = strTemp.Substring(nIndex + 1);
        nIndex = strTemp.IndexOf("_");
        m_nStageLevel = strTemp.Substring(0, nIndex).ToInt();

        strTemp = strTemp.Substring(nIndex + 1);
        m_bActive = strTemp.ToBool();
    }
    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("LastPlayDateTime", m_LastPlayDateTime);
        m_JsonObject.Add("nStageLevel", m_nStageLevel);
        m_JsonObject.Add("bActive", m_bActive);

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("LastPlayDateTime", ref m_LastPlayDateTime);
        GetJsonObejctValue("nStageLevel", ref m_nStageLevel);
        GetJsonObejctValue("bActive", ref m_bActive);

        return true;
    }
}
/// <summary>
/// The index of the last treasure chest obtained and the count of chests obtained.
/// </summary>
public class CSecretRewardInfo : SerializerJson
{
    public int      m_nSecretRewardedIndex; //마지막에 획득한 보물상자 인덱스
    public int      m_nSecretRewardedCount; //획득한 보물상자 수
    public CSecretRewardInfo()
    {

    }

    /// <summary>
    /// Compares only against the most recent index, so earlier chests report false: with
    /// m_nSecretRewardedIndex at 4, IsRewarded(4) is true and IsRewarded(3) is false.
    /// </summary>
    public bool IsRewarded(int nIndex)
    {
        return (m_nSecretRewardedIndex == nIndex);
    }

    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("nSecretRewardedIndex", m_nSecretRewardedIndex);
        m_JsonObject.Add("nSecretRewardedCount", m_nSecretRewardedCount);
        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("nSecretRewardedIndex", ref m_nSecretRewardedIndex);
        GetJsonObejctValue("nSecretRewardedCount", ref m_nSecretRewardedCount);
        return true;
    }
}
/// <summary>
/// Total monster kills and entry points for the gold dungeon.
/// </summary>
public class CGoldDungeon : SerializerJson
{
    public int      m_nMonsterKillCount;    //총 몬스터 킬 수
    public int      m_nOpenPoint;           //입장 포인트
    public CGoldDungeon()
    {

    }
    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("MonsterKillCount", m_nMonsterKillCount);
        m_JsonObject.Add("OpenPoint", m_nOpenPoint);
        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("MonsterKillCount", ref m_nMonsterKillCount);
        GetJsonObejctValue("OpenPoint", ref m_nOpenPoint);
        return true;
    }
}

/// <summary>
/// League membership: joined flag, league ID, score and done flag. The flags and the score use
/// EncBool and EncInt from AvoEx.EncryptType.
/// </summary>
public class CLeagueData : SerializerJson
{
    public EncBool  m_bJoinLeague = false;     //리그에 참여했는가?
    public string   m_strLeagueID;             //소속된 리그 ID
    public EncInt   m_nLeagueScore;            //리그 점수
    public EncBool  m_bDone = false;            //포상이 끝남 : 리그 속성 이벤트를 이용해 '보상을 지급'하는 방식에서 '순위 확정'으로 변경함 - 보상은 메일로 지급됨

    public CLeagueData()
    {

    }
    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("strLeagueID", m_strLeagueID);
        // ToSystemType hands the plain int or bool to the JSON object. The score is written under
        // nLeaguePoint and the done flag under bLeagueDone, so these keys differ from the field
        // names and must stay in step with JsonDecode.
        m_JsonObject.Add("nLeaguePoint", m_nLeagueScore.ToSystemType());
        m_JsonObject.Add("bJoinLeague", m_bJoinLeague.ToSystemType());
        m_JsonObject.Add("bLeagueDone", m_bDone.ToSystemType());

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("strLeagueID", ref m_strLeagueID);
        // GetJsonObejctValue fills the EncInt and EncBool fields directly by ref, using the same
        // keys JsonEncode wrote.
        GetJsonObejctValue("nLeaguePoint", ref m_nLeagueScore);
        GetJsonObejctValue("bJoinLeague", ref m_bJoinLeague);
        GetJsonObejctValue("bLeagueDone", ref m_bDone);

        return true;
    }
}

/// <summary>
/// Player profile: nickname, title, the unit shown in the lobby, nine EncInt levels, selected
/// guardians, equipment, artifacts and three skill slots.
/// </summary>
public class BasePlayerInfo : SerializerJson
{
    public string               m_strNickName;
    public string               m_strTitleName;
    public int                  m_nPlayerUnitIndex;             //로비에서 보일 클래스

    public EncInt               m_nPlayerLevel;
    public EncInt               m_nAddAttackLevel;
    public EncInt               m_nAddSkillAttackLevel;
    public EncInt               m_nAddHPLevel;
    public EncInt               m_nAddDefenceLevel;
    public EncInt               m_nFixedAddAttackLevel;
    public EncInt               m_nFixedAddSkillAttackLevel;
    public EncInt               m_nFixedAddHPLevel;
    public EncInt               m_nFixedAddDefenceLevel;

    public List<int>            m_listSelectGuardian = new List<int>();
    public List<CEquipItemInfo> m_listEquiped = new List<CEquipItemInfo>();
    public List<CItemBaseInfo>  m_listArtifact = new List<CItemBaseInfo>();
    /// <summary>
    /// The three slots are null until Init or JsonDecode creates them, and JsonEncode calls
    /// StartJsonEncode on each, so one of those must run first.
    /// </summary>
    public CSkillSlotInfo[]     m_SlotSkill = new CSkillSlotInfo[3];

    public BasePlayerInfo()
    {

    }
    /// <summary>
    /// Resets to starting values: names empty, unit 1, player level and the four Add levels at 1,
    /// the four Fixed levels at 0, and three new skill slots numbered 0 to 2.
    /// </summary>
    public void Init()
    {
        m_strNickName = string.Empty;
        m_strTitleName = string.Empty;
        m_nPlayerUnitIndex = 1;

        // Plain ints are assigned to the EncInt fields, converted implicitly.
        m_nPlayerLevel = 1;
        m_nAddAttackLevel = 1;
        m_nAddSkillAttackLevel = 1;
        m_nAddHPLevel = 1;
        m_nAddDefenceLevel = 1;
        m_nFixedAddAttackLevel = 0;
        m_nFixedAddSkillAttackLevel = 0;
        m_nFixedAddHPLevel = 0;
        m_nFixedAddDefenceLevel = 0;

        m_SlotSkill[0] = new CSkillSlotInfo();
        m_SlotSkill[1] = new CSkillSlotInfo();
        m_SlotSkill[2] = new CSkillSlotInfo();
        m_SlotSkill[0].m_bySlotIndex = 0;
        m_SlotSkill[1].m_bySlotIndex = 1;
        m_SlotSkill[2].m_bySlotIndex = 2;
    }
    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("NickName", m_strNickName);
        m_JsonObject.Add("TitleName", m_strTitleName);
        m_JsonObject.Add("PlayerUnitIndex", m_nPlayerUnitIndex);

        m_JsonObject.Add("PlayerLevel", m_nPlayerLevel.ToSystemType());
        m_JsonObject.Add("AddAttackLevel", m_nAddAttackLevel.ToSystemType());
        m_JsonObject.Add("AddSkillAttackLevel", m_nAddSkillAttackLevel.ToSystemType());
        m_JsonObject.Add("AddHPLevel", m_nAddHPLevel.ToSystemType());
        m_JsonObject.Add("AddDefenceLevel", m_nAddDefenceLevel.ToSystemType());
        m_JsonObject.Add("FixedAddAttackLevel", m_nFixedAddAttackLevel.ToSystemType());
        m_JsonObject.Add("FixedAddSkillAttackLevel", m_nFixedAddSkillAttackLevel.ToSystemType());
        m_JsonObject.Add("FixedAddHPLevel", m_nFixedAddHPLevel.ToSystemType());
        m_JsonObject.Add("FixedAddDefenceLevel", m_nFixedAddDefenceLevel.ToSystemType());

        // Each of the four arrays is taken fresh from GetNextJsonArray before it is filled and
        // stored under its own key.
        m_TempJsonArray = GetNextJsonArray();
        int nCount = m_listSelectGuardian.Count;
        for (int i = 0; i < nCount; ++i)
        {
            m_TempJsonArray.Add(m_listSelectGuardian[i]);
        }
        m_JsonObject.Add("listSelectGuardian", m_TempJsonArray);

        m_TempJsonArray = GetNextJsonArray();
        nCount = m_listEquiped.Count;
        for (int i = 0; i < nCount; ++i)
        {
            // Equipment and artifacts encode with their own GetItemInfoType, as in
            // CAttendanceInfo.
            m_TempJsonArray.Add(m_listEquiped[i].JsonItemEncode(m_listEquiped[i].GetItemInfoType()));
        }
        m_JsonObject.Add("listEquiped", m_TempJsonArray);

        m_TempJsonArray = GetNextJsonArray();
        nCount = m_listArtifact.Count;
        
        for (int i = 0; i < nCount; ++i)
        {
            m_TempJsonArray.Add(m_listArtifact[i].JsonItemEncode(m_listArtifact[i].GetItemInfoType()));
        }
        m_JsonObject.Add("listArtifact", m_TempJsonArray);
        
        m_TempJsonArray = GetNextJsonArray();
        nCount = m_SlotSkill.Length;
        for (int i = 0; i < nCount; ++i)
        {
            m_TempJsonArray.Add(m_SlotSkill[i].StartJsonEncode());
        }
        m_JsonObject.Add("SlotSkill", m_TempJsonArray);

        return m_JsonObject;
    }
    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("NickName", ref m_strNickName);
        GetJsonObejctValue("TitleName", ref m_strTitleName);
        GetJsonObejctValue("PlayerUnitIndex", ref m_nPlayerUnitIndex);

        GetJsonObejctValue("PlayerLevel", ref m_nPlayerLevel);
        GetJsonObejctValue("AddAttackLevel", ref m_nAddAttackLevel);
        GetJsonObejctValue("AddSkillAttackLevel", ref m_nAddSkillAttackLevel);
        GetJsonObejctValue("AddHPLevel", ref m_nAddHPLevel);
        GetJsonObejctValue("AddDefenceLevel", ref m_nAddDefenceLevel);
        GetJsonObejctValue("FixedAddAttackLevel", ref m_nFixedAddAttackLevel);
        GetJsonObejctValue("FixedAddSkillAttackLevel", ref m_nFixedAddSkillAttackLevel);
        GetJsonObejctValue("FixedAddHPLevel", ref m_nFixedAddHPLevel);
        GetJsonObejctValue("FixedAddDefenceLevel", ref m_nFixedAddDefenceLevel);

        // Each list is cleared before its array is read, so a missing key leaves that list empty.
        m_listSelectGuardian.Clear();
        JArray jArray = GetJsonArrayValue("listSelectGuardian");
        if (null != jArray)
        {
            int nCount = jArray.Count;
            for (int i = 0; i < nCount; ++i)
            {
                m_listSelectGuardian.Add(jArray[i].ToObject<int>());
            }
        }

        m_listEquiped.Clear();
        jArray = GetJsonArrayValue("listEquiped");
        if (null != jArray)
        {
            int nCount = jArray.Count;
            for (int i = 0; i < nCount; ++i)
            {
                // Equipment comes back as CEquipItemInfo and artifacts as CItemBaseInfo, whatever
                // type each was encoded with.
                CEquipItemInfo item = new CEquipItemInfo();
                item.StartJsonDecode(jArray[i].ToString());

                m_listEquiped.Add(item);
            }
        }

        m_listArtifact.Clear();
        jArray = GetJsonArrayValue("listArtifact");

        if (null != jArray)
        {
            int nCount = jArray.Count;
            for (int i = 0; i < nCount; ++i)
            {
                CItemBaseInfo item = new CItemBaseInfo();
                item.StartJsonDecode(jArray[i].ToString());

                m_listArtifact.Add(item);
            }
        }
        // The slot array is not cleared first. Slot i is created if it is null and then decoded in
        // place, and slots past the array's length keep their current content.
        jArray = GetJsonArrayValue("SlotSkill");
        if (null != jArray)
        {
            int nCount = jArray.Count;
            for (int i = 0; i < nCount; ++i)
            {
                if (null == m_SlotSkill[i])
                    m_SlotSkill[i] = new CSkillSlotInfo();

                m_SlotSkill[i].StartJsonDecode(jArray[i].ToString());
            }
        }
        return true;
    }
}
