/*
 * Drives an in-game scene: it builds the game mode object from the player's current mode, waits
 * for the UI manager to appear, then wires UI events and initializes the mode. Update ticks the
 * mode only after it reports ready. Most other methods are timed coroutine sequences for player
 * death, revival, stage start, stage warp, rebirth and boss death that block input through the UI
 * manager, wait fixed delays and call back into the mode in a set order. Fade and stage-notify
 * events from the UI are forwarded to the mode.
 */
using UnityEngine;
using System.Collections;
using nonstopCommon;


public class GamePlayManager : MonoBehaviour {

	public	CameraManager	m_GameCamera;
	private	UIManager	m_UIManager;
	private GameMode	m_SelectGameMode;

    protected virtual void Awake()
    {
        // The mode must exist before the coroutines start, since both call into it once the UI is
        // ready.
        CreateGameMode(UnitySingleton<PlayerGameInfo>.Instance.GetCurGameModeType());
		UnitySingleton<PlayerGameInfo>.Instance.m_eGameLocation = GAME_LOCATION_TYPE.GLT_InGame;
		StartCoroutine(Link_UI());
		StartCoroutine(Init_UI());
    }

    protected virtual void Update()
    {
        if (m_SelectGameMode != null && m_SelectGameMode.IsReadyDone())
        {
            m_SelectGameMode.OnUpdate();
        }
    }

    private void OnDestroy()
    {
        Unlink_UIEvent();
        m_SelectGameMode.OnDestroy();
        m_SelectGameMode = null;
    }

    IEnumerator Link_UI()
    {
        // Polls once per frame until a UIManager exists in the scene.
        while(m_UIManager == null) 
        {
            m_UIManager = FindObjectOfType(typeof(UIManager)) as UIManager;
            if( m_UIManager != null) 
            {
                break;
            }

            yield return null;
        }

        // Event wiring, linking the mode to the camera, and then Create and Init of the mode run
        // in this order, only after the UI manager is found.
        Link_UIEvent();

        m_SelectGameMode.Link_UIEvent(m_GameCamera);

		InitGameMode();
    }

    IEnumerator Init_UI()
    {
        // Waits for m_UIManager to be set by Link_UI and then for the UI to finish its own setup
        // before the mode's UI init.
        while (m_UIManager == null || m_UIManager.IsInit() == false)
            yield return null;
        
        m_SelectGameMode.Init_UIEvent();
    }

    public void Link_UIEvent()
    {
        m_UIManager.OnScreenFadeStartDoneEvent += new NonStopEventListener(OnScreenFadeStartDone);
        m_UIManager.OnScreenFadeEndDoneEvent += new NonStopEventListener(OnScreenFadeEndDone);
        m_UIManager.OnStageNotifyEndEvent += new NonStopEventListener(OnStageNotifyEndEvent);
    }

    public void Unlink_UIEvent()
    {
        m_UIManager.OnScreenFadeStartDoneEvent -= new NonStopEventListener(OnScreenFadeStartDone);
        m_UIManager.OnScreenFadeEndDoneEvent -= new NonStopEventListener(OnScreenFadeEndDone);
    }

    protected virtual void CreateGameMode(GAME_MODE_TYPE eMode)
    {
        // Mode types not listed here leave m_SelectGameMode null.
        if (eMode == GAME_MODE_TYPE.GMT_TRAINING)
        {
            m_SelectGameMode = new TrainingMode(this);
        }
        else if ( eMode == GAME_MODE_TYPE.GMT_ADVENTURE )
        {
            m_SelectGameMode = new AdventureMode(this);
        }
        else if (eMode == GAME_MODE_TYPE.GMT_SURVIVAL)
        {
            m_SelectGameMode = new SurvivalMode(this);
        }
        else if (eMode == GAME_MODE_TYPE.GMT_GOLD_DUNGEON)
        {
            m_SelectGameMode = new GoldDungeonMode(this);
        }
		else if (eMode == GAME_MODE_TYPE.GMT_BOSS_DUNGEON)
		{
			m_SelectGameMode = new BossDungeonMode(this);
		}
    }

	private void InitGameMode()
	{
		m_SelectGameMode.Create();
		m_SelectGameMode.Init(m_GameCamera);
	}

    public void SetUIGameMode(UIMode uiMode)
    {
        m_UIManager.SetUIMode(uiMode);
    }

    public void PlayerDeadEffect(bool bBossBattle)
    {
        StartCoroutine(PlayerDeadDirect(bBossBattle));
    }

    IEnumerator PlayerDeadDirect(bool bBossBattle)
    {
        // WaitForSeconds follows Time.timeScale, so at normal speed the sound plays 0.5 s after
        // death and the next step comes 3 s later.
        yield return new WaitForSeconds(0.5f);

        UnitySingleton<AudioManager>.Instance.SoundPlay("BGM_hero_death", false, false, false);
        yield return new WaitForSeconds(3.0f);

        // Boss battles offer a revival; elsewhere the stage is warped.
        if (bBossBattle)
        {
            OpenRevival();
        }
        else
        {
            m_SelectGameMode.StartStageWarp();
        }
    }

    public void OpenRevival()
    {
        BlockScreen();

        // The popup gets three callbacks: declining warps the stage, OnRevival handles acceptance,
        // and the goods check asks ContentsManager.
        UIRevival revival = (UIRevival)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_REVIVAL, false);
        revival.Init(new NonStopEventListener(m_SelectGameMode.StartStageWarp),
            new NonStopEventListenerBoolParam(OnRevival),
            new NonStopEventListenerCheckGoods(UnitySingleton<ContentsManager>.Instance.OnCheckGoods));
        revival.SetInfo();
    }

    void OnRevival(bool bPaymentCompleted)
    {
        // When payment was not completed elsewhere, the revival cost from the key table is taken
        // from the local gem count and logged.
        if (!bPaymentCompleted)
        {
            // 부활 다이아는 인겜에선 차감시키지 않아 우선 클라에서 처리한다. 나중에라도 변경 필요할지 모름.
            UnitySingleton<ContentsManager>.Instance.UpdateAddGem(-NonStopDataManager.GetMethod().GetKeyValue("IngameRevivalCost").m_dValue);
            UnitySingleton<AnalyticsManager>.Instance.GemUseLog(AnalyticsManager.GEM_USE_TYPE.GUT_Revival, (int)NonStopDataManager.GetMethod().GetKeyValue("IngameRevivalCost").m_dValue, 0);
        }

        if (m_SelectGameMode != null)
            m_SelectGameMode.OnPlayerRevivalForContinue();

        // Releases the screen blocked by OpenRevival after the mode resumes.
        BlockScreenEnd();
    }

    public void StartStageReady()
    {
        StartCoroutine(StartStageReadyDirect());
    }

    IEnumerator StartStageReadyDirect()
    {
        if (m_SelectGameMode == null)
            yield break;

        m_UIManager.ActiveScreenFade(true);

        BlockScreen();

        yield return new WaitForSeconds(0.5f);

        // The mode's callback sets this flag when the stage name finishes, and the loop below
        // checks it once per frame.
        var bStageNameStartDone = false;
        m_SelectGameMode.ShowStageStartName(
            delegate {
                bStageNameStartDone = true;
        });

        while (bStageNameStartDone == false)
            yield return null;

        yield return new WaitForSeconds(0.5f);

        m_UIManager.HideNextStageName();

        yield return new WaitForSeconds(0.2f);

        // Fixed waits total 1.2 s plus the name display; input stays blocked until just before
        // play starts.
        BlockScreenEnd();

        m_SelectGameMode.StartGamePlay();
    }

    public void StartStageWarp()
    {
        StartCoroutine(StartStageWarpDirect());
    }

    IEnumerator StartStageWarpDirect()
    {
        // Alarm popups are disabled for the warp; the screen is blocked here and not released
        // within this coroutine.
        PopUpManager.Instance.SetUsableAlram(false);

        m_UIManager.ActiveScreenFade(true);

        BlockScreen();

        yield return new WaitForSeconds(2.0f);

        m_SelectGameMode.ShowWarpEffect();

        yield return new WaitForSeconds(0.5f);

        m_SelectGameMode.DeActiveUnitForStageWarp();

        m_SelectGameMode.SetNextStageInfo();

        float fFadeTime = m_SelectGameMode.GetChangeScreenFadeTime();

        StageChangeScreenStart(fFadeTime);

        // Example: a fade time of 2 s shows the next stage name 1 s after the screen change
        // begins.
        yield return new WaitForSeconds(fFadeTime * 0.5f);

        m_SelectGameMode.ShowStageStartName(delegate { });
    }

    void OnScreenFadeStartDone()
    {
        if ( m_SelectGameMode != null)
            m_SelectGameMode.StageChangeScreenStartDone();

    }

    void OnScreenFadeEndDone()
    {
        if ( m_SelectGameMode != null )
            m_SelectGameMode.StageScreenChangeEndDone();

    }

    void OnStageNotifyEndEvent()
    {
        if ( m_SelectGameMode != null ) 
        {
            m_SelectGameMode.OnUINotifyEnd();
            // Notify end also turns off the screen fade switched on by the stage sequences.
            m_UIManager.ActiveScreenFade(false);
        }
    }
    
    public void BlockScreen()
    {
        m_UIManager.BlockScreen();
    }

    public void BlockScreenEnd()
    {
        m_UIManager.BlockScreenEnd();
    }
    public void StageChangeScreenStart(float fFadeTime)
    {
        m_UIManager.ShowStageScreenFadeStart(fFadeTime);
    }

    public void StageScrrenChangeEnd(float fFadeTime = 1.5f)
    {
        m_UIManager.ShowStageScreenFadeEnd(fFadeTime);
    }

    public void ShowRebirthEffect(Player player)
    {
        StartCoroutine(ShowRebirthDirect(player));
    }

    IEnumerator ShowRebirthDirect(Player player)
    {
        // The player is revived at once; the untracked pooled effect and the sound follow 0.5 s
        // later.
        player.OnRebirth();

        yield return new WaitForSeconds(0.5f);

        EffectManager.AddEffectInPool("FX_Resurrection", player.GetPosition(), player.GetDirection());
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_Temptation", false, false, false);
    }

    public void BossDeadEffect()
    {
        StartCoroutine(BossDeadDirect());
    }

    IEnumerator BossDeadDirect()
    {
        var fCurTimeScale = Time.timeScale;

        // Because WaitForSeconds is scaled, the 1.0 s wait at 0.3 speed lasts about 3.3 s of real
        // time before the saved scale is restored.
        Time.timeScale = 0.3f;

        yield return new WaitForSeconds(1.0f);

        Time.timeScale = fCurTimeScale;
    }
}
