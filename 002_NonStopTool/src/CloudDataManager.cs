/*
 * Keeps the player's local save and a cloud copy in step after a social login or a manual sync.
 * The login handlers and the sync entry call LoadDataFromSocial, which downloads into the cached
 * cloud copy and passes the result to one of several callbacks. Each callback compares the local
 * unique ID with the cloud copy's ID, where "guest" means none is assigned yet. Depending on the
 * result, it adopts the cloud ID, mints a fresh one, uploads local data, or opens a popup that
 * lets the player restore or upload. A completion flag is cleared when a login flow starts and set
 * again when that flow ends, so other code can poll GetCloudDataComplete.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using nonstopCommon.Data.Engine;
using nonstopCommon.Data;

public class CloudDataManager : UnitySingleton<CloudDataManager>
{
    /// <summary>
    /// Cached cloud save: it is created once, on the first authenticated load, and then reused as
    /// the download target. The popups read it, and a restore writes it into the local save.
    /// </summary>
    private GameData    m_tempGoogpleGameData;
    /// <summary>
    /// False while a login-triggered cloud load is in progress. It becomes true when a callback
    /// finishes, when authentication fails, when no profile exists on the title login, or when the
    /// player cancels the warning box.
    /// </summary>
    private bool        m_bCloudDataComplete;

	// Use this for initialization
	private void Awake() { }
	private void Start () {}

    //-------------------------------------------------------------
	// 고유ID 생성!
    //-------------------------------------------------------------
    private static string CreateUniqueID()
    {
        // The ID is the sum of six clock fields written as a number, followed by 12 random
        // letters. For example, fields that sum to 2100 give "2100" followed by 12 letters.
        System.DateTime nowTime = System.DateTime.Now;
        int uniqkey = (nowTime.Year + nowTime.Month + nowTime.Day + nowTime.Hour + nowTime.Minute + nowTime.Second); 
        string strUniqueID = uniqkey.ToString();

        for (int i = 0; i < 12; i++)
        {
            // The integer overload of Random.Range excludes its upper bound, so codes 65 to 89
            // give letters A through Y.
            char dom = System.Convert.ToChar(Random.Range(65, 90));
            strUniqueID += dom;
        }
        return strUniqueID;
    }

    //-------------------------------------------------------------
    private void CheckHaveCloudData(bool bHave)
    {
        // No cloud data exists and the local player is still a guest, so a fresh ID is assigned
        // locally before anything is uploaded.
        if (bHave == false && UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == "guest")
        {
            UnitySingleton<PlayerGameInfo>.Instance.SetUniqueID(CreateUniqueID());
        }
        // Both local and cloud copies are guests, so one fresh ID is written to both of them.
        // Afterwards the two IDs compare equal, and the callbacks treat the cloud copy as
        // belonging to this player.
        if (bHave == true && UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == "guest" && m_tempGoogpleGameData.m_strUniqueID == "guest")
        {
            UnitySingleton<PlayerGameInfo>.Instance.SetUniqueID(CreateUniqueID());
            m_tempGoogpleGameData.m_strUniqueID = UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID();
        }
    }

    //-------------------------------------------------------------
    public bool CheckUniqueID()
    {
        if (m_tempGoogpleGameData != null)
        {
            // A guest cloud copy counts as compatible with any local save. Otherwise the IDs must
            // match exactly. The method also returns false when nothing has been downloaded yet.
            if (m_tempGoogpleGameData.m_strUniqueID == "guest" || m_tempGoogpleGameData.m_strUniqueID == UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID())
                return true;
        }
        return false;
    }

    //-------------------------------------------------------------
    public bool GetCloudDataComplete()
    {
        return m_bCloudDataComplete;
    }

    //-------------------------------------------------------------
	/// <summary>
	/// 기기접근 클라우드에서 다운로드...
	/// </summary>
    public void LoadDataFromSocial(NonStopEventListenerstResultCloudDataParam resultCallBack, NonStopEventListener failAuth)
    {
        // Only an authenticated session downloads. Without one, the failAuth delegate runs, and
        // the login flows use that delegate to mark loading complete.
        if (UnitySingleton<SocialManager>.Instance.IsCloudDataAuthenticated() == true)
        {
            if (m_tempGoogpleGameData == null)
            {
                m_tempGoogpleGameData = new GameData();
                m_tempGoogpleGameData.Init();
            }
            // The first argument, true, selects a load into the cached copy. OnUseCloudData passes
            // false with the local data to upload instead.
            UnitySingleton<SocialManager>.Instance.SaveLoadCloudData(true, m_tempGoogpleGameData, resultCallBack);

        }
        else
        {
            if (failAuth != null)
            {
                failAuth.Invoke();
            }
        }
    }

    //-------------------------------------------------------------
    public void OnReadyCloudData()
    {
        m_bCloudDataComplete = true;
    }

    //-------------------------------------------------------------
    private void CloudDataDone(stResultCloudData result)
    {
        m_bCloudDataComplete = true;
    }

    //-------------------------------------------------------------
    public void OnTitleSocialLoginComplete()
    {
        IUserProfile profile = UnitySingleton<SocialManager>.Instance.GetMyProfile();

        // Without a profile there is nothing to sync, so the flow is marked complete straight away
        // and waiting code is not blocked.
        if (profile == null)
        {
            m_bCloudDataComplete = true;
            return;
        }

        m_bCloudDataComplete = false;

        PlayerGameInfo info = UnitySingleton<PlayerGameInfo>.Instance;

        info.SetNickName(profile.userName);
        UnitySingleton<SocialManager>.Instance.SendLeaderBoardScore(info.GetSurvivalModeLiveDay());

        // A guest player has never been tied to a cloud save, so the first-login callback decides
        // whether to adopt the cloud ID. Otherwise the async callback only checks that the IDs
        // agree.
        if (info.GetUniqueID() == "guest")
        {
            LoadDataFromSocial(new NonStopEventListenerstResultCloudDataParam(callbackLoadCloudDataForFirstLogin), () => {
                OnReadyCloudData();
            });
        }
        else
        {
            LoadDataFromSocial(new NonStopEventListenerstResultCloudDataParam(callbackLoadCloudDataForAsynch), () => {
                OnReadyCloudData();
            });
        }
    }

    //-------------------------------------------------------------
    public void OnGoogleLoginComplete()
    {
        IUserProfile profile = UnitySingleton<SocialManager>.Instance.GetMyProfile();

        // Unlike the title login, this path returns without touching the completion flag.
        if (profile == null)
            return;

        m_bCloudDataComplete = false;

        PlayerGameInfo info = UnitySingleton<PlayerGameInfo>.Instance;

        // A guest takes the profile name and goes through first-login handling. A player who
        // already has an ID goes through the Google-login callback, which can upload or ask the
        // player before overwriting.
        if (info.GetUniqueID() == "guest")
        {
            info.SetNickName(profile.userName);

            LoadDataFromSocial(new NonStopEventListenerstResultCloudDataParam(callbackLoadCloudDataForFirstLogin), () => {
                OnReadyCloudData();
            });
        }
        else
        {
            LoadDataFromSocial(new NonStopEventListenerstResultCloudDataParam(callbackLoadCloudDataForGoogleLogin), () => {
                OnReadyCloudData();
            });
        }
    }

    //-------------------------------------------------------------
    public void OnCloudDataSyc()
    {
        // The screen block stays open until callbackLoadCloudData closes it, or until this failure
        // delegate closes it when authentication is missing.
        UIPopUp block = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);

        LoadDataFromSocial(new NonStopEventListenerstResultCloudDataParam(callbackLoadCloudData), () => {
            if (block != null)
                block.Close();
        });
    }

    //-------------------------------------------------------------
    private void OnUseCloudData(bool bRestore)
    {
        // On restore, the block is not closed here, because the title scene is reloaded. On
        // upload, callbackSaveCloudData closes it.
        UIPopUp block = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);

        if (bRestore == true)
        {
            // 클라우드 데이터 사용시 
            NonStopGameSystem.SavePlayerGameInfo(m_tempGoogpleGameData);
            // The cloud copy is saved as the player's game info first, so the reinitialisation
            // that follows and the reloaded title scene start from the restored data.
            UnitySingleton<PlayerGameInfo>.Instance.ChangeCloudData();
            UnitySingleton<PlayerGameInfo>.Instance.Init(true);
            UnitySingleton<AudioManager>.Instance.StopBGM(false, true);
            SceneManager.LoadScene("01_Title");

        }
        else
        {
            // 클라우드 데이터 사용안할시
            UnitySingleton<SocialManager>.Instance.SaveLoadCloudData(false, UnitySingleton<PlayerGameInfo>.Instance.GetGameData(), new NonStopEventListenerstResultCloudDataParam(callbackSaveCloudData));
        }
    }

    //-------------------------------------------------------------
    private void callbackLoadCloudData(stResultCloudData result)
    {
        UIPopUp block = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);

        if (block != null)
            block.Close();

        if (result.m_bSuccess)
        {
            // This runs before the state is chosen, so a player who is still a guest may already
            // hold a fresh ID when the comparison below happens.
            CheckHaveCloudData(result.m_bIsHaveData);

            // State selection: data with a compatible ID gives CDS_ALL and adopts the cloud ID;
            // data with a different ID gives CDS_Error_ID; no cloud data gives CDS_Upload. The
            // popup then lets the player restore or upload through OnUseCloudData.
            UICloudDataSate state = UICloudDataSate.CDS_ALL;
            if (result.m_bIsHaveData)
            {
                if (UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == "guest" || UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == m_tempGoogpleGameData.m_strUniqueID)
                {
                    UnitySingleton<PlayerGameInfo>.Instance.SetUniqueID(m_tempGoogpleGameData.m_strUniqueID);
                }
                else
                    state = UICloudDataSate.CDS_Error_ID;
            }
            else
                state = UICloudDataSate.CDS_Upload;

            UICloudData uiCloudData = (UICloudData)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_CLOUDDATA, false);
            uiCloudData.SetEvent(new NonStopEventListenerBoolParam(OnUseCloudData));

            uiCloudData.SetInfo(UnitySingleton<PlayerGameInfo>.Instance.GetGameData(), m_tempGoogpleGameData, state, true);
        }

        else
        {
            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Download_Fail"));
            PopUpManager.Instance.OpenMessageBox(messageData);
        }

        CloudDataDone(result);
    }

    //-------------------------------------------------------------
    private void callbackSaveCloudData(stResultCloudData result)
    {
        UIPopUp block = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);
        if (block != null)
            block.Close();

        if (result.m_bSuccess)
        {
            UIPopUp ui = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_CLOUDDATA);
            if(ui != null && ui.IsOpened())
                ui.Close();

            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Upload_Success"));
            PopUpManager.Instance.OpenMessageBox(messageData);
        }
        else
        {
            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Upload_Fail"));
            PopUpManager.Instance.OpenMessageBox(messageData);

        }

        CloudDataDone(result);
    }

    //-------------------------------------------------------------
    private void callbackLoadCloudDataForFirstLogin(stResultCloudData result)
    {
        UIPopUp block = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);

        if (block != null)
            block.Close();

        if (result.m_bSuccess)
        {
            // If both local and cloud copies were guests, CheckHaveCloudData has already given
            // them the same new ID. In that case neither branch below runs, and the flow just
            // completes.
            CheckHaveCloudData(result.m_bIsHaveData);

            if (result.m_bIsHaveData == true)
            {
                // The local player is still a guest while the cloud copy has a real ID. The cloud
                // ID is adopted, and the player chooses in the CDS_Select popup whether to restore
                // the cloud data.
                if (UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == "guest")
                {
                    UnitySingleton<PlayerGameInfo>.Instance.SetUniqueID(m_tempGoogpleGameData.m_strUniqueID);

                    UICloudData uiCloudData = (UICloudData)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_CLOUDDATA, false);
                    uiCloudData.SetEvent(new NonStopEventListenerBoolParam(OnUseCloudData));
                    uiCloudData.SetInfo(UnitySingleton<PlayerGameInfo>.Instance.GetGameData(), m_tempGoogpleGameData, UICloudDataSate.CDS_Select, false);
                }
                else if (UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() != m_tempGoogpleGameData.m_strUniqueID)
                {
                    // A different non-guest ID is in the cloud. A yes/no warning then either
                    // restores the cloud data or logs out.
                    UIMessageBox messageBox = (UIMessageBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO, false);
                    messageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Warning"), NonStopDataManager.ToLocalize("$strKey_UI_CloudData_GoogleLogin_DownLoad_Description"), string.Empty, OnClickLoadCloudData, OnClickCancle);

                }
            }
        }
        else
        {
            // When the download fails, a guest still gets an ID, so later saves are not left under
            // "guest".
            if (UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == "guest")
            {
                UnitySingleton<PlayerGameInfo>.Instance.SetUniqueID(CreateUniqueID());
            }
        }

        CloudDataDone(result);
    }

    //-------------------------------------------------------------
    private void callbackLoadCloudDataForAsynch(stResultCloudData result)
    {
        // This callback does not touch the screen block, because the title-login path that uses it
        // never opens one.
        if (result.m_bSuccess)
        {
            CheckHaveCloudData(result.m_bIsHaveData);

            if (result.m_bIsHaveData == true)
            {
                // A mismatched cloud ID shows the data popup in error state. A matching one only
                // pushes the best survival score to the leaderboard.
                if (UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() != m_tempGoogpleGameData.m_strUniqueID)
                {
                    UICloudData uiCloudData = (UICloudData)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_CLOUDDATA, false);
                    uiCloudData.SetEvent(new NonStopEventListenerBoolParam(OnUseCloudData));
                    uiCloudData.SetInfo(UnitySingleton<PlayerGameInfo>.Instance.GetGameData(), m_tempGoogpleGameData, UICloudDataSate.CDS_Error_ID, false);
                }
                else
                {
                    UnitySingleton<SocialManager>.Instance.SendLeaderBoardScore(UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeBestLiveDay());
                }
            }
        }
        else
        {
            if (UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == "guest")
            {
                UnitySingleton<PlayerGameInfo>.Instance.SetUniqueID(CreateUniqueID());
            }
        }

        CloudDataDone(result);
    }

    //-------------------------------------------------------------
    private void callbackLoadCloudDataForGoogleLogin(stResultCloudData result)
    {
        UIPopUp block = PopUpManager.Instance.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);

        if (block != null)
            block.Close();

        if (result.m_bSuccess)
        {
            CheckHaveCloudData(result.m_bIsHaveData);

            if (result.m_bIsHaveData == true)
            {
                // The IDs are compatible, so the local data stays and only the best score is
                // reported.
                if (UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == "guest" || UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID() == m_tempGoogpleGameData.m_strUniqueID)
                {
                    UnitySingleton<SocialManager>.Instance.SendLeaderBoardScore(UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeBestLiveDay());
                }
                else
                {
                    UIMessageBox messageBox = (UIMessageBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO, false);
                    messageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Warning"), NonStopDataManager.ToLocalize("$strKey_UI_CloudData_GoogleLogin_DownLoad_Description"), string.Empty, OnClickLoadCloudData, OnClickCancle);
                }
            }
            else
            {
                // No cloud save exists for this account, so the local save gets a fresh ID and is
                // uploaded as the first cloud copy.
                UnitySingleton<PlayerGameInfo>.Instance.SetUniqueID(CreateUniqueID());
                UnitySingleton<SocialManager>.Instance.SaveLoadCloudData(false, UnitySingleton<PlayerGameInfo>.Instance.GetGameData(), new NonStopEventListenerstResultCloudDataParam(callbackSaveCloudData));
                UnitySingleton<SocialManager>.Instance.SendLeaderBoardScore(UnitySingleton<PlayerGameInfo>.Instance.GetSurvivalModeBestLiveDay());
            }

        }
        else
        {
            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Download_Fail"));
            PopUpManager.Instance.OpenMessageBox(messageData);

            // If the download fails after a Google login, the player is logged out of the social
            // service.
            UnitySingleton<SocialManager>.Instance.SocialLogOut();
        }

        CloudDataDone(result);
    }

    //-------------------------------------------------------------
    private void OnClickLoadCloudData(UIMessageBox box)
    {
        box.Close();

        // Confirming the warning box follows the same restore path as choosing the cloud data in
        // the cloud data popup.
        OnUseCloudData(true);
    }

    //-------------------------------------------------------------
    private void OnClickCancle(UIMessageBox box)
    {
        box.Close();

        // Cancelling the warning logs the player out, so the differing cloud save is neither
        // restored nor overwritten. Loading is then marked complete.
        UnitySingleton<SocialManager>.Instance.SocialLogOut();

        m_bCloudDataComplete = true;
    }

    //-------------------------------------------------------------
    public string GetCloundLastSaveDateTime()
    {
        // An empty string means no cloud copy has been loaded in this session.
        if (m_tempGoogpleGameData == null)
            return string.Empty;

        return m_tempGoogpleGameData.m_SaveTime.ToString();
    }

    //-------------------------------------------------------------
    public void SetSimpleCloudLastSaveDataTime(System.DateTime saveTime)
    {
        // This has no effect until a cloud copy has been loaded.
        if (m_tempGoogpleGameData != null)
            m_tempGoogpleGameData.m_SaveTime = saveTime;
    }
}
