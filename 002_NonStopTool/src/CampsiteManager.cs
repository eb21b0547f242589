/*
 * Sets up the campsite scene. Start frees memory and loads options, local data, player game info
 * and play time. It builds the player unit and hands it to the campsite UI. It then pays out a
 * pending rebirth reward, whose popup callback starts the tutorial checks, or else checks the
 * intro tutorial and the rest bonus. Gift data and attendance run as coroutines, and attendance
 * waits for the time zone, tutorials and open popups. OnBattleStart marks the battle and loads the
 * in-game loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;

public class CampsiteManager : MonoBehaviour
{
    UITutorialLead m_UITutorialLead;
    public UIManager m_UIManager;
    public CampsiteCameraMove m_CameraMove;
    public UICampsiteMode m_UICampsiteMode;
    PlayerUnitInfo m_PlayerUnitInfo;

    // Start is called before the first frame update
    void Start()
    {
        // Collecting garbage first lets UnloadUnusedAssets release assets that had only
        // unreachable references.
        System.GC.Collect();

        // None Use Resource.
        Resources.UnloadUnusedAssets();

        OptionManager.InitOptionSetting();
        NonStopDataManager.LoadLocal(false);

        UnitySingleton<PlayerGameInfo>.Instance.Init(false);
        UnitySingleton<PlayerGameInfo>.Instance.m_eGameLocation = GAME_LOCATION_TYPE.GLT_Campsite;
        UnitySingleton<AnalyticsManager>.Instance.StartPlayTime();
        UnitySingleton<AnalyticsManager>.Instance.UpdatePlayTime();
        // The analytics play time is passed by reference, so PlayerGameInfo updates that field
        // itself.
        UnitySingleton<PlayerGameInfo>.Instance.UpdatePlayTime(ref UnitySingleton<AnalyticsManager>.Instance.m_PlayTime);
        // The player unit must exist before SetCampsiteInfo, OpenRebirthComplete and
        // CheckRestReward, which all read m_PlayerUnitInfo.
        CreatePlayerInfo();
        SetCampsiteInfo();

        StageLevelInfo stageLevelInfo = Singleton<LevelInfoManager>.Instance.GetLevelInfo();
        if (stageLevelInfo != null)
        {
            UnitySingleton<AudioManager>.Instance.PlayBGM(stageLevelInfo.m_strMainBGM, 2.0f);
        }
        // After a rebirth the rest bonus is not checked. The tutorials wait until the reward popup
        // calls RebirthRewardDone.
        if (UnitySingleton<PlayerGameInfo>.Instance.m_bRebirthComplete == true)
        {
            OpenRebirthComplete();
        }
        else
        {
            CheckTutorialPhase();
            CheckRestReward();
        }

        StartCoroutine(UnitySingleton<PlayerGameInfo>.Instance.LoadGiftData());
        StartCoroutine(CheckAttendance());
    }

    /// <summary>
    /// Reads the player row for the current index and resolves the model from its prefab name. It
    /// then loads skills, enchants, equipment, artifacts and titles from PlayerGameInfo and
    /// registers the unit with NonStopGameSystem.
    /// </summary>
    void CreatePlayerInfo()
    {
        rtDataPlayer rtData = (rtDataPlayer)NonStopDataManager.GetMethod().GetData(nonstopCommon.Data.Engine.rtDataEnum.TABLE.Player, UnitySingleton<PlayerGameInfo>.Instance.GetPlayerIndex());
        CharacterModelInfoManager model = new CharacterModelInfoManager();
        CharacterModelInfo modelInfo = model.GetClientCharacter(rtData.m_strPrefab);
        m_PlayerUnitInfo = new PlayerUnitInfo();
        m_PlayerUnitInfo.SetModelInfo(modelInfo);
        m_PlayerUnitInfo.SetInfo(rtData);
        m_PlayerUnitInfo.SetActiveSkillInfo(UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo());
        m_PlayerUnitInfo.SetEnchant(UnitySingleton<PlayerGameInfo>.Instance.m_listUnitEnchant);
        m_PlayerUnitInfo.SetEquipItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicEquipedItemInfo);
        m_PlayerUnitInfo.SetArtifactItem(UnitySingleton<PlayerGameInfo>.Instance.m_listArtifact);
        m_PlayerUnitInfo.SetTitleItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicTitleName);
        UnitySingleton<NonStopGameSystem>.Instance.SetPlayerUnitInfo(m_PlayerUnitInfo);
    }

    void SetCampsiteInfo()
    {
        m_UICampsiteMode.InitPlayerGameInfo(UnitySingleton<PlayerGameInfo>.Instance);
        m_UICampsiteMode.InitPlayerUnitInfo(m_PlayerUnitInfo, GAME_MODE_TYPE.GMT_BAR);
        m_UICampsiteMode.InitUI(m_UIManager);
        m_UICampsiteMode.SetCameraMove(m_CameraMove);
        m_UICampsiteMode.OpenCampsite();
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnBattleStart()
    {
        UnitySingleton<PlayerGameInfo>.Instance.SetSurvivalStageMode(UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeLiveDay(), true);
        Singleton<LevelInfoManager>.Instance.GetLevelInfo();
        UnitySingleton<PlayerGameInfo>.Instance.m_bBattleStart = true;
        SceneManager.LoadScene("02_Loading_InGame");
    }

    // 최종 완료.
    void OpenRebirthComplete()
    {
        // The flag is cleared first so the payout runs only once, even when no token is due.
        UnitySingleton<PlayerGameInfo>.Instance.m_bRebirthComplete = false;

        double token = GlobalFuntion.GetRebirthRewardCount(UnitySingleton<PlayerGameInfo>.Instance.m_nRebirthLevel);

        if (token <= 0)
            return;

        // The token gain bonus scales the reward, which is then truncated, for example 10 tokens
        // with a 0.25 bonus give 12.5 and pay 12.
        token *= 1f + m_PlayerUnitInfo.GetAbilityTokenGainUpValue();
        double resultToken = System.Math.Truncate(token);

        UnitySingleton<ContentsManager>.Instance.UpdateAddToken(resultToken);
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_Complete_Description") , UIFuntion.GetMeasureString(resultToken));
        UIBaseReward popUpUI = (UIBaseReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BASE_REWARD);
        popUpUI.SetInfo(UnitySingleton<PlayerGameInfo>.Instance.GetItemGoods(GOODS_TYPE.GT_TOKEN), resultToken, NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_Complete"),
            GlobalFuntion.strLocal.ToString());
        popUpUI.SetEvent(RebirthRewardDone);
        // The rebirth check flag, accrued gold and exchange count are reset, then everything is
        // saved.
        UnitySingleton<PlayerGameInfo>.Instance.m_bCheckedRebirth = false;
        UnitySingleton<PlayerGameInfo>.Instance.InitAccrueGold();
        UnitySingleton<PlayerGameInfo>.Instance.InitGoldExchangeCount();
        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
    }

    void RebirthRewardDone()
    {
        CheckTutorialPhase(true);
    }

    /// <summary>
    /// The popup shows only when a bonus is pending, the title has loaded and the campsite intro is
    /// done. The calculation fills its values by reference, and a zero amount shows nothing.
    /// </summary>
    void CheckRestReward()
    {
        if (UnitySingleton<PlayerGameInfo>.Instance.GetRestBonusReward() == false)
            return;

        if (UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded == false)
            return;
        
        if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_CampsiteIntroduction) == false)
            return;

        int nHunterMonsterCount = 0;
        double dReward = 0;
        string strValue = string.Empty;
        UnitySingleton<PlayerGameInfo>.Instance.CalRestBonusReward(m_PlayerUnitInfo, ref nHunterMonsterCount, ref dReward, ref strValue);
        if (dReward == 0)
            return;

        UIRestBonusReward uiRestBonusReward = (UIRestBonusReward)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_REST_BONUS_REWARD);
        uiRestBonusReward.SetInfo(UnitySingleton<PlayerGameInfo>.Instance, nHunterMonsterCount, dReward, ResetRewardDone);
    }

    /// <summary>
    /// Popup callback that adds the rest bonus as gold and saves.
    /// </summary>
    void ResetRewardDone(int nHunterMonsterCount, double dReward)
    {
        UnitySingleton<ContentsManager>.Instance.UpdateAddGold(dReward);
        UnitySingleton<PlayerGameInfo>.Instance.SaveData();
    }

    /// <summary>
    /// Does nothing while a tutorial lead is active. The intro starts whenever it is incomplete.
    /// The token passive tutorial is reached only with bInteraction true, as from the rebirth
    /// reward callback.
    /// </summary>
    void CheckTutorialPhase(bool bInteraction = false)
    {
        if (UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded == false)
            return;

        // 캠프기지 튜토리얼 진행중이라면 리턴.
        if (m_UITutorialLead != null && m_UITutorialLead.IsActive())
            return;

        // 캠프기지 기본 인트로
        if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_CampsiteIntroduction) == false)
        {
            // CreateQuestLeadUI sets m_UITutorialLead by reference before it is used. The started
            // lead is given this manager so it can call back.
            m_UICampsiteMode.CreateQuestLeadUI(ref m_UITutorialLead);
            m_UITutorialLead.StartTutorialLead(TutorialLeadType.TLT_CampsiteIntroduction, TutorialLeadPhase.TLP_MenuIntroduction, m_UICampsiteMode, null);

            TutorialLeadCampsiteIntroduction currTutorial = (TutorialLeadCampsiteIntroduction)m_UITutorialLead.GetCurTutorialLead();
            currTutorial.SetCampsiteManager(this);
        }

        if (bInteraction == false)
            return;

        // 토큰 패시브 스킬
        if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_TokenPassive) == false)
        {
            m_UICampsiteMode.CreateQuestLeadUI(ref m_UITutorialLead);
            m_UITutorialLead.StartTutorialLead(TutorialLeadType.TLT_TokenPassive, TutorialLeadPhase.TLP_TokenPassiveInfo, m_UICampsiteMode, null);

            TutorialLeadTokenPassive currTutorial = (TutorialLeadTokenPassive)m_UITutorialLead.GetCurTutorialLead();
            currTutorial.SetCampsiteManager(this);
        }
    }

    IEnumerator CheckAttendance()
    {
        if (UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded == false)
            yield break;

        if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_CampsiteIntroduction) == false)
            yield break;

        // If a time-zone load is already running, waiting for it is enough; otherwise an update is
        // requested and awaited.
        bool bLoadingTimeZone = false;

        while (UnitySingleton<TimeManager>.Instance.IsLoadingTimeZone())
        {
            bLoadingTimeZone = true;
            yield return null;
        }

        if (bLoadingTimeZone == false)
        {
            UnitySingleton<TimeManager>.Instance.UpdateTimeZone();
            while (UnitySingleton<TimeManager>.Instance.IsLoadedTimeZone() == false)
            {
                yield return null;
            }
        }

        // A failed time-zone load ends the check with no popup.
        if (UnitySingleton<TimeManager>.Instance.IsLoadTimeZoneComplete() == false)
            yield break;

        // The popup opens only when the current UTC time is at least a full day past the next
        // reward date, so being 23 hours past stops here.
        System.TimeSpan nextTime = UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone() - UnitySingleton<PlayerGameInfo>.Instance.GetAttendanceInfo().m_NextRewardDate;
        if (nextTime.TotalDays < 1)
            yield break;

        // Waits for the tutorial, then for every popup to close, so the attendance popup is not
        // stacked under them.
        while (m_UITutorialLead != null && m_UITutorialLead.IsActive())
        {
            yield return null;
        }
        while (PopUpManager.Instance.GetTopPopUpUI() != null)
        {
            yield return null;
        }

        m_UICampsiteMode.OpenCampsite();

        UIAttendance attendance = (UIAttendance)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_ATTENDANCE);
        attendance.SetEvent(UnitySingleton<ContentsManager>.Instance.OnAttendanceReward);
        attendance.SetInfo(UnitySingleton<PlayerGameInfo>.Instance, nextTime);
    }
}
