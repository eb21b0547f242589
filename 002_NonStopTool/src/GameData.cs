/*
 * Holds a player's whole save state as public fields, builds a new game's starting state in Init,
 * and converts that state to and from JSON through the JsonEncode and JsonDecode overrides of
 * SerializerJson. Init reads data tables and key values through NonStopDataManager and creates
 * items through the ItemManager singleton, so both must be ready before it runs. JsonEncode writes
 * plain fields, then nested objects through their StartJsonEncode, then each list as an array.
 * JsonDecode reads the same key strings back, clears each list and rebuilds it element by element,
 * and picks the item subclass from the type stored with each item.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using AvoEx;
using AvoEx.EncryptType;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System;

	
/// <summary>
/// Every public field below is save state; a field that JsonEncode does not add under some key is
/// not written to the save.
/// </summary>
public class GameData : SerializerJson
{
    /// <summary>
    /// New objects start at 3, but JsonDecode overwrites this with the stored "fDataVersion", so
    /// after a load it holds the version the save was written with.
    /// </summary>
    public float m_fDataVersion = 3f;

    /// <summary>
    /// Stays "guest" until something assigns it; it round-trips under the key "UniqueID".
    /// </summary>
    public string m_strUniqueID = "guest";
    /// <summary>
    /// Filled from the device identifier in Init; neither JsonEncode nor JsonDecode touches it, so
    /// it is never part of the JSON.
    /// </summary>
    public string m_DeviceUniqueID;
    public DateTime m_GameInstallDate; 
    /// <summary>
    /// Kept as a TimeSpan in memory but written to JSON as total seconds and rebuilt with
    /// TimeSpan.FromSeconds on load.
    /// </summary>
    public TimeSpan m_GamePlayTime;
    public DateTime m_SaveTime;

    public int m_nRebirthCount = 0;                       // 환생 카운트   
    public int m_nTokenRewardDayCount = 1;                      // 각인 시리얼에 대한 날짜 계산용
    public int m_nCurRebirthBestLiveDay = 1;                    // 환생 했을때 같이 초기화 되는 일수
    public BasePlayerInfo m_PlayerInfo = new BasePlayerInfo();  // 주인공 정보 
        

    public bool m_bIntroDone;                             // 인트로 종료 했나?
    public double m_dAccrueGold;                          // 축적된 골드
    public List<CFirstTutorialInfo> m_listFirstTutorialInfo = new List<CFirstTutorialInfo>();  // 튜토리얼 
    public CStageClearInfo m_StageClearInfo = new CStageClearInfo();                            // 스테이지 클리어
    public byte m_byTitleValue;                           // 타이틀 정보
    public int m_nInventorySlotCount;                     // 인벤토리 잠금 해제 카운트
    public byte m_byPotionIndex;                          // 포션교체    
    /// <summary>
    /// Both survival counters are EncInt values starting at 1; JsonEncode writes them as plain
    /// numbers through ToSystemType().
    /// </summary>
    public EncInt m_nSurvivalStageBestLiveDay = (EncInt)1;          // 생존모드 현재 스테이지에서 제일 오래 살아 남은 기
    public EncInt m_nSurvivalStageLiveDay = (EncInt)1;              // 생존모드 현재 스테이지에서 생존 일수    

    public CPvPModeInfo m_PvPModeInfo = new CPvPModeInfo ();        // PvP
    public CPKModeInfo m_PKModeInfo = new CPKModeInfo();            // PK 
	
    public int m_ADSRewardIndex;    
    public int m_nCurGoldExchangeCount;
    public List<CItemBaseInfo>	m_listItem = new List<CItemBaseInfo>();	                // 보유 아이티	
	public List<CSkillLearnInfo>	m_listLearnSkill = new List<CSkillLearnInfo> ();		// 배운 스킬 리스트 
    public List<CItemBaseInfo>	m_listArtifactBuyList = new List<CItemBaseInfo>();      // 각인 구매 리스트	
    public List<CQuestInfo> m_listQuest = new List<CQuestInfo>();                           // 퀘스트 정보   
    public CChallengeInfo m_ChallengeInfo = new CChallengeInfo();                           // 도전 과제 진행 리스트
    public List<CAchievementInfo> m_listAchievement = new List<CAchievementInfo>();         // 업적 리스트 
    public CShopItemInfo m_NewsstandShopItemInfo = new CShopItemInfo();                     // 상점(뉴스탠드) 갯수 제한 지정 상품 구매 정보
    public List<CShopBuyItemInfo> m_listShopTimeLimitedItemInfo = new List<CShopBuyItemInfo>();    // 상점(한정판 상점)  시간 제한 지정 상품 구매 정보
    public CShopLimitedPeriod m_LimitedPeriodShopItemInfo = new CShopLimitedPeriod();               // 상점(한정판 상점) 지원 상품 구매 정보(일자 + 횟수)
    public List<CShopBuyItemInfo> m_listShopBuyItemInfo = new List<CShopBuyItemInfo>();         // 상점(일반 상점) 판매 리스트 
    public CAttendanceInfo m_AttendanceInfo = new CAttendanceInfo();                        // 출석 정보 보관
    public List<CItemBaseInfo> m_listUnconfirmedReward = new List<CItemBaseInfo>();         // 미지급 보상.결제/출석 등
    public List<int> m_listLevelUpReward = new List<int>();                    // 레벨 보상 정보.
    public CRestBonusRewardInfo m_RestBonusRewardInfo = new CRestBonusRewardInfo();         // 휴식 보상 받았나? + 휴식 보상성 카운팅 완료 했나?.
    /// <summary>
    /// Local-kind default that a fresh save carries until another value is assigned; it is saved
    /// under "DateNextADSReward".
    /// </summary>
    public DateTime m_dateNextADSReward = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Local);        // 다음 광고 보상이 가능한 일수 
    /// <summary>
    /// Written under "listSecretRewardedOld", but JsonDecode clears this list and moves each stored
    /// index into m_listSecretRewarded with a count of 1, so after a load this list is empty.
    /// </summary>
    public List<int> m_listSecretRewardedOld = new List<int>();                 // 비밀 보상 보관. nonstop.gamedata 시리얼 제공하는 아이템
    public CGoldDungeon m_GoldDungeonInfo = new CGoldDungeon();                 // 황금 던전 정보
    public List<string> m_listUsedCouponNumber = new List<string>();            // 사용한 쿠폰 번호 리스트
    /// <summary>
    /// Filled on load from both "listSecretRewarded" and the converted "listSecretRewardedOld"
    /// entries, in that order.
    /// </summary>
    public List<CSecretRewardInfo> m_listSecretRewarded = new List<CSecretRewardInfo>();    // 비밀 보상 보관. nonstop.gamedata 시리얼 제공하는 아이템      
    public DateTime m_LastReadNoticeTime = new DateTime(2016, 1, 1);                    // 마지막으로 게임에 로그인 했을때 공지사항 기간내 최신 시각
    public DateTime m_NextEventRewardTime = new DateTime(2016, 1, 1);                   // 다음 업적 보상이 가능한 시각
    public List<CLeagueData>    m_listLeagueData = new List<CLeagueData>();             //  리그 데이타

    /// <summary>
    /// Round-trips under the key "ForOneStore", which JsonEncode writes first.
    /// </summary>
    public bool m_bForOneStroe = false;

    
    /// <summary>
    /// 게임 초기의 기본 아이템을 만든다.
    /// </summary>
    public void Init() 
    {
        // Init only appends to the lists, so it expects a fresh object; running it on an object
        // that already holds items, skills or tutorial entries adds a second set.
        // m_PlayerInfo.Init() must run before the skill slot and equipment lines below, which
        // write into the player info.
        m_DeviceUniqueID = SystemInfo.deviceUniqueIdentifier;
        m_GameInstallDate = DateTime.UtcNow;
        m_GamePlayTime = new TimeSpan ();
        m_PlayerInfo.Init();
        
        m_byPotionIndex				= 0;
  
        //////아이템 인벤 생성///////////////////////////////////////////////////////////////////
        m_nInventorySlotCount = 60;

        // Every row of the Goods table becomes one inventory item with a count of 0, so a new save
        // holds an entry for each goods row even before the player owns any. For example, a table
        // of 5 rows adds 5 zero-count items.
        Dictionary<int, rtData> mapData = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Goods);

        foreach (KeyValuePair<int, rtData> kvPair in mapData)
        {
            rtDataGoods rtData = (rtDataGoods)kvPair.Value;
            int nCount = 0;
            m_listItem.Add(UnitySingleton<ItemManager>.Instance.CreateItem(rtData, nCount));


        }

        // 기본 스킬 지급
        CSkillLearnInfo cNomalSkill = new CSkillLearnInfo();
        // The starting skill and rune are fixed literal indices; the selected rune is also added
        // to the learned-rune list so that the selection is one the player has learned.
        cNomalSkill.m_nSkillIndex = 10200;
        cNomalSkill.m_nSelectRuneIndex = 11100;
        cNomalSkill.m_listLearnRuneIndex.Add(cNomalSkill.m_nSelectRuneIndex);
        m_listLearnSkill.Add(cNomalSkill);

        // Requires m_SlotSkill to have at least one element after m_PlayerInfo.Init(); slot 0
        // receives the same skill and rune that were just learned.
        m_PlayerInfo.m_SlotSkill[0].m_nSkillIndex = cNomalSkill.m_nSkillIndex;
        m_PlayerInfo.m_SlotSkill[0].m_nSelectRuneIndex = 11100;      // 선택 스킬 초기화 

        // 튜토리얼 초기화
        for (int i = 0; i < 6; ++i) 
        {
            CFirstTutorialInfo cTutorialInfo = new CFirstTutorialInfo();
            // Phases 0 through 5 are created in order by casting the loop counter to byte and then
            // to FirstTutorialPhase, so the list index matches the phase value.
            cTutorialInfo.m_ePhase = (FirstTutorialPhase)((byte)i);
            this.m_listFirstTutorialInfo.Add(cTutorialInfo);
        }


        // Reused below for the two fixed items after the equipment is created.
        rtDataItem pDataItem = null;

        int nEquipItemIndex = 0;
        //////헬멧 항목 추가 //////////////////////////////////////////////////////////////////
        nEquipItemIndex = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartEquipItemHelmetIndex").m_dValue;
        CreateStartEquipItem(nEquipItemIndex);

        //////갑옷 항목 추가 //////////////////////////////////////////////////////////////////
        nEquipItemIndex = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartEquipItemArmorIndex").m_dValue;
        CreateStartEquipItem(nEquipItemIndex);

        //////장갑 항목 추가 //////////////////////////////////////////////////////////////////
        nEquipItemIndex = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartEquipItemHandIndex").m_dValue;
        CreateStartEquipItem(nEquipItemIndex);

        //////신발 항목 추가 //////////////////////////////////////////////////////////////////
        nEquipItemIndex = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartEquipItemFootIndex").m_dValue;
        CreateStartEquipItem(nEquipItemIndex);

        //////무기 항목 추가 //////////////////////////////////////////////////////////////////
        nEquipItemIndex = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartEquipItemWeaponIndex").m_dValue;
        CreateStartEquipItem(nEquipItemIndex);

        //////팔찌 항목 추가 //////////////////////////////////////////////////////////////////
        nEquipItemIndex = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartEquipItemBraceletIndex").m_dValue;
        CreateStartEquipItem(nEquipItemIndex);

        //////목걸이 항목 추가 /////////////////////////////////////////////////////////////////
        nEquipItemIndex = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartEquipItemNecklaceIndex").m_dValue;
        CreateStartEquipItem(nEquipItemIndex);

        //////반지 항목 추가 //////////////////////////////////////////////////////////////////
        nEquipItemIndex = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartEquipItemRingIndex").m_dValue;
        CreateStartEquipItem(nEquipItemIndex);

        // Clears the PK kill total and last challenge level that m_PKModeInfo starts with.
        m_PKModeInfo.m_nTotalPlayerKillCount = 0;
        m_PKModeInfo.m_nLastChallengeLevel = 0;
       
        // Items 3000 and 3002 are taken from the item group. The second starts with the count from
        // "IngameStartHolyBulletCount".
        pDataItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, 3000);
        m_listItem.Add(UnitySingleton<ItemManager>.Instance.CreateItem(pDataItem, 0));

        pDataItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, 3002);
        // The start count is a key-value double truncated to int, so a stored 10.7 gives 10
        // bullets.
        m_listItem.Add(UnitySingleton<ItemManager>.Instance.CreateItem(pDataItem, (int)NonStopDataManager.GetMethod().GetKeyValue("IngameStartHolyBulletCount").m_dValue));

        // The nickname is the localized text of a string key, so its value depends on the loaded
        // language.
        m_PlayerInfo.m_strNickName = NonStopDataManager.ToLocalize("$strKey_hero_1");  // 닉네임 초기화
        
    }

    /// <summary>
    /// Creates one starting equipment piece and equips it at once; an index of 0 means no item is
    /// given for that slot.
    /// </summary>
    private void CreateStartEquipItem(int nIndex)
    {
        if (nIndex == 0)
        {
            return;
        }

        // Looks the row up in the Equip table and treats it as rtDataItem; CreateItem is called
        // here without a count argument.
        rtDataItem pDataItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Equip, nIndex);
        CItemBaseInfo pTemp = UnitySingleton<ItemManager>.Instance.CreateItem(pDataItem);
        // The same object is added to the inventory and to the equipped list, so later changes to
        // one are seen through the other.
        m_listItem.Add(pTemp);
        // The cast requires CreateItem to return a CEquipItemInfo for Equip table rows, or this
        // throws.
        this.m_PlayerInfo.m_listEquiped.Add((CEquipItemInfo)pTemp);
    }

  	/// <summary>
  	/// Fills m_JsonObject with every saved field and returns it; JsonDecode reads back the same key
  	/// strings, so a key renamed here and not there is no longer loaded.
  	/// </summary>
  	protected override JObject JsonEncode()
	{
        // 게임 지불 버전
        m_JsonObject.Add("ForOneStore", m_bForOneStroe);

        // The version written is whatever m_fDataVersion holds now, 3 for a new object or the
        // loaded value after JsonDecode.
        m_JsonObject.Add("fDataVersion", this.m_fDataVersion);
        
        //////////////////////////////////////////////////////////////////////////////////////////
        m_JsonObject.Add("GameInstallDate",     m_GameInstallDate);
        m_JsonObject.Add("SaveTime",			m_SaveTime);
        m_JsonObject.Add("UniqueID",		    this.m_strUniqueID);     
        m_JsonObject.Add("TitleValue",			m_byTitleValue);
        m_JsonObject.Add("InventorySlotCount",  m_nInventorySlotCount);        
        
        ///////////////////////////////////////////////////////////////////////////////////////////
        m_JsonObject.Add("PotionIndex",         this.m_byPotionIndex);

        m_JsonObject.Add("AccrueGold",          this.m_dAccrueGold);

        m_JsonObject.Add("RebirthCount", this.m_nRebirthCount);
        m_JsonObject.Add("TokenRewardDayCount", this.m_nTokenRewardDayCount);
        m_JsonObject.Add("CurRebirthBestLiveDay", this.m_nCurRebirthBestLiveDay);
        ///////////////////////////////////////////////////////////////////////////////////////////
        m_JsonObject.Add("DateNextADSReward",   m_dateNextADSReward);
        m_JsonObject.Add("IntroDone", this.m_bIntroDone);
        m_JsonObject.Add("ADSRewardIndex", this.m_ADSRewardIndex);

        m_JsonObject.Add("CurGoldExchangeCount", this.m_nCurGoldExchangeCount);

        // 공지사항
        m_JsonObject.Add("LastReadNoticeTime",  m_LastReadNoticeTime);

        // 플레이 타임
        m_JsonObject.Add("GamePlayTime", m_GamePlayTime.TotalSeconds);

        // 이벤트 보상 정보
        m_JsonObject.Add("NextEventRewardTime", m_NextEventRewardTime);

        // 생존모드 이전 최고 기록
        m_JsonObject.Add("SurvivalStageBestLiveDay",m_nSurvivalStageBestLiveDay.ToSystemType());

        // 생존모드 일수 저장
        m_JsonObject.Add("SurvivalStageLiveDay", m_nSurvivalStageLiveDay.ToSystemType());        
   
        // Each nested object produces its own JSON through StartJsonEncode and is stored under its
        // key as one value.
        m_JsonObject.Add("PlayerInfo",          m_PlayerInfo.StartJsonEncode());
        m_JsonObject.Add("StageClearInfo",      m_StageClearInfo.StartJsonEncode());
        m_JsonObject.Add("PvPModeInfo",         m_PvPModeInfo.StartJsonEncode());
        m_JsonObject.Add("PKModeInfo",          m_PKModeInfo.StartJsonEncode());
        
        m_JsonObject.Add("ChallengeInfo",              m_ChallengeInfo.StartJsonEncode());
        m_JsonObject.Add("NewsstandShopItemInfo",      m_NewsstandShopItemInfo.StartJsonEncode());
        m_JsonObject.Add("LimitedPeriodShopItemInfo",  m_LimitedPeriodShopItemInfo.StartJsonEncode());
        m_JsonObject.Add("AttendanceInfo",             m_AttendanceInfo.StartJsonEncode());
        m_JsonObject.Add("RestBonusRewardInfo",        m_RestBonusRewardInfo.StartJsonEncode());

        m_JsonObject.Add("GoldDungeonInfo",            m_GoldDungeonInfo.StartJsonEncode());
        //////////////////////////////////////////////////////////////////////////////////////////
        m_TempJsonArray = GetNextJsonArray();
        int i = 0;
        int nMaxList = m_listFirstTutorialInfo.Count;
        for(i = 0; i < nMaxList; ++i)
        {
            m_TempJsonArray.Add(m_listFirstTutorialInfo[i].StartJsonEncode());
        }
        m_JsonObject.Add("listFirstTutorialInfo", m_TempJsonArray);
        //////////////////////////////////////////////////////////////////////////////////////////                                
        m_TempJsonArray = GetNextJsonArray();
        m_TempJsonInfo  = GetNextJsonInfo();

        nMaxList = m_listItem.Count;
        for(i = 0; i < nMaxList; ++i)
        {
            // Each item is encoded together with its own item type, which JsonDecode later reads
            // to choose CEquipItemInfo, CSoulStoneItemInfo or CItemBaseInfo.
            m_TempJsonArray.Add(m_listItem[i].JsonItemEncode(m_listItem[i].GetItemInfoType()));
        }        
        m_JsonObject.Add("listItem", m_TempJsonArray);        
        //////////////////////////////////////////////////////////////////////////////////////////
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listLearnSkill.Count;
        for(i = 0; i < nMaxList; ++i)
        {
            m_TempJsonArray.Add(m_listLearnSkill[i].StartJsonEncode());
        }
         m_JsonObject.Add("listLearnSkill", m_TempJsonArray);
        //////////////////////////////////////////////////////////////////////////////////////////
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listArtifactBuyList.Count;
        for(i = 0; i < nMaxList; ++i)
        {
            // Artifact entries are written with their item type, but JsonDecode rebuilds every
            // entry as a plain CItemBaseInfo.
            m_TempJsonArray.Add(m_listArtifactBuyList[i].JsonItemEncode(m_listArtifactBuyList[i].GetItemInfoType()));
        }        
        m_JsonObject.Add("listArtifactBuyList", m_TempJsonArray);
        //////////////////////////////////////////////////////////////////////////////////////////
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listQuest.Count;
        for(i = 0; i < nMaxList; ++i)
        {
            m_TempJsonArray.Add(m_listQuest[i].StartJsonEncode());
        }        
        m_JsonObject.Add("listQuest", m_TempJsonArray);

        //////////////////////////////////////////////////////////////////////////////////////////
        m_TempJsonArray = GetNextJsonArray();        
        nMaxList = m_listAchievement.Count;
        for(i = 0; i < nMaxList; ++i)
        {
            m_TempJsonArray.Add(m_listAchievement[i].StartJsonEncode());
        }
        m_JsonObject.Add("listAchievement", m_TempJsonArray);

        //////////////////////////////////////////////////////////////////////////////////////////
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listShopTimeLimitedItemInfo.Count;
        for(i = 0; i < nMaxList; ++i)
        {
            m_TempJsonArray.Add(m_listShopTimeLimitedItemInfo[i].StartJsonEncode());
        }
        m_JsonObject.Add("listShopTimeLimitedItemInfo", m_TempJsonArray);

        //////////////////////////////////////////////////////////////////////////////////////////
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listShopBuyItemInfo.Count;
        for (i = 0; i < nMaxList; ++i)
        {
            m_TempJsonArray.Add(m_listShopBuyItemInfo[i].StartJsonEncode());
        }
        m_JsonObject.Add("listShopBuyItemInfo", m_TempJsonArray);
        
        //////////////////////////////////////////////////////////////////////////////////////////
        m_TempJsonArray = GetNextJsonArray();
        m_TempJsonInfo  = GetNextJsonInfo();
        nMaxList = m_listUnconfirmedReward.Count;
        for (i = 0; i < nMaxList; ++i)
        {
            m_TempJsonArray.Add(m_listUnconfirmedReward[i].JsonItemEncode(m_listUnconfirmedReward[i].GetItemInfoType()));
        }
        m_JsonObject.Add("listUnconfirmedReward", m_TempJsonArray);
        
        //레벨 업 보상 정보.
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listLevelUpReward.Count;
        for ( i = 0; i < nMaxList; i++)
	    {
            // Level-up rewards are plain ints added directly to the array.
            m_TempJsonArray.Add(m_listLevelUpReward[i]);
	    }
        m_JsonObject.Add("listLevelUpReward", m_TempJsonArray);

        // 비밀 보상 
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listSecretRewardedOld.Count;
        for (i = 0; i < nMaxList; i++)
        {
            // Old secret rewards are written as plain ints; on load they become CSecretRewardInfo
            // entries in m_listSecretRewarded.
            m_TempJsonArray.Add(m_listSecretRewardedOld[i]);
        }
        m_JsonObject.Add("listSecretRewardedOld", m_TempJsonArray);

        // 쿠폰 사용 목록 
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listUsedCouponNumber.Count;
        for (i = 0; i < nMaxList; i++)
        {
            // Coupon numbers are written as plain strings in list order.
            m_TempJsonArray.Add(m_listUsedCouponNumber[i]);
        }
        m_JsonObject.Add("listUsedCouponNumber", m_TempJsonArray);

        // 비밀 보상        
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listSecretRewarded.Count;
        for (i = 0; i < nMaxList; i++)
        {
            m_TempJsonArray.Add(m_listSecretRewarded[i].StartJsonEncode());
        }
        m_JsonObject.Add("listSecretRewarded", m_TempJsonArray);

        // 리그 데이타
        m_TempJsonArray = GetNextJsonArray();
        nMaxList = m_listLeagueData.Count;
        for (i = 0; i < nMaxList; i++)
        {
		     // League entries are encoded the same way as the other object lists, each through its
		     // StartJsonEncode.
		     m_TempJsonArray.Add(m_listLeagueData[i].StartJsonEncode());
        }
        m_JsonObject.Add("listLeagueData", m_TempJsonArray);
		
        // The object returned is the same m_JsonObject that the fields were added to above.
        return m_JsonObject;
		
	}

	/// <summary>
	/// Loads all saved fields from a JSON string, mirroring JsonEncode key by key; nested objects
	/// decode themselves, and each list is cleared and refilled from its array.
	/// </summary>
	protected override bool JsonDecode(string str)
	{
		// If the base class cannot parse the string, this returns false before any field is
		// changed.
		if (!base.JsonDecode(str))
			return false;

		GetJsonObejctValue("ForOneStore",               ref m_bForOneStroe);
		
		// This replaces the default version of 3 with the version stored in the save.
		GetJsonObejctValue("fDataVersion",              ref m_fDataVersion);
        GetJsonObejctValue("GameInstallDate",           ref m_GameInstallDate);        
        GetJsonObejctValue("SaveTime",			        ref m_SaveTime);
		
        GetJsonObejctValue("UniqueID",                 ref m_strUniqueID);        
        GetJsonObejctValue("TitleValue",               ref m_byTitleValue);
        GetJsonObejctValue("InventorySlotCount",       ref m_nInventorySlotCount);        
         

        GetJsonObejctValue("PotionIndex",               ref m_byPotionIndex);

        GetJsonObejctValue("AccrueGold",                ref m_dAccrueGold);

        GetJsonObejctValue("RebirthCount",              ref m_nRebirthCount);
        GetJsonObejctValue("TokenRewardDayCount",       ref m_nTokenRewardDayCount);
        GetJsonObejctValue("CurRebirthBestLiveDay",     ref m_nCurRebirthBestLiveDay);

        GetJsonObejctValue("DateNextADSReward",         ref m_dateNextADSReward);

        GetJsonObejctValue("IntroDone", ref this.m_bIntroDone);
        GetJsonObejctValue("ADSRewardIndex", ref this.m_ADSRewardIndex);

        GetJsonObejctValue("CurGoldExchangeCount",      ref m_nCurGoldExchangeCount);

        // 공지사항
        GetJsonObejctValue("LastReadNoticeTime",        ref m_LastReadNoticeTime);

        // 생존모드 이전 최고 기록
        GetJsonObejctValue("SurvivalStageBestLiveDay", ref m_nSurvivalStageBestLiveDay);

        // 생존모드 진행 현황
        GetJsonObejctValue("SurvivalStageLiveDay", ref m_nSurvivalStageLiveDay);

        // 플레이 타임
        double dblGamePlayTime = 0;
        // The seconds written by JsonEncode are read into a local variable first and then turned
        // back into a TimeSpan; for example, 5400 gives 1 hour 30 minutes.
        GetJsonObejctValue("GamePlayTime", ref dblGamePlayTime);        
        m_GamePlayTime = TimeSpan.FromSeconds(dblGamePlayTime);

        // 이벤트 보상 정보
        GetJsonObejctValue("NextEventRewardTime", ref m_NextEventRewardTime);


        // Each nested object rebuilds its own fields from the value stored under its key.
        m_PlayerInfo.StartJsonDecode(GetJsonObejctValue("PlayerInfo"));
        m_StageClearInfo.StartJsonDecode(GetJsonObejctValue("StageClearInfo"));
        m_PvPModeInfo.StartJsonDecode(GetJsonObejctValue("PvPModeInfo"));
        m_PKModeInfo.StartJsonDecode(GetJsonObejctValue("PKModeInfo"));
        m_ChallengeInfo.StartJsonDecode(GetJsonObejctValue("ChallengeInfo"));
        m_NewsstandShopItemInfo.StartJsonDecode(GetJsonObejctValue("NewsstandShopItemInfo"));
        m_LimitedPeriodShopItemInfo.StartJsonDecode(GetJsonObejctValue("LimitedPeriodShopItemInfo"));
        m_AttendanceInfo.StartJsonDecode(GetJsonObejctValue("AttendanceInfo"));
        m_RestBonusRewardInfo.StartJsonDecode(GetJsonObejctValue("RestBonusRewardInfo"));
        m_GoldDungeonInfo.StartJsonDecode(GetJsonObejctValue("GoldDungeonInfo"));
            
	    //////////////////////////////////////////////////////////////////////////////////////////
        m_listFirstTutorialInfo.Clear();
        JArray jarray = GetJsonArrayValue("listFirstTutorialInfo");

        if (jarray != null)
        { 
		    for (int i = 0; i < jarray.Count; ++i)
		    { 
			    CFirstTutorialInfo firstTutorial = new CFirstTutorialInfo();
			    // Each element is passed on as its JSON text and decoded into a new object that is
			    // then appended.
			    firstTutorial.StartJsonDecode(jarray[i].ToString());
                m_listFirstTutorialInfo.Add(firstTutorial);
		    }
        }
		
        
        //////////////////////////////////////////////////////////////////////////////////////////
        m_listItem.Clear();
        jarray = GetJsonArrayValue("listItem");
        if (jarray != null)
        { 
            for (int i = 0; i < jarray.Count; ++i)
            {
                CItemBaseInfo itemInfo = null;
                // The stored item type picks the class: IIT_Equip gives CEquipItemInfo,
                // IIT_SoulStone gives CSoulStoneItemInfo, and any other type gives CItemBaseInfo,
                // so equipment keeps its subclass after a load.
                ItemInfoType eItemType = CItemBaseInfo.GetJsonItemType(jarray[i].ToString());
                if (eItemType == ItemInfoType.IIT_Equip)
                    itemInfo = new CEquipItemInfo();
                else if (eItemType == ItemInfoType.IIT_SoulStone)
                    itemInfo = new CSoulStoneItemInfo();
                else
                    itemInfo = new CItemBaseInfo();
                
                itemInfo.StartJsonDecode(jarray[i].ToString());
                m_listItem.Add(itemInfo);
            }
        }
		
        //////////////////////////////////////////////////////////////////////////////////////////
        m_listLearnSkill.Clear();
        jarray = GetJsonArrayValue("listLearnSkill");
		if (jarray != null)
		{ 
		    for (int i = 0; i < jarray.Count; ++i)
		    {
                //////////////////////////////////////////////////////////////////////////////////////
                CSkillLearnInfo skillLearnInfo = new CSkillLearnInfo();
                skillLearnInfo.StartJsonDecode(jarray[i].ToString());
                this.m_listLearnSkill.Add(skillLearnInfo);		        
		    }
		}		        

        //////////////////////////////////////////////////////////////////////////////////////////
        m_listArtifactBuyList.Clear();
        jarray = GetJsonArrayValue("listArtifactBuyList");
		if (jarray != null)
		{ 
		    for (int i = 0; i < jarray.Count; ++i)
		    {
				// Unlike listItem, every artifact entry becomes a plain CItemBaseInfo, whatever
				// type it was written with.
				CItemBaseInfo itemInfo = new CItemBaseInfo();
                itemInfo.StartJsonDecode(jarray[i].ToString());
                m_listArtifactBuyList.Add(itemInfo);
		    }
		}

        //////////////////////////////////////////////////////////////////////////////////////////
        m_listQuest.Clear();
        jarray = GetJsonArrayValue("listQuest");
		if (jarray != null)
		{
            for (int i = 0; i < jarray.Count; ++i)
            {
                CQuestInfo cQuestInfo = new CQuestInfo();
                cQuestInfo.StartJsonDecode(jarray[i].ToString());
                m_listQuest.Add(cQuestInfo);
            }
		}

        //////////////////////////////////////////////////////////////////////////////////////////
        m_listAchievement.Clear();
        jarray = GetJsonArrayValue("listAchievement");
        if (jarray != null)
        {
            for (int i = 0; i < jarray.Count; ++i)
            {
                CAchievementInfo cAchievementInfo = new CAchievementInfo();
                cAchievementInfo.StartJsonDecode(jarray[i].ToString());
                m_listAchievement.Add(cAchievementInfo);
            }
        }
        //////////////////////////////////////////////////////////////////////////////////////////
        m_listShopTimeLimitedItemInfo.Clear();
        jarray = GetJsonArrayValue("listShopTimeLimitedItemInfo");
        if (jarray != null)
        {
            for (int i = 0; i < jarray.Count; ++i)
            {
                CShopBuyItemInfo cshopItemInfo = new CShopBuyItemInfo();
                cshopItemInfo.StartJsonDecode(jarray[i].ToString());
                m_listShopTimeLimitedItemInfo.Add(cshopItemInfo);
            }            
        }

        //////////////////////////////////////////////////////////////////////////////////////////
        m_listShopBuyItemInfo.Clear();
        jarray = GetJsonArrayValue("listShopBuyItemInfo");
        if (jarray != null)
        {
            for (int i = 0; i < jarray.Count; ++i)
            {
                CShopBuyItemInfo cshopItemInfo = new CShopBuyItemInfo();
                cshopItemInfo.StartJsonDecode(jarray[i].ToString());
                m_listShopBuyItemInfo.Add(cshopItemInfo);
            }
        }
        
        //////////////////////////////////////////////////////////////////////////////////////////
        m_listUnconfirmedReward.Clear();
        jarray = GetJsonArrayValue("listUnconfirmedReward");
        if (jarray != null)
        {
            for (int i = 0; i < jarray.Count; ++i)
            {
                CItemBaseInfo itemInfo = null;
                ItemInfoType eItemType = CItemBaseInfo.GetJsonItemType(jarray[i].ToString());
                // Unconfirmed rewards use the same type choice as listItem, so equipment and soul
                // stones keep their subclasses.
                if (eItemType == ItemInfoType.IIT_Equip)
                    itemInfo = new CEquipItemInfo();
                else if (eItemType == ItemInfoType.IIT_SoulStone)
                    itemInfo = new CSoulStoneItemInfo();
                else
                    itemInfo = new CItemBaseInfo();

                itemInfo.StartJsonDecode(jarray[i].ToString());
                m_listUnconfirmedReward.Add(itemInfo);
            }

        }

        //레벨 업 보상 정보.
        m_listLevelUpReward.Clear();
        jarray = GetJsonArrayValue("listLevelUpReward");
        if (jarray != null)
        {
			for (int i = 0; i < jarray.Count; ++i)
            {
                // 이렇게 하지 않으면, 형변환 에러가 발생한다.               
                m_listLevelUpReward.Add(jarray[i].ToObject<int>());
            }
        }

        // 사용한 쿠폰 정보
        m_listUsedCouponNumber.Clear();
        jarray = GetJsonArrayValue("listUsedCouponNumber");
        if (jarray != null)
        {
            for (int i = 0; i < jarray.Count; ++i)
            {
                // Each element is read back through ToString() and added to the coupon list.
                m_listUsedCouponNumber.Add(jarray[i].ToString());
            }
        }

        //비밀 보상 정보.
        m_listSecretRewarded.Clear();
        jarray = GetJsonArrayValue("listSecretRewarded");
        if (jarray != null)
        {
            for (int i = 0; i < jarray.Count; ++i)
            {
                // New-format entries are decoded in full, count included.
                CSecretRewardInfo cInfo = new CSecretRewardInfo();
                cInfo.StartJsonDecode(jarray[i].ToString());                
                m_listSecretRewarded.Add(cInfo);
            }
        }

        //비밀 보상 정보.
        m_listSecretRewardedOld.Clear();
        jarray = GetJsonArrayValue("listSecretRewardedOld");
        if (jarray != null)
        {
            for (int i = 0; i < jarray.Count; ++i)
            {
                // 이렇게 하지 않으면, 형변환 에러가 발생한다.               
                int nValue = jarray[i].ToObject<int>();

                CSecretRewardInfo cInfo = new CSecretRewardInfo();

                // Each old index becomes an entry counted once, so three stored indices add three
                // entries with a count of 1 each, after any entries loaded from
                // "listSecretRewarded".
                cInfo.m_nSecretRewardedIndex = nValue;
                cInfo.m_nSecretRewardedCount = 1;
                m_listSecretRewarded.Add(cInfo);                
            }
        }

        //리그 데이터
        m_listLeagueData.Clear();
        jarray = GetJsonArrayValue("listLeagueData");
        if (jarray != null)
        {
            for (int i = 0; i < jarray.Count; ++i)
            {
                CLeagueData cInfo = new CLeagueData();
                cInfo.StartJsonDecode(jarray[i].ToString());
                m_listLeagueData.Add(cInfo);
            }
        }
        // Returns true once the base parse succeeds; the steps above do not report failure.
        return true;
	}	
}
