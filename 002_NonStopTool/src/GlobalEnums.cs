/// <summary>
/// Declares the shared enums for platform, game modes and phases, tutorials, menus, damage results,
/// cloud data fields and UI states. Members without explicit values number from 0 in declaration
/// order. Any code that stores, compares or casts them as integers therefore depends on that order,
/// and inserting a member shifts every later value. Enums declared as byte can hold at most 256
/// values.
/// </summary>
public enum APP_TYPE
{
    APP_ANDROID,
    APP_IOS,
}

/// <summary>
/// ASST_NONE is 0, so a default or zero-initialised field reads as no assignment.
/// </summary>
public enum ASSIGNMENT_TYPE : byte
{
    ASST_NONE,
    ASST_QUEST,
    ASST_CHALLENGE,
    ASST_ACHIEVEMENT,
}

public enum AlramOpenAniType
{
    AOAT_Base,
    AOAT_Fade,
}

public enum AndroidKeyReult
{
    AKR_None,
    AKR_Home,
    AKR_Back,
    AKR_Menu,
}

public enum AniEventInfoType
{
    ATIT_Base,
    ATIT_String,
    ATIT_Effect,
    ATIT_AttackHit,
    ATIT_PosDir,
}

public enum Animations
{
    Idle,
    Run,
    IdleBattle,
    Death,
    Damaged,
    Attack01,
    Attack02,
    Attack03,
    Skill01,
    Skill02,
    Skill03,
    Skill04,
    Skill05,
}

public enum AutoApplySchedule
{
    OnStart,
    OnAwake,
    Never,
}

public enum BarTutorialPhase : byte
{
    TP_None,
    TP_CreateNickName,
    TP_Training,
    TP_QuestModeStart,
    TP_Done,
}

public enum CAMERA_TYPE : byte
{
    CT_NONE,
    CT_GAMEPLAY,
}

public enum CHEAT_TYPE : byte
{
    CT_NONE,
    CT_EventReward,
}

public enum CloudDataListType
{
    CDLT_SaveTime,
    CDLT_BestLiveDay,
    CDLT_CurLiveDay,
    CDLT_UserLevel,
    CDLT_Token,
    CDLT_Gem,
    CDLT_Gold,
}

public enum DAMAGE_TYPE : byte
{
    DT_NORMAL,
    DT_CRITICAL,
    DT_MISS,
    DT_AVOID,
}

public enum DayOfWeekNameType
{
    /// <summary>
    /// Monday is 0 here, while System.DayOfWeek has Sunday as 0 and Monday as 1. Converting between
    /// them needs an offset, e.g. DayOfWeek.Monday (1) maps to DOWNT_Monday (0).
    /// </summary>
    DOWNT_Monday,
    DOWNT_Tuesday,
    DOWNT_Wednesday,
    DOWNT_Thursday,
    DOWNT_Friday,
    DOWNT_Saturday,
    DOWNT_Sunday,
}

public enum FirstTutorialPhase : byte
{
    FTP_Training,
    FTP_CampsiteIntroduction,
    FTP_UnitEnchant,
    FTP_HolyAndPotion,
    FTP_Rebirth,
    FTP_TokenPassive,
    /// <summary>
    /// FTP_Max is 6, the count of the phases declared before it.
    /// </summary>
    FTP_Max,
}

public enum GAME_LOCATION_TYPE : byte
{
    GLT_Title,
    GLT_Campsite,
    GLT_InGame,
}

public enum GAME_MODE_TYPE : byte
{
    GMT_NONE,
    GMT_QUEST_STAGE,
    GMT_QUEST_PK,
    GMT_TRAINING,
    GMT_QUEST,
    GMT_ADVENTURE,
    GMT_SURVIVAL,
    GMT_PVP_READY,
    GMT_PVP,
    GMT_PK,
    GMT_GOLD_DUNGEON,
    GMT_BOSS_DUNGEON,
    GMT_BAR,
}

public enum GameModePhase
{
    GMP_Ready,
    GMP_ChageStage,
    GMP_StartReady,
    GMP_Start,
    GMP_Play,
    GMP_PlayerDead,
    GMP_PlayerRevival,
    GMP_BossAutoSpawn,
    GMP_BossSpawn,
    GMP_BossClear,
    GMP_BossReward,
    GMP_StageClear,
    GMP_StageReward,
    GMP_Warp,
    GMP_End,
    GMP_Result,
}

public enum HUD_TYPE
{
    HUD_NONE,
    HUD_TEXT,
    HUD_DAMAGE,
    HUD_NAME,
    HUD_GAGE,
    HUD_GOLD,
}

public enum HollyBulletEffectUse
{
    /// <summary>
    /// Values start at 1, so 0 matches no member.
    /// </summary>
    HBEU_GameItem = 1,
    HBEU_Buff = 2,
}

public enum ItemInfoType : byte
{
    IIT_Base,
    IIT_Equip,
    IIT_SoulStone,
}

public enum LOCAL_POS_INFO_TYPE
{
    /// <summary>
    /// LPIT_NONE is -1 so that LPIT_LOBBY_MAIN can be 0. The following members count up from there,
    /// and LPIT_MAX is 10, the number of positions from LPIT_LOBBY_MAIN through
    /// LPIT_CINEMATIC_DEATH_RIGHT.
    /// </summary>
    LPIT_NONE = -1,
    LPIT_LOBBY_MAIN = 0,
    LPIT_ADVENTURE_INFO,
    LPIT_HERO_INFO,
    LPIT_SUMMON_INFO,
    LPIT_DEVIL_HUNT_INFO,
    LPIT_GACHA_INFO,
    LPIT_CINEMATIC_IDLE_LEFT,
    LPIT_CINEMATIC_IDLE_RIGHT,
    LPIT_CINEMATIC_DEATH_LEFT,
    LPIT_CINEMATIC_DEATH_RIGHT,
    LPIT_MAX,
}

public enum LeagueType
{
    League_Base,
    League_Goal,
}

public enum LoadLanguageErrorCode
{
    /// <summary>
    /// Zero means success and each failure has its own negative code, so any result below zero is
    /// an error.
    /// </summary>
    LL_ERR_SUCCESS = 0,
    LL_ERR_FILE_NOT_FOUND = -1,
    LL_ERR_ALREADY_LOAD = -2,
    LL_ERR_DATA_IS_NULL = -3,
    LL_ERR_MGR_LOAD_FAIL = -4,
}

public enum MENU_CAMPSITE_TYPE
{
    MCT_Guardian,
    MCT_Inventory,
    MCT_Campsite,
    MCT_Skill,
    MCT_Artifact,
}

public enum MENU_INGAME_TYPE
{
    MIT_Hero,
    MIT_Guardian,
    MIT_Item,
    MIT_Rebirth,
    /// <summary>
    /// MIT_None is last (value 4), so a default-initialised MENU_INGAME_TYPE is MIT_Hero, not
    /// MIT_None.
    /// </summary>
    MIT_None,
}

public enum MainNewIconType : byte
{
    MNIT_Bag,
    MNIT_Achievement,
    MNIT_Challenge,
    MNIT_Shop,
    MNIT_Post,
    MNIT_Community,
    MNIT_Attendance,
    MNIT_Quest,
}

public enum NotifyInfoType : byte
{
    NIT_Stage,
}

public enum OptionType
{
    OT_BackgroundSound,
    OT_EffectSound,
    OT_LocalNotification,
    OT_LangurageChange,
    OT_Coupon,
    OT_CustomSupport,
    OT_FacebookLike,
    OT_GooglPlayLoginout,
    OT_CloudData,
}

public enum QuestKindType : byte
{
    QKT_Quest,
    QKT_Achievement,
    QKT_Challenge,
}

public enum ResetTimeType
{
    RTT_NEWSSTAND,
    RTT_CAMPSITE_EVENT,
}

public enum SELECT_TYPE
{
    ST_ONE,
    ST_MANY,
}
