using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Backed by byte; members take 0 to 4 in declared order, so inserting one shifts every later
/// value.
/// </summary>
public enum VERSION_TYPE : byte
{
    VT_App = 0,          // 앱 버전
    VT_Season,
    VT_Store,
    VT_Language,        // Language 버전
    VT_Data,            // Data 버전
}

public enum SelectTabTypeLeague
{
	STTL_None,
	STTL_Goal
}

/// <summary>
/// Each constant is a full scene name with its numeric prefix; SN_BAR is the scene named
/// 12_Campsite.
/// </summary>
public static class SceneName
{
    public const string SN_TITLE                = "01_Title";
    public const string SN_LOADING_INGAME       = "02_Loading_InGame";
    public const string SN_INGAME               = "03_InGame";
    public const string SN_UI_INGAME            = "04_UI_InGame";
	 public const string SN_PK                   = "11_PK";
	 public const string SN_BAR                  = "12_Campsite";
}

/// <summary>
/// UI_NONE is 0, which any unset UI_ID field such as stMessageData.m_eUIID holds; the rest count up
/// in declared order, so inserting a member shifts every later value.
/// </summary>
public enum UI_ID
{
    UI_NONE = 0,
    UI_GAMEMODE,
    UI_OPTION,
    UI_NOTICE,
    UI_CREDIT,
    UI_INTRO,
    UI_HERO,
    UI_CHALLENGE,
    UI_BASE_REWARD,
    UI_CHALLENGE_COUNT_REWARD,
    UI_ACHIEVEMENT,
    UI_SHOP,
    UI_BAR,
    UI_ATTENDANCE,
    UI_SMITHY,
    UI_PK,
    UI_QUEST,
    UI_REWARD_BOX,
    UI_GACHA,
    UI_ADVENTURE_STAGE_LIST,
    UI_REVIVAL,
    UI_INVENTORY_DETAIL_INFO,
    UI_LEVELUP_REWARD_INFO,
    UI_REST_BONUS_REWARD,
    UI_DETAIL_ABILITY_INFO,
    UI_SHOP_DETAIL_ITEM_INFO,
    UI_ADS_REWARD_ITEM_INFO,
    UI_OPTION_SELECT_LANGUAGE,
    UI_GOOGLE_PLAY,
    UI_RANKING,
    UI_TITLENAME, // 칭호
    UI_TITLENAME_DETAIL_INFO, // 칭호 상세 정보 
    UI_CLOUDDATA,
    UI_ARTIFACT_LEVEL_UP,
    UI_BUFF_ROULETTE,
    UI_TIME_MACHINE,
    UI_TIME_MACHINEINFOBOX,
    UI_TIME_MACHINE_STARTEFFECT,
    UI_EQUIP_COMPOSE,
	 UI_GIFT,
	 UI_LEAGUE,
    UI_MINIGAME,
    UI_MINIGAME_REWARD,

    /// <summary>
    /// Message boxes and overlays come after the screen ids, so a new screen inserted above changes
    /// their values too.
    /// </summary>
    UI_MESSAGEBOX_YSENO,    // YSNo 선택
    UI_MESSAGEBOX_YSE,      // 확인 메세지
    UI_MESSAGE_STRING,
    UI_LEVEL_UP,            // Level Up
    UI_ALRAM_LINE_MESSAGE,  // 라인 알림 메세지.
    UI_SCREEN_BLOCK,        // Screen Block
    UI_DEBUG_STRING,        // Debug String
}

/// <summary>
/// UDT_NONE is 0, so a field of this type left unset reads as none.
/// </summary>
public enum UNIT_DETAIL_TYPE : byte
{
	UDT_NONE = 0,
	UDT_ALLY,
	UDT_MONSTER,
	UDT_BOSS,
}

/// <summary>
/// UT_NONE is 0, the value of an unset field; the other types count up from 1 in declared order.
/// </summary>
public enum UNIT_TYPE : byte
{
	UT_NONE = 0,
	UT_TUTORIAL_PLAYER,
	UT_PLAYER,
	UT_GUARDIAN,
	UT_CLONEONESELF,
	UT_MONSTER,
	UT_NPC,
	UT_PK,
}

#region Local Test Data

//////////////////////////////////////////////////////////////////////////
//아이템 설정하기 
[Serializable]
public struct stTestItem
{
	/// <summary>
	/// The struct is Serializable, so Unity can save these public fields and edit them in the
	/// inspector.
	/// </summary>
	public int itemIndex;
	public CommDefine.AbilityType abilityType;
    public float abilityValue;
}

public enum TEST_Type
{
	Test_Quest = 0,
	Test_Survival,
	Test_Stage,
    Test_Tutorial,
	Test_PKDungeon,
}

/// <summary>
/// Test_None is 0, so an unset stTestSkill.skillType means no test skill.
/// </summary>
public enum TEST_Skill
{
    Test_None = 0,
    Test_회전배기,
    Test_고속이동공격,
    Test_도약,
    Test_분신,
    Test_일격,
    Test_권능,
}

public struct stTestSkill
{
    public TEST_Skill skillType;
    public int nRuneIndex;
}

#endregion

#region rtData Container

/// <summary>
/// A default instance has every flag false and m_LastSaveDateTime equal to DateTime.MinValue.
/// </summary>
public struct stResultCloudData
{
    public bool m_bRestore;              // 저장된 데이터가 있는지.
    public bool m_bSuccess;             // 성공 여부.
    public bool m_bIsHaveData;          // 데이터가 있는지.
    public DateTime m_LastSaveDateTime; // 최종 저장 날짜.
}

/// <summary>
/// CDS_ALL is 0, the state an unset field of this type holds.
/// </summary>
public enum UICloudDataSate
{
    CDS_ALL,        // ALL
    CDS_Upload,     // 다운로드 할 것인가 업로드 할 것인가.
    CDS_Download,
    CDS_Error_ID,     // 아이디 오류 다운로드.
    CDS_Select,     // 구글 플레이 저장소에서 선택하고 왔을 때.
}

//  획득 연출 데이터.
public struct stGetItemEffect
{
	/// <summary>
	/// Copying this struct copies its fields, but itemInfo, itemData and the strings still refer to
	/// the same objects.
	/// </summary>
	public CItemBaseInfo itemInfo;

	public rtDataItem itemData;
    
    public string strEffectName;
    public string strArriveEffectName;
    public string strArriveSoundName;

    public string strText;

    public Vector3 vStart;
    public Vector3 vEnd;
    public Vector3 vStartDir;

    public int nImageSizeW;

    public float fMoveTime;
    public float fDelayTime;

    public bool bHard;
	 public bool bEffectLayer;

	public NonStopEventListenerCItemBaseInfoParam OnAddGetItemEvent;
}

/// <summary>
/// The star count is a byte, so it holds 0 to 255.
/// </summary>
public struct stStageClear
{
    public int m_nStageIndex;
    public byte m_byStarCount;
}

// Mesh Renderer
public struct stSkinnedMeshRenderer
{
    public SkinnedMeshRenderer m_MeshRenderer;
    public Material m_Material;
}

// 능력치
public struct stMainAbilityInfo
{
    public CommDefine.MainAbilityType m_eMainAbilityType;
    public int m_nLevel;
}

public struct stAbilityInfo
{
    public CommDefine.AbilityType m_eAbilityType;
    public float m_fValue;
}

// OK Cancle Alram 메시지
public struct stMessageData
{
    /// <summary>
    /// Fields marked [필수] are required; in a default instance m_eUIID is UI_NONE and m_rtData is
    /// null.
    /// </summary>
    public UI_ID m_eUIID;                       // UI ID [필수]

    public rtData m_rtData;                     // 아이템 ID [필수]
    public CommDefine.ITEM_TYPE m_eItemType;    // Oriclum골드, Dia, Ticket, Level ... 등등 [필수]

    public string m_strIconName;                // 아이템 아이콘 이미지 명
    public string m_strMessage;                 // 보여줄 메세지
    public string m_strEffectName;              // 구입 후 보여 줄 이펙트 명.
    public string m_strSoundName;               // 구입 후 보여 줄 사운드 명.

    public int m_nValue;        // 구입 가격.
    public float m_fValue;

    public bool m_bIconMessageTop;  // 메시도 조절하기.
    public bool m_bAutoClose;       // 열고 자동으로 닫기.

    // UI에서 퀘스트 관련 하여 자동으로 작성 (CommDefine.ITEM_TYPE값이 있어야 함)
    public NonStopEventListenerUIMessageParam OnOKEvent;
    public NonStopEventListenerUIMessageParam OnCancleEvent;
}

// Common Alram 메시지
public struct stAlramData
{
    public UI_ID m_eUIID;                       // UI ID [필수]
    public AlramOpenAniType m_eOpenType;        // 열기 타입.

    public rtData m_rtData;                     // 아이템 ID

    public string m_strIconName;                // 아이템 아이콘 이미지 명
    public string m_strMessage;                 // 보여줄 메세지
    public string m_strEffectName;              // 구입 후 보여 줄 이펙트 명.
    public string m_strSoundName;               // 구입 후 보여 줄 사운드 명.

    public int m_nValue;        // 값 
    public float m_fValue;

    public float m_fCloseTime;

    public NonStopEventListenerUIAlramParam OnOpenEvent;
    public NonStopEventListenerUIAlramParam OnCloseEvent;
}

// Coupon
public struct stCouponData
{
    public string strUniqueID;          // Server에서 받은 고유의 ID (중복 되지 않는 고유의 ID)
    public string strTitleName;         // 쿠폰 이름      
    public string strDescription;       // 쿠폰 설명
    public int nGoogle;                 // 구글 상점 사용가능 유무
    public int nApple;                  // 애플 상점 사용가능 유무
    public int nOnestore;               // 원스토어 상점 사용가능 유무
    public int nTest;                   // TEST(관리자 이벤트용)
    public string strCouponNumber;      // 쿠폰 값 
    public int nItemIndex;              // 아이템 Index
    /// <summary>
    /// dItemCount is a double, so counts beyond int range fit, but whole numbers above 2^53 lose
    /// precision.
    /// </summary>
    public double dItemCount;           // 아이템 Count
    public string strLimiteDate;        // 만료일
    public string strParam;             // XML의 Param 값
    public CouponManager.COUPON_STATUS couponState; // 쿠폰 시용 현황
}

#endregion


#region OnStore

public struct stProduct
{
    /// <summary>
    /// Three-letter ISO 4217 code of the store's currency.
    /// </summary>
    public string isoCurrencyCode;          //  "KRW, USD, JPK"
    /// <summary>
    /// decimal keeps prices such as 2.99 exact, which float would round.
    /// </summary>
    public decimal localizedPrice;          //  2.99, 3333
    public string localizedPriceString;     // "₩2,99","2.95 US$"
    public bool hasReceipt;
}

#endregion

#region Tutorial


/// <summary>
/// Backed by byte; TP_None is 0 and the phases count up in declared order.
/// </summary>
public enum TutorialPhase : byte
{
    TP_None = 0,
    TP_Ready,			// Tutorial은 준비가 필요합니다.
    TP_NormalAttack,    // TP_NormalAttack 사용한다.			
    TP_SkillAttack,		// TP_SkillAttack 사용한다.			
    TP_UsePotion,       // "Potion"  사용한다.
    TP_UseHolyBullet,   // "Holy Bullet"  사용한다.
    TP_Boss,			// 보스등장.
    TP_Done,			// 종료.
    TP_TutorialReward,	// 튜토리얼 보상
    TP_Finish,			// 최종 종료
}

#endregion

#region 안내창 (Tutorial Lead)

/// <summary>
/// TLT_CampsiteIntroduction is 0, so an unset field of this type reads as the campsite
/// introduction.
/// </summary>
public enum TutorialLeadType : byte
{
	TLT_CampsiteIntroduction = 0,
	TLT_UnitEnchant,
    TLT_HolyAndPotion,
	TLT_Rebirth,
	TLT_TokenPassive
}

/// <summary>
/// Each lead type's phases sit in one consecutive block; adding a phase inside a block shifts the
/// values of every later block.
/// </summary>
public enum TutorialLeadPhase : byte
{
    TLP_None = 0,
    TLP_MenuIntroduction,           // (메뉴 소개) UI 안내 (위쪽 좌표 알려주고 가운데 메뉴 안내 중앙 상점위치)
    TLP_InventoryClick,             // (위치 지정) UI 안내
    TLP_InventoryIntroduction,      // (인벤토리 소개) 인벤토리 정보
    TLP_SkillClick,                 // (위치 지정) 스킬 UI 안내
    TLP_SkillIntroduction,          // (스킬 소개)
    TLP_ArtifactClick,              // (위치 지정) 유물
    TLP_ArtifactIntroduction,       // (방어구 유물) 
    TLP_ArtifactIntroduction2,      // (무기 유물)
    TLP_CampSiteClick,              // (캠프사이트 클릭)
    TLP_SurvivalModeIntroduction,   // (데드존 입장)
    TLP_SurvivalModeStart,          // (데드존 버튼)

	// 아이템 인첸트 튜토리얼
	TLP_UnitEnchant,						// (방어구 튜토리얼 시작)
	TLP_UnitEnchantClick,			 	   // (인챈트 버튼 클릭)
	TLP_UnitEnchantDefenceClick,		 // (방어구 버튼 클릭, 인챈트 표시)
	TLP_UnitEnchantDefenceDescriprion,  // (방어구 인챈트 설명 팝업)

    TLP_HolyAndPotionDescription, //(홀리 / 포션 구매 설명)
    TLP_ItemMenuClick, //(아이템 메뉴 클릭)
    TLP_ItemMenuDescription, //(아이템 메뉴 설명)
    TLP_Potion40PercentClick, //(포션의 40% 버튼 클릭)

    TLP_RebirthInfo,//(윤회 안내창)
    TLP_RebirthMenuClick,
    TLP_RebirthTip1,
    TLP_RebirthTip2,
    TLP_RebirthTip3,

    TLP_TokenPassiveInfo,//(토큰 패시브 안내창)
    TLP_TokenPassiveInventoryClick,
    TLP_TokenPassiveRightClick,
    TLP_TokenPassiveDescription,
}


#endregion

#region Inventory

/// <summary>
/// UITT_WEAPON is 0, so an unset tab reads as the weapon tab.
/// </summary>
public enum UIInventoryTabType
{
    UITT_WEAPON,
    UITT_HELMET,
    UITT_ARMOR,
    UITT_GLOVES,
    UITT_SHOES,
    UITT_WINGS,
    UITT_OTHER
}

public enum UIInventorySelectType
{
    UIST_NONE = 0,
    UIST_SELL,
    UIST_ENCHANT
}

#endregion

#region GoogleLeaderBoard

/// <summary>
/// Both interface fields are null in a default instance.
/// </summary>
public struct stLeaderBoardInfo
{
    public IScore score;
    public IUserProfile profile;
}

#endregion

#region TitleName (칭호)

public enum TitleNameStateType
{
    TNST_ALL = 0,                // All
    TNST_GET,                    // 획득형
    TNST_CONFIRM,                // 확정
    TNST_UNCONFIRM               // 미확정
}

//획득 조건
public struct stTitleNameInfo
{
    public TitleNameStateType m_eTitleNameStateType;
    public rtDataTitleName m_TitleNameData;
}

#endregion

#region VPaintObject painter

/// <summary>
/// Takes a color and a distance and returns the color to use at that distance.
/// </summary>
public delegate Color VPaintObjectPositionalModifier(Color color, float distance);

#endregion

#region GoogleId

/// <summary>
/// Per the field comments, rank and dateRecord come back from the server, so before that they hold
/// 0 and DateTime.MinValue.
/// </summary>
public struct stLeagueScore
{
	public string playerName;		// 서버에 기록
	public int score;					// 서버에 기록
	public int seconds;				// 서버에 기록
	public int rank;					// 서버에서 받아온다.
	public string strUID;			// 서버에 기록
	public DateTime dateRecord;	//서버에서 받아온다. 
}

#endregion
