/*
 * Runs the title scene. Start launches StartLoading, which loads data versions, shows two logo
 * fades, fetches and processes patch data, and loads local and player data. It then signs in to
 * the social service and waits for cloud data before enabling the start button. Two Fader objects
 * animate the loading and data-check percentages, and Update writes them into the state label each
 * frame, along with patch download progress. GameStartButton plays the wing animation, then either
 * opens the intro or loads the in-game loading scene. m_bReady gates the back-key quit and
 * m_bStart blocks a second start.
 */
using UnityEngine;
using System;
using System.Collections;
using static Telraria.TelrariaMath;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using AvoEx;
using AvoEx.EncryptType;

// 타이틀 UI 를 정렬하는 역할을 담당한다.
public class TitleManager : SceneManager
{
	// Enum ///////////////////////////////////////////////
	private enum LoadingState_Type
	{
		LST_Patch,
		LST_Loading,
		LST_Done,
	}

	// Inspector 표시 ///////////////////////////////////////////////
	public UIPanel				m_panelGooglePlay;
	public UIPanel				m_panelOneStore;
	/// <summary>
	/// Panel used for the first logo fade; Awake assigns it m_panelGooglePlay.
	/// </summary>
	private UIPanel				m_panelAOSMarket;
	public GameObject			m_DraneFen;
	public UITexture			m_texDraneFen;

	public GameObject			m_objTitle;
	public GameObject			m_objGameStart;
	public GameObject			m_objWing;
	public GameObject			m_objLoading;

	public GameObject			m_objPanelTitle;
	public UILabel				m_labelStateDescription;
	public UILabel				m_labelWarningMessage;

	// 코드 참조 ///////////////////////////////////////////////
	public TweenAlpha			m_tweenAlphaStateDescription;

	// 멤버 변수 ///////////////////////////////////////////////
	private Fader				m_faderAlpha = new Fader();
	private Fader				m_faderLoadingProgress = new Fader();
	private Fader				m_faderDataCheckProgress = new Fader();

	private LoadingState_Type	m_eLoadingState;
	/// <summary>
	/// Set only at the end of StartLoading; until then Update ignores the back key.
	/// </summary>
	private bool				m_bReady;
	/// <summary>
	/// Set once the start coroutine is launched, so repeated taps start it only once.
	/// </summary>
	private bool				m_bStart;

	private PatchManager		m_patchManager = new PatchManager();

	
	// 공개 함수 ///////////////////////////////////////////////
	protected override void Awake()
	{
		base.Awake();

		// 다른 스토어 패널들 모두 비활성화.
		RUITools.SetActive(m_panelOneStore, false);
        RUITools.SetActive(m_panelGooglePlay, false);

            // 구글 플레이 마켓 패널 활성화.
            m_panelAOSMarket = m_panelGooglePlay;

        // Alpha is zeroed before activation, so the panel stays invisible until ShowLog fades it
        // in.
        m_panelAOSMarket.alpha = 0.0f;
        RUITools.SetActive(m_panelAOSMarket, true);

		Application.targetFrameRate = 30;

		RUITools.SetActive(m_DraneFen, false);
        RUITools.SetActive(m_objTitle, false);
		RUITools.SetActive(m_objGameStart, false);
        RUITools.SetActive(m_objWing, false);
        RUITools.SetActive(m_objLoading, false);

		m_tweenAlphaStateDescription.enabled = false;

		// Both progress faders start at 0, so the first SetLadingProgress and SetDataCheckProgress
		// calls count up from zero.
		m_faderLoadingProgress.SetCurValue(0);
		m_faderDataCheckProgress.SetCurValue(0);

        EncryptManager.StartDetecting();

        m_bReady = false;
	}
	

	protected override void Start()
	{
		base.Start();

		UnitySingleton<ResourceManager>.Instance.InitPopUpUI();
		RUITools.SetLabelText(m_labelStateDescription, string.Empty);
		
		OptionManager.InitOptionSetting();

        // Cloud 데이터 초기화
        UnitySingleton<CloudDataManager>.Instance.OnReadyCloudData();

        StartCoroutine(StartLoading());
    }
	

	private IEnumerator StartLoading()
	{
        // 시작을 좀 늦춘다
        yield return new WaitForEndOfFrame();
        m_eLoadingState	= LoadingState_Type.LST_Patch;

        // 다운받은 패치 데이터를 로드한다.
        NonStopDataManager.LoadDataVersion();
        NonStopDataManager.LoadBuildDataVersion();

        // 로고 출력
        yield return StartCoroutine(ShowLog());

        // Language 데이터 로드
        NonStopDataManager.LoadLanguageData(LanguageCode.GetToTable());
        RUITools.SetLabelText(m_labelWarningMessage, NonStopDataManager.ToLocalize("$strKey_UI_Message_Game_WarningMessage"));


        // 패치데이터가 있는지 검색
        RUITools.SetLabelText(m_labelStateDescription, "Connecting Patch Server...");
        yield return StartCoroutine(m_patchManager.RequestPatchData());
        Debug.Log("check version : " + m_patchManager.getPatchData().version_number);

        // 패치데이터 처리
        yield return StartCoroutine(m_patchManager.LoadingPatchData(NonStopDataManager.g_dataVersion, NonStopDataManager.g_buildDataVersion));

        // Title BGM
        UnitySingleton<AudioManager>.Instance.PlayBGM("BGM_main_theme", 0.5f);

        m_eLoadingState = LoadingState_Type.LST_Loading;

        // Each step fades from the fader's current value, not from the previous target. If the
        // 0-to-20 fade over 5 seconds has only reached 8 when the next call comes, the 50 step
        // runs from 8 to 50 over 3 seconds.
        SetLadingProgress(20, 5f);

        // 로컬
        NonStopDataManager.LoadLocal(m_patchManager.GetPatchDataDownLoad());

        SetLadingProgress(50, 3f);

        // 클라우드에서 데이터를 로드한다.
        UnitySingleton<PlayerGameInfo>.Instance.Init(m_patchManager.GetPatchDataDownLoad());
        // Marks that the title has loaded player data and sets the current game location to the
        // title.
        UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded = true;
        UnitySingleton<PlayerGameInfo>.Instance.m_eGameLocation = GAME_LOCATION_TYPE.GLT_Title;
        UnitySingleton<PlayerGameInfo>.Instance.m_BuffItemManager.Clear();

        SetLadingProgress(60, 2f);

        // Social 초기화 및 로그인 요청
        UnitySingleton<SocialManager>.Instance.SocialInitialization(new NonStopEventListener(UnitySingleton<CloudDataManager>.Instance.OnTitleSocialLoginComplete));
        
        // 소팅 시작은 90% 까지
        // 소팅으로 인해 100% 도달 후 바로 Start 버튼이 나오지 않는다.
        SetLadingProgress(90, 10f);

        // Polls once per frame until the sign-in started above finishes, whether it succeeded or
        // not.
        while (UnitySingleton<SocialManager>.Instance.IsSignInProcessDone() == false)
		{
			yield return null;
		}

        // Google Play Games 로그인이 되어 있지 않은 경우, 수동 재로그인
        if (UnitySingleton<SocialManager>.Instance.IsSocialAuthenticated() == false)
        {
            // A failed automatic sign-in triggers a manual login, which repeats the cloud data
            // preparation and later calls ReadyGoogle.
            OnClickSocialLogin();
        }

		SetLadingProgress(100, 0.1f);

		// Cloud 데이터 로딩
		SetDataCheckProgress(96, 10f);

		// Holds the title until CloudDataManager reports the cloud data complete.
		while (UnitySingleton<CloudDataManager>.Instance.GetCloudDataComplete() == false)
		{
			yield return null;
		}

		SetDataCheckProgress(100, 0.5f);


		yield return new WaitForSeconds(0.2f);

		// Waits for both percentage fades to finish, so the start prompt never appears while a
		// number is still counting up.
		while ((m_faderLoadingProgress.IsDoing() == true) || (m_faderDataCheckProgress.IsDoing() == true))
		{
 			yield return null;
		}

        RUITools.SetActive(m_objGameStart, true);
        m_tweenAlphaStateDescription.enabled = true;

		RUITools.SetLabelText(m_labelStateDescription, NonStopDataManager.ToLocalize("$strKey_UI_Title_Touch_Start"));
		m_bReady = true;
    }

    private IEnumerator ShowLog() {
        // Active
        RUITools.SetActive(m_panelAOSMarket, true);

        // fade in
        m_faderAlpha.Start(0.0f, 1.0f, 0.8f, EaseType.linear);
        // Alpha is set before the loop, so the first check sees the fader's start value.
        m_panelAOSMarket.alpha = m_faderAlpha.GetCurValue();
        // Each pass advances the fader by the frame time, and the loop stops once alpha reaches 1;
        // the fade-outs mirror this down to 0.
        while (m_panelAOSMarket.alpha < 1.0f) {
            m_faderAlpha.Update(Time.deltaTime);
            m_panelAOSMarket.alpha = m_faderAlpha.GetCurValue();
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        // fade out
        m_faderAlpha.Start(1.0f, 0.0f, 0.8f, EaseType.linear);
        while (m_panelAOSMarket.alpha > 0.0f) {
            m_faderAlpha.Update(Time.deltaTime);
            m_panelAOSMarket.alpha = m_faderAlpha.GetCurValue();
            yield return null;
        }

        yield return null;

        // DraneFen
        RUITools.SetActive(m_DraneFen, true);

        // fade in
        m_faderAlpha.Start(0.0f, 1.0f, 0.8f, EaseType.linear);
        m_texDraneFen.alpha = m_faderAlpha.GetCurValue();
        while (m_texDraneFen.alpha < 1.0f) {
            m_faderAlpha.Update(Time.deltaTime);
            m_texDraneFen.alpha = m_faderAlpha.GetCurValue();
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        // fade out
        m_faderAlpha.Start(1.0f, 0.0f, 0.5f, EaseType.linear);
        while (m_texDraneFen.alpha > 0.0f) {
            m_faderAlpha.Update(Time.deltaTime);
            m_texDraneFen.alpha = m_faderAlpha.GetCurValue();
            yield return null;
        }

        // The logo is hidden and the title shown only after both fades finish.
        RUITools.SetActive(m_DraneFen, false);

        RUITools.SetActive(m_objTitle, true);

        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(0.1f);
    }

	
    // 기본 함수 ///////////////////////////////////////////////
    protected virtual void Update()
	{
		// All three updaters write the same label each frame, so when both faders run, the
		// data-check text, written last, is what shows.
		UpdateDownLoadingDataProgress();
		UpdateLoadingProgress();
		UpdateDataCheckProgress();

        // 타이틀 로딩 중 종료 불가
        if (m_bReady == false)
            return;

		AndroidKeyReult		eKeyReault	= AndroidKeyManager.CheckKey();
		if (eKeyReault == AndroidKeyReult.AKR_Back)
		{
			AndroidKeyManager.MessageApplicationQuit();
		}
    }


	private void UpdateDownLoadingDataProgress()
	{
		// 패치 데이터로드
		if(m_patchManager.getPatchStatus() == PatchManager.PATCH_STATUS.DOWNLOAD_DATA)
		{	
			// Multiplied by 100 and truncated, so a value of 0.437 displays as 43%.
			RUITools.SetLabelText(m_labelStateDescription, "Primary data loading... " + (int)(m_patchManager.GetLoadingProcess() * 100) + "%");
		}
		else
		// 패치데이터 언어 다운로드
		if(m_patchManager.getPatchStatus() == PatchManager.PATCH_STATUS.DOWNLOAD_LANGUAGE_DATA)
		{
			RUITools.SetLabelText(m_labelStateDescription, "Secondary data loading... " + (int)(m_patchManager.GetLoadingProcess() * 100) + "%");
		}
	}



    private void UpdateLoadingProgress()
	{
		// Stops writing the label once the fade is done, which leaves the last text in place.
		if (m_faderLoadingProgress.IsDoing() == false)
			return;

		m_faderLoadingProgress.Update(Time.deltaTime);

		// Reuses the shared StringBuilder, clearing it first so earlier text does not remain; the
		// localized format's {0} receives the whole percent.
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Title_Loading"), (int)m_faderLoadingProgress.GetCurValue());

		RUITools.SetLabelText(m_labelStateDescription, GlobalFuntion.strLocal);
	}


    private void UpdateDataCheckProgress()
	{
		if (m_faderDataCheckProgress.IsDoing() == false)
			return;

		m_faderDataCheckProgress.Update(Time.deltaTime);

		GlobalFuntion.strLocal.Clear();
		// Works like UpdateLoadingProgress, but passes a literal format string through ToLocalize.
		GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("Data Check..... {0}%"), (int)m_faderDataCheckProgress.GetCurValue());

		RUITools.SetLabelText(m_labelStateDescription, GlobalFuntion.strLocal);
	}


    private void SetLadingProgress(int nValue, float fTime = 0.5f)
	{
		m_faderLoadingProgress.Start(m_faderLoadingProgress.GetCurValue(), nValue, fTime, EaseType.linear);
	}


    private void SetDataCheckProgress(int nValue, float fTime = 0.5f)
	{
		m_faderDataCheckProgress.Start(m_faderDataCheckProgress.GetCurValue(), nValue, fTime, EaseType.linear);
    }


    private IEnumerator ProcessPatchData()
	{
		// Yields each frame until Caching.ready is true.
		while(Caching.ready == false)
		{
			yield return null;
		}
    }


    // virtual function //////////////////////////////////////////////////
    protected virtual void ReadyGoogle()
	{
	}



    // UI 관련 함수 ///////////////////////////////////////////////
    public void GameStartButton()
	{
		if (m_bStart == true)
			return;

		StartCoroutine(GameStart());

		m_bStart = true;
	}


	private IEnumerator GameStart()
	{
        // Short pause, then the wing sound and animation, then two seconds for the animation to
        // play before the scene changes.
        yield return new WaitForSeconds(0.1f);

        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_title_wing");

        RUITools.SetActive(m_objWing, true);

        yield return new WaitForSeconds(2.0f);

		// Players who have not finished the intro get the intro popup with StartTraining as its
		// event; everyone else goes straight to stage index 1001.
		if (UnitySingleton<PlayerGameInfo>.Instance.IsIntroDone() == false)
		{
			RUITools.SetActive(m_objPanelTitle, false);

			// 튜토리얼
			UIIntro		uiIntro = (UIIntro)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_INTRO);
			uiIntro.SetIntroEvent(new NonStopEventListener(StartTraining));
		}
		else
		{
            UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex(1001);
			SceneManager.LoadScene("02_Loading_InGame");
			UnitySingleton<AudioManager>.Instance.StopBGM();
		}
	}


	private void StartTraining()
	{
		UnitySingleton<PlayerGameInfo>.Instance.SetIntroDone();

		// Stage index 1000 is used until the training tutorial is completed, and 1001 after that.
		if (UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_Training) == false)
		{
			UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex(1000);
		}
		else
		{
            UnitySingleton<PlayerGameInfo>.Instance.SetCurStageIndex(1001);
        }

		SceneManager.LoadScene("02_Loading_InGame");
		UnitySingleton<AudioManager>.Instance.StopBGM();
	}


	private void OnClickSocialLogin()
	{
		// Shows the loading overlay for the duration of the login; StartGoogle hides it again.
		RUITools.SetActive(m_objLoading, true);

        // Repeats the cloud data preparation done in Start before the new login.
        UnitySingleton<CloudDataManager>.Instance.OnReadyCloudData();
        UnitySingleton<SocialManager>.Instance.SocialLogin(new NonStopEventListener(UnitySingleton<CloudDataManager>.Instance.OnTitleSocialLoginComplete));
        StartCoroutine(StartGoogle());
    }

	private IEnumerator StartGoogle()
	{
        while (UnitySingleton<SocialManager>.Instance.IsSignInProcessDone() == false)
        {
            yield return null;
        }

        while (UnitySingleton<CloudDataManager>.Instance.GetCloudDataComplete() == false)
        {
            yield return null;
        }

        RUITools.SetActive(m_objLoading, false);

        // Runs only after both waits, so subclasses such as SocialTestManager see a finished login
        // attempt and completed cloud data.
        ReadyGoogle();
    }
}
