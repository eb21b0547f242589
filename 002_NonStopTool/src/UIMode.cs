/*
 * Base for menu screens. It holds the UI manager and player info handed in through the Init calls,
 * and each frame it refreshes the ad-reward button and handles the Android back key. The back key
 * goes first to the popup manager, then to the subclass through UpdateAndroidBackkeyMode, and the
 * app-quit message runs only if neither consumes it. It also drives shared flows that run through
 * popups: claiming unconfirmed reward boxes one at a time, watching an ad for a reward, prompting
 * for Google Play sign-in and waiting on cloud data, and queueing one-line alarm messages.
 */
using UnityEngine;
using System.Collections;
using nonstopCommon.Data;

//유저에게 보여지는 메뉴 UI를 관리한다.
//Manages UI viewed by the user.
public abstract class UIMode : MonoBehaviour
{
	protected UIManager m_getUIManager;
	protected PlayerUnitInfo m_getPlayerUnitInfo;
	protected PlayerGameInfo m_getPlayerGameInfo;

	public UIMenuUnconfirmedRewardBox m_UIUnconfirmedRewardBox;
	public UIMenuADS m_UIADS;
	public UILabel[] m_labelLocalize;

	private bool m_bShowAds = false;

	protected abstract void SetLocalize();

	protected abstract void OnLanguageChangeMode();

	/// <summary>
	/// Subclasses that override Awake must call base.Awake so labels are localized before first
	/// display.
	/// </summary>
	protected virtual void Awake()
	{
		SetLocalize();
	}
	
	public void OnLanguageChange()
	{
		SetLocalize();

		OnLanguageChangeMode();
	}

	public virtual void InitUI(UIManager uiManager)
	{
		m_getUIManager = uiManager;
	}

	public virtual void InitPlayerGameInfo(PlayerGameInfo gameInfo)
	{
		m_getPlayerGameInfo = gameInfo;

		// The info is stored before the refresh because UpdateUnconfirmedReward reads
		// m_getPlayerGameInfo.
		UpdateUnconfirmedReward();
	}

	public virtual void InitPlayerUnitInfo(PlayerUnitInfo unitInfo, GAME_MODE_TYPE eGameModeType)
	{
		m_getPlayerUnitInfo = unitInfo;

		// 게임시스템의 스태틱 객체를 재설정 해본다.
		// Try to reset the static object of game system.
		UnitySingleton<NonStopGameSystem>.Instance.SetPlayerUnitInfo( m_getPlayerUnitInfo );
	}

	protected virtual void Update()
	{
		UpdateADSReward();

		UpdateAndroidBackkey();
	}

	private void UpdateAndroidBackkey()
	{
		if(AndroidKeyManager.CheckKey() == AndroidKeyReult.AKR_Back)
		{
			// CheckKey is queried again and handed to the popup manager. A true result means an
			// open popup handled the back key, and nothing else runs.
			if(PopUpManager.Instance.UpdateAndroidKey(AndroidKeyManager.CheckKey()) == true)
			{
				return;
			}

			// 각 모드의 Update에서 처리되었으면 return 한다.
			// If it is processed in the update of each mode, return it.
			if(UpdateAndroidBackkeyMode() == true)
			{
				return;
			}

			AndroidKeyManager.MessageApplicationQuit();
		}
	}

	protected virtual bool UpdateAndroidBackkeyMode()
	{
		return false;
	}

	public void SetPosition(Vector3 vPos)
	{
		transform.localPosition = vPos;
	}

	public Vector3 GetPosition()
	{
		return transform.localPosition;
	}

	public void RefreshQuestInfo()
	{
	}

	public virtual void RefreshGoodsInfo()
	{
	}

	public virtual void UpdateItemInfo(rtDataItem updateItem)
	{

	}

	public void OpenUnconfirmedReward()
	{
		// Checks the PlayerGameInfo singleton, not the stored m_getPlayerGameInfo, so this does
		// not depend on InitPlayerGameInfo.
		if(UnitySingleton<PlayerGameInfo>.Instance.IsHaveUnconfirmedReward() == false)
		{
			return; 
		}

		UIRewardBox uiRewardBox = (UIRewardBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_REWARD_BOX);
		uiRewardBox.Init(new NonStopEventListenerCItemBaseInfoParam(OnRewardBoxOpen), null);
		uiRewardBox.SetInfo(UnitySingleton<PlayerGameInfo>.Instance.GetUnconfirmedRewardInfo());
	}

	public void UpdateUnconfirmedReward()
	{
		if(m_UIUnconfirmedRewardBox != null)
		{
			m_UIUnconfirmedRewardBox.SetActive(m_getPlayerGameInfo.IsHaveUnconfirmedReward());

			// Requires InitPlayerGameInfo to have run. The badge shows how many unconfirmed
			// rewards are left.
			m_UIUnconfirmedRewardBox.SetInfo(m_getPlayerGameInfo.GetUnconfirmedRewardInfo().Count);
		}
	}

	public void OnRewardBoxOpen(CItemBaseInfo rewardItemInfo)
	{		
		ItemInfo newItem = UnitySingleton<ContentsManager>.Instance.AddItem(rewardItemInfo);

		// Each opening consumes one unconfirmed reward, then the badge count is refreshed.
		UnitySingleton<PlayerGameInfo>.Instance.RemoveOneUnconfirmedRewadInfo();

		UpdateUnconfirmedReward();

		// Title items also refresh the player's title set, but only once InitPlayerUnitInfo has
		// supplied unit info.
		if (newItem.GetItemType() == nonstopCommon.CommDefine.ITEM_TYPE.IT_TITLENAME && m_getPlayerUnitInfo != null)
		{
			m_getPlayerUnitInfo.SetTitleItem(UnitySingleton<PlayerGameInfo>.Instance.m_dicTitleName);
		}

	}

	public void OpenADSReward()
	{
		if(m_UIADS.IsADSWaitTime() == true)
		{
			return;
		}

		UIAdsDetailInfo adsDeitailInfo = (UIAdsDetailInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_ADS_REWARD_ITEM_INFO);
		adsDeitailInfo.SetEvent(new NonStopEventListener(PlayADS));
		adsDeitailInfo.SetInfo(UnitySingleton<ShopManager>.Instance.GetADSRewardItem());
	}

	private void PlayADS()
	{
		// m_bShowAds blocks a second ad while one is showing; AdsFinish and CancleADS clear it.
		if (m_bShowAds == true) return;

		m_bShowAds = true;
		// The same CancleADS handler is passed for both non-finish outcomes.
		UnitySingleton<AdsManager>.Instance.ShowAds(UnitySingleton<ShopManager>.Instance.GetADSRewardItem(), new NonStopEventListenerShopItemDataIntParam(AdsFinish), new NonStopEventListener(CancleADS), new NonStopEventListener(CancleADS));

	}

	private void AdsFinish(rtDataShop rewardItem, int nCount)
	{
		m_bShowAds = false;
		UnitySingleton<ContentsManager>.Instance.AdsFinish(rewardItem, nCount);
	}

	private void CancleADS()
	{
		UIAdsDetailInfo adsDeitailInfo = (UIAdsDetailInfo)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_ADS_REWARD_ITEM_INFO);
		if(adsDeitailInfo != null)
		{
			adsDeitailInfo.CloseWindow();
		}

		// A cancelled or failed ad still calls SetADSRewardTime, after closing the detail popup if
		// it is open.
		UnitySingleton<PlayerGameInfo>.Instance.SetADSRewardTime();
		m_bShowAds = false;
	}

	private void UpdateADSReward()
	{
		if(m_UIADS == null) return;

		// The ad button stays hidden until the campsite introduction tutorial is completed.
		if(UnitySingleton<PlayerGameInfo>.Instance.GetTutorialCompleted(FirstTutorialPhase.FTP_CampsiteIntroduction) == false)
		{
			m_UIADS.SetActive(false);
			return;
		}

		m_UIADS.SetActive(UnitySingleton<AdsManager>.Instance.IsShowableAds());	// 광고를 보여줄 수 있는지에 따라 광고버튼 표시
		m_UIADS.SetInfo(UnitySingleton<ShopManager>.Instance.GetADSRewardItem());	// 보여줄 광고 정보
		m_UIADS.UpdateRewardRemainTime(m_getPlayerGameInfo.GetADSNexADSRewardTime());
	}

	protected bool CheckSocialLogin()
	{
		if (UnitySingleton<SocialManager>.Instance.IsSocialAuthenticated() == false)
		{
			UIMessageBox messageBox = (UIMessageBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO);
			messageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_GooglePlay_Name"),
				NonStopDataManager.ToLocalize("$strKey_UI_GooglePlay_Login_Question"),
				NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogIn"),
				new NonStopEventListenerUIMessageBoxParam(OnGoogleLogin), null);
			// Returns false right away; the sign-in result arrives later through OnGoogleLogin and
			// StartGoogle.
			return false;
		}

		return true;
	}

	protected void OnGameCenterLogin (UIMessageBox box)
	{
		box.Close();

		// 로그인을 시도한다.
		// Try to log in.
		UnitySingleton<SocialManager>.Instance.SocialLogin( null );
	}

	protected void OnGoogleLogin (UIMessageBox box)
	{
		box.Close();

		// 로그인을 시도한다.
		// Try to log in.
		UnitySingleton<SocialManager>.Instance.SocialLogin( null );
		// The coroutine starts right after the login request, so the screen block covers the whole
		// sign-in.
		StartCoroutine( StartGoogle() );
	}

	protected IEnumerator StartGoogle()
	{
		// Blocks input until sign-in finishes and, when authenticated, until cloud data has
		// loaded. The option popup is then refreshed if it is open.
		UIPopUp screenBlock = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK);

		while(UnitySingleton<SocialManager>.Instance.IsSignInProcessDone() == false ) yield return null;

		if(UnitySingleton<SocialManager>.Instance.IsSocialAuthenticated() == true )
		{
			UnitySingleton<CloudDataManager>.Instance.OnGoogleLoginComplete();

			while(UnitySingleton<CloudDataManager>.Instance.GetCloudDataComplete() == false) yield return null;
		}

		UIOption option = (UIOption)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_OPTION);
		if(option != null) option.RefreshOption();
		screenBlock.Close();
	}

	public void SetSkillWarningMessage(string strMessage)
	{
		UIAlramLineMessage uiAlramMessage = (UIAlramLineMessage)PopUpManager.Instance.GetAlramUI(UI_ID.UI_ALRAM_LINE_MESSAGE);
		if(uiAlramMessage != null && uiAlramMessage.IsOpened() == true)
		{
			// 중복되는 메세지가 있으면 무시한다.
			// Ignore it if there are duplicate messages.
			if(uiAlramMessage.IsExistReserveMessage(strMessage) == true)
			{
				return;
			}
		}

		SetAlramLineMessage(strMessage);
	}

	public void SetAlramLineMessage(string strMessage)
	{
		stAlramData alramMessageData = AlramData.CreateAlramLineMessageData(strMessage);
		UIAlramLineMessage uiAlramMessage = (UIAlramLineMessage)PopUpManager.Instance.GetAlramUI(UI_ID.UI_ALRAM_LINE_MESSAGE);
		// Opens the alarm UI with the new message when it is closed; otherwise passes the text to
		// the open one.
		if(uiAlramMessage == null || uiAlramMessage.IsOpened() == false)
		{
			PopUpManager.Instance.OpenAlramUI(alramMessageData);
		}
		else
		{
			uiAlramMessage.SetInfo(strMessage);
		}
	}

	public void CreateQuestLeadUI(ref UITutorialLead questLead)
	{
		// An existing lead is only reactivated. A new one is created only when the passed
		// reference is null, and it is written back through ref.
		if(questLead != null)
		{
			RUITools.SetActive(questLead, true);
			return;
		}

		GameObject objQuestLead = UnitySingleton<ResourceManager>.Instance.GetUIPrefab("TutorialLeadUI");
		if(objQuestLead == null)
		{
			return;
		}

		GameObject resultGameObject = Instantiate(objQuestLead) as GameObject;
		questLead = resultGameObject.GetComponent<UITutorialLead>();
		// The off-then-on toggle makes Unity run the disable and enable callbacks again on the new
		// instance.
		RUITools.SetActive(resultGameObject, false);
		RUITools.SetActive(resultGameObject, true);

		// Not reached when the prefab is missing, which leaves questLead null.
		m_getUIManager.SetUIMode(questLead);
	}
}
