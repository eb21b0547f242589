/*
 * Runs the transition into a stage. On start it initialises options, local data and player state,
 * picks a screen fade from the stage type and the battle flag, and then launches Loading with the
 * scene name from the level info. Loading first runs PreLoading, which fills the unit pool and
 * then the effect pool a frame at a time. It then saves to social, waits until the fade has
 * finished, and only after that asks the base class to load the target scene. StartScreenFade and
 * Loading share one fader: the first drives the sprite alpha from it, the second only polls it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using nonstopCommon;
using static nonstopCommon.CommDefine;

public class LoadingManager : SceneManager
{
    public UITexture m_texBackGround;
    public UISprite m_spriteFadeScreen;
    public Transform m_tranLevelEffect;
    /// <summary>
    /// Shared by both coroutines: StartScreenFade advances it and Loading only waits on it, so the
    /// scene switch never cuts a running fade short.
    /// </summary>
    private Fader m_faderFadeScreen = new Fader();

    protected override void Start()
    {
        base.Start();
        OptionManager.InitOptionSetting();

        UnitySingleton<AudioManager>.Instance.StopBGM();
        NonStopDataManager.LoadLocal();

        // Player info is initialised before anything below reads its flags, its stage data or its
        // level.
        UnitySingleton<PlayerGameInfo>.Instance.Init();

        // Tint of the fade sprite: black by default and white right after a rebirth. Only its
        // alpha is animated afterwards.
        m_spriteFadeScreen.color = Color.black;
        if (UnitySingleton<PlayerGameInfo>.Instance.m_bRebirthComplete)
            m_spriteFadeScreen.color = Color.white;

        if (UnitySingleton<PlayerGameInfo>.Instance.GetCurStageData().m_GameStageType == GameStageType.GST_Bar)
        {
            UIFuntion.CreateLevelEffectObject(UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(), m_tranLevelEffect);

            // Bar stage: alpha eases from 1 to 0 over 2 seconds on an ease-in-quart curve, so the
            // screen starts fully covered and is then revealed.
            m_faderFadeScreen.Start(1.0f, 0.0f, 2.0f, TelrariaMath.EaseType.easeInQuart);
            StartCoroutine(StartScreenFade());

        }

        else
        {
            UnitySingleton<TimeManager>.Instance.UpdateTimeZone();
            if (UnitySingleton<PlayerGameInfo>.Instance.m_bBattleStart)
            {
                UIFuntion.CreateLevelEffectObject(UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(), m_tranLevelEffect);
                // A battle start outside a bar stage runs the opposite fade, alpha 0 to 1 over 2
                // seconds, covering the screen before the next scene.
                m_faderFadeScreen.Start(0.0f, 1.0f, 2.0f, TelrariaMath.EaseType.easeInQuart);
                StartCoroutine(StartScreenFade());
            }
            else
            {
                // Without a battle start no fade coroutine is started, so the sprite is made fully
                // opaque at once.
                m_spriteFadeScreen.alpha = 1.0f;
            }

            // Cleared after use, so a later load without a new battle start takes the opaque
            // branch.
            UnitySingleton<PlayerGameInfo>.Instance.m_bBattleStart = false;

        }

		// 로딩 씬으로 넘어어서 로딩씬에서 리소스 작업 후 로딩 씬의 이름을 가지고 로딩 씬 이름으로 체킹 후 로딩 
        StartCoroutine(Loading(Singleton<LevelInfoManager>.Instance.GetLevelInfo().m_strSceneName));
    }
    /// <summary>
    /// Once per frame, steps the fader by the frame time and copies its current value into the
    /// sprite alpha, until the fader reports it is done.
    /// </summary>
    IEnumerator StartScreenFade()
    {
        while (m_faderFadeScreen.IsDoing())
        {
            m_faderFadeScreen.Update(Time.deltaTime);
            m_spriteFadeScreen.alpha = m_faderFadeScreen.GetCurValue();

            yield return null;
        }
    }

    /// <summary>
    /// The order matters: preloading runs first, then the social save, then the wait for the fade,
    /// and the scene load comes last.
    /// </summary>
    IEnumerator Loading(string sceneName)
    {
        Debug.Log(Time.time.ToString("0.00") + " : LoadingManager.Loading() - entered");



        yield return StartCoroutine(PreLoading());

        UnitySingleton<PlayerGameInfo>.Instance.SaveDataToSocial(null);

        // Waits out any fade still running, even when preloading finished early, so the screen has
        // finished fading before the scene switches.
        while (m_faderFadeScreen.IsDoing())
        {
            yield return null;
        }

        AsyncOperation ao = SceneManager.LoadScene(sceneName);
        // The base class may return null; in that case the coroutine skips the progress wait and
        // finishes.
        if (null != ao)
        {
            while (!ao.isDone)
            {
                float fProgress = ao.progress;
                yield return null;
            }
        }

        Debug.Log(Time.time.ToString("0.00") + " : LoadingManager.Loading() - exit");
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Fills the pools in two bracketed passes: StartPreLoad and EndPreLoad around the unit pool,
    /// then the same around the effect pool. Most steps yield one frame per item, which spreads the
    /// work across frames while the fade plays.
    /// </summary>
    IEnumerator PreLoading()
    {
        int iCount = 0;
        List<PlayerSkillInfo> listLeanSkill = UnitySingleton<PlayerGameInfo>.Instance.GetLearnSkillInfo();
        CSkillSlotInfo[] activeSkill = UnitySingleton<PlayerGameInfo>.Instance.GetSlotSkillInfo();

        UnitySingleton<UnitMemPoolManager>.Instance.StartPreLoad();

        // Player units are queued first, before any monster, guardian or clone.
        UnitySingleton<UnitMemPoolManager>.Instance.CreatePlayerUnitPreResource(UnitySingleton<PlayerGameInfo>.Instance, UNIT_TYPE.UT_PLAYER);

        Dictionary<int, UnitMemPoolManager.stMonsterPreLoadingInfo> dicMonsterPreLoading = UnitySingleton<UnitMemPoolManager>.Instance.GetStageMonsterPreLoadingList();
        foreach (var pair in dicMonsterPreLoading)
        {
            UnitMemPoolManager.stMonsterPreLoadingInfo setedInfo = pair.Value;
            UnitySingleton<UnitMemPoolManager>.Instance.CreateMonsterUnitPreResource(setedInfo.m_nUnitIndex, setedInfo.m_nCount, true);
            yield return null;
        }

        //eng-2800395 스테이지 진입시 영웅조력자의 모델 리소스 미리 로딩                       
        iCount = UnitySingleton<PlayerGameInfo>.Instance.GetSoulStone().Count;
        // Guardians from the owned soul stones are preloaded, then every guardian in the Guardian
        // table. Neither loop yields, so both run within one frame.
        for (int i = 0; i < iCount; ++i)
        {
            UnitySingleton<UnitMemPoolManager>.Instance.CreateGuardianUnitPreResource(UnitySingleton<PlayerGameInfo>.Instance.GetSoulStone()[i].GetGuardianIndex());
        }

        //eng-2816407 영웅 조력자 프리로딩
        var dic = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.Guardian);
        foreach (var pair in dic)
        {
            rtDataGuardian guardian = (rtDataGuardian)pair.Value;
            UnitySingleton<UnitMemPoolManager>.Instance.CreateGuardianUnitPreResource(guardian.Index);
        }

        //eng-2816407 미리 생성한 오브젝트를 지우지 않는 클론 스킬을 위해 전투 시작전 여유있게 생성 
        //            - 클론은 위대한 다크나이트, 위대한 버서커에서만 사용
        iCount = listLeanSkill.Count;
        // Scans every buff of every learned skill. Each buff of the clone type preloads clone
        // units from the skill's rune value and the buff's second value, one frame each.
        for (int i = 0; i < iCount; ++i)
        {
            List<rtData> listBuff = listLeanSkill[i].GetBuffInfo();
            if (null != listBuff)
            {
                int jCount = listBuff.Count;
                for (int j = 0; j < jCount; ++j)
                {
                    rtDataBuff buffData = (rtDataBuff)listBuff[j];
                    if (buffData.m_buffType == BUFF_TYPE.BT_CLONE_ONESELF)
                    {
                        UnitySingleton<UnitMemPoolManager>.Instance.CreateCloneUnitPreResource(listLeanSkill[i].GetRuneSkillValue(), buffData.m_buffValue2);
                        yield return null;
                    }
                }
            }
        }

        UnitySingleton<UnitMemPoolManager>.Instance.EndPreLoad();

        UnitySingleton<EffectMemPoolManager>.Instance.StartPreLoad();

        UnitySingleton<EffectMemPoolManager>.Instance.CreateCommonEffectPreResource();

        // One effect preload per slot entry, with one frame each.
        for (int i = 0; i < activeSkill.Length; i++)
        {
            UnitySingleton<EffectMemPoolManager>.Instance.CreateSlotActiveSkillEffectPreResource(activeSkill[i]);
            yield return null;
        }


        // These names are read from the unit pool only after its pass has ended. Each one is
        // preloaded in its own frame before the effect pass is closed.
        List<string> listModelEffectName = UnitySingleton<UnitMemPoolManager>.Instance.GetUnitPreResourceModelInfo();
        iCount = listModelEffectName.Count;
        for (int i = 0; i < iCount; ++i)
        {
            UnitySingleton<EffectMemPoolManager>.Instance.CreateEffectPreResource(listModelEffectName[i], 1, true, false);
            yield return null;
        }
        UnitySingleton<EffectMemPoolManager>.Instance.EndPreLoad();
    }
}
