/*
 * Revival popup with three ways out: pay gems to revive, watch an ad to revive, or cancel to
 * restart the stage. Init stores the three callbacks and resets the timer and flags. SetInfo shows
 * the gem cost from the IngameRevivalCost key value, shows the ad button only when an ad can be
 * shown, and centers the gem button otherwise. Update counts unscaled time while this popup is on
 * top and no ad is playing, and after 15 seconds cancels as if cancel were pressed. m_bShowADS
 * blocks the timer and the gem button from the ad start until it finishes or is cancelled.
 */
using UnityEngine;

public class UIRevival : UIPopUp 
{
	//UI	>>>>>>>>>>>>>>>>>>>>>>>	
	public GameObject	m_objADSRevival;
	public Transform	m_tranBtnRevival;		//부활 버튼 위치 지정용.
    public UILabel		m_labelRevivalCount;	//보석 소비 수량

    private Vector3 m_vInitBtnRevivalPos;
	//UI	<<<<<<<<<<<<<<<<<<<<<<<

    //Event	>>>>>>>>>>>>>>>>>>>>>>>
    private NonStopEventListener                OnStageRestartEvent;    //게임 재시작
	private NonStopEventListenerBoolParam		OnRevivalUseEvent;		//소멸 당함.
    private NonStopEventListenerCheckGoods      OnCheckGoodsEvent;      //재화 확인 요청
	//Event	<<<<<<<<<<<<<<<<<<<<<<<

    //개인
    private float   m_fAutoClose;           //자동 닫힘 처리 시간
    private bool    m_bUseGemRevival;       //재화부활 사용 여부
	private bool		m_bShowADS;

	//Abstract Function	>>>>>>>>>>>>>>>>>>>>>>>
	public override UI_ID GetPopUIID()				{return UI_ID.UI_REVIVAL;									}	//팝업 UI ID 구하기
	//Abstract Function	<<<<<<<<<<<<<<<<<<<<<<<

	protected override void Awake()
	{
		base.Awake();
		// The button's starting position is saved once so SetInfo can put it back each time, after
		// an earlier call may have centered it.
		m_vInitBtnRevivalPos = m_tranBtnRevival.localPosition;
	}
	//로컬라이즈 =============================================================
	protected override void SetLocalize( )
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Revival_Instantly");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Revival_Name");

		RUITools.SetLabelText(m_labelLocalize[2], NonStopDataManager.ToLocalize("$strKey_UI_Revival_Description"));
		m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_Revival_Name");
	}	
	
    //Init =====================================================================
	public void Init(NonStopEventListener           stageRestartEvent, 
		             NonStopEventListenerBoolParam 	revivalUseEvent,
					 NonStopEventListenerCheckGoods checkGoodsEvent )
	{
        OnStageRestartEvent = stageRestartEvent;
		OnRevivalUseEvent	= revivalUseEvent;
        OnCheckGoodsEvent   = checkGoodsEvent;

        m_fAutoClose        = 0.0f;
		m_bShowADS			= false;
        m_bUseGemRevival    = false;
	}
	
	//UI =====================================================================
	public void SetInfo() 
	{
		// The ad state is checked again before IsShowableAds decides the layout below.
		UnitySingleton<AdsManager>.Instance.ForceCheckAds();

        //부활 횟수 카운트 처리
        RUITools.SetLabelText( m_labelRevivalCount, TelrariaFuntion.PositionalNumber(NonStopDataManager.GetMethod().GetKeyValue( "IngameRevivalCost" ).m_dValue ) );

      	RUITools.SetActive( m_objADSRevival, UnitySingleton<AdsManager>.Instance.IsShowableAds() );

      	// if there's no ad view, then move the position of use revival to middle
      	Vector3 position = m_vInitBtnRevivalPos;
      	// Without a showable ad only x is set to 0, so the button moves to the horizontal middle
      	// and keeps its y and z.
      	if ( UnitySingleton<AdsManager>.Instance.IsShowableAds() == false )
      		position.x = 0.0f;

      	m_tranBtnRevival.localPosition = position;
    }
    //Funtions	<<<<<<<<<<<<<<<<<<<<<<<
    void Update()
    {
        if( m_bShowADS )
            return;

        // The countdown pauses while another popup is above this one.
        if( PopUpManager.Instance.GetTopPopUpUI( ) != this )
            return;

        //자동 닫힘 시간 체크
        m_fAutoClose += Time.unscaledDeltaTime;
		// After 15 seconds the stage restarts as with cancel, and boss auto-spawn is turned off as
		// well.
		if( m_fAutoClose >= 15.0f )
		{
			OnClickCancle( );
			
			//자동으로 보스 소환 끈다.
			OptionManager.SetBossAutoSpawn( false );
		} 
    }
	
	
	//Event Callback	>>>>>>>>>>>>>>>>>>>>>>>	

    //OnClickUse ========================================================            
    public void OnClickUse()
    {
        if( m_bShowADS )
            return;

        //보석 처리        
        if( OnCheckGoodsEvent != null && OnCheckGoodsEvent( nonstopCommon.CommDefine.GOODS_TYPE.GT_GEM, NonStopDataManager.GetMethod().GetKeyValue( "IngameRevivalCost" ).m_dValue, true ) == false )
            return;
			
		// This flag makes OnClickADS return early, so an ad cannot follow a gem revival.
		m_bUseGemRevival = true;
		
		if( OnRevivalUseEvent != null )
			OnRevivalUseEvent(false);
        		
		//닫기
		Close();
    }    

	public void OnClickADS()
	{
		if (UnitySingleton<AdsManager>.Instance.IsShowableAds() == false || m_bUseGemRevival == true)
			return;

		m_bShowADS = true;

		// The last two callbacks both go to CancleADS, which clears the ad flag and restarts the
		// countdown; only ADSFinish revives.
		UnitySingleton<AdsManager>.Instance.ShowAds(null, new NonStopEventListenerShopItemDataIntParam(ADSFinish), new NonStopEventListener(CancleADS), new NonStopEventListener(CancleADS));
	}    

	private void ADSFinish( nonstopCommon.Data.rtDataShop rewardItem, int nCount )
	{
		// true marks an ad revival, unlike the false that OnClickUse passes for gems.
		if( OnRevivalUseEvent != null )
			OnRevivalUseEvent(true);

		//닫기
		Close();
	}

	private void CancleADS()
	{
		m_bShowADS = false;
		m_fAutoClose = 0.0f;
	}

    //OnClickCancle ==========================================================
    public void OnClickCancle()
    {
        //게임 재시작
		if( OnStageRestartEvent != null )
			OnStageRestartEvent( );

		//닫기
		Close();
    }
	//Event Callback	<<<<<<<<<<<<<<<<<<<<<<<	
}
