/*
 * Options popup that builds a vertical list of option rows once in Awake and routes each row's
 * click to a handler here. Sound and notification toggles write straight to OptionManager. Other
 * rows open the coupon input, external pages, the language picker, Google Play sign-in or a cloud
 * sync. Coroutines keep a screen-block popup up while sign-in, cloud loading or a language switch
 * is in progress and close it when done. OnApplicationPause grants a one-time reward after the
 * player returns from the page opened by the FacebookLike row.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIOption : UIPopUp
{
    public UISprite m_spriteBG;
    public UILabel m_labelVersion;

    public UILabel m_labelUID;
    public UIInput m_inputCoupon;
    public Transform m_tranOptionList;

    /// <summary>
    /// One coupon manager per popup. OnCouponInputSubmit starts its request coroutine on this
    /// MonoBehaviour.
    /// </summary>
    CouponManager m_CouponManager = new CouponManager();

    /// <summary>
    /// Rows are kept in creation order, which sets their on-screen order and is the order
    /// GetOptionItem searches.
    /// </summary>
    List<UIOptioinItem> m_listOptionList = new List<UIOptioinItem>();

    private NonStopEventListenerboolReturn OnCheckGoogleLoginEvent;
    /// <summary>
    /// Set when the FacebookLike page is opened while the reward is not yet owned, and consumed on
    /// the next resume in OnApplicationPause.
    /// </summary>
    bool m_bFacebookReward = false;

    public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_OPTION;
	}

    protected override void Awake()
    {
        base.Awake();

        // Rows are built once per instance here, not on every open. RefreshOption and
        // LangurageChange update them later.
        CreateOption();
    }

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Option_Name");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Option_Credit");

        // Each version part takes the larger of the downloaded and the built-in value. For
        // example, app_type 0, season 3, store 12, language 5 and template 40 give
        // "a.03.012.005.0040". Any app_type other than 0 gives "i".
        string version = (NonStopDataManager.g_buildDataVersion.app_type == 0) ? "a" : "i";
        string strVersion = string.Format("{0}.{1:00}.{2:000}.{3:000}.{4:0000}", version,
                NonStopDataManager.g_dataVersion.season_version > NonStopDataManager.g_buildDataVersion.season_version ? NonStopDataManager.g_dataVersion.season_version : NonStopDataManager.g_buildDataVersion.season_version,
                NonStopDataManager.g_dataVersion.store_version > NonStopDataManager.g_buildDataVersion.store_version ? NonStopDataManager.g_dataVersion.store_version : NonStopDataManager.g_buildDataVersion.store_version,
                NonStopDataManager.g_dataVersion.language_version > NonStopDataManager.g_buildDataVersion.language_version ? NonStopDataManager.g_dataVersion.language_version : NonStopDataManager.g_buildDataVersion.language_version,
                NonStopDataManager.g_dataVersion.tempate_version > NonStopDataManager.g_buildDataVersion.tempate_version ? NonStopDataManager.g_dataVersion.tempate_version : NonStopDataManager.g_buildDataVersion.tempate_version);

        RUITools.SetLabelText(m_labelVersion, strVersion);
        RUITools.SetLabelText(m_labelUID, PlayerGameInfo.Instance.GetUniqueID());
    }

    public void SetEvent(NonStopEventListenerboolReturn checkGoogleLoginEvent)
    {
        this.OnCheckGoogleLoginEvent = checkGoogleLoginEvent;
    }

    void CreateOption()
    {
        GameObject checkButtonPrefab = ResourceManager.Instance.GetUIPrefab("UI_OptionRadioButton");
        GameObject normalButtonPrefab = ResourceManager.Instance.GetUIPrefab("UI_OptionButton");

        UIOptionRadioButton radioOption;
        UIOptionButton buttonOption;

        // Each Init comes after CreateOption, which has already set the row type. The as-cast
        // needs the prefab to carry the matching row component.
        radioOption = CreateOption(OptionType.OT_BackgroundSound, checkButtonPrefab) as UIOptionRadioButton;
        radioOption.Init(OnOffBGMSound);
        radioOption.SetOnOff(OptionManager.GetBGMSound());
        m_listOptionList.Add(radioOption);

        radioOption = CreateOption(OptionType.OT_EffectSound, checkButtonPrefab) as UIOptionRadioButton;
        radioOption.Init(OnOffEffectSound);
        radioOption.SetOnOff(OptionManager.GetEffectSound());
        m_listOptionList.Add(radioOption);

        radioOption = CreateOption(OptionType.OT_LocalNotification, checkButtonPrefab) as UIOptionRadioButton;
        radioOption.Init(OnOffLocalNotification);
        radioOption.SetOnOff(NonStopGameSystem.Instance.m_bUseLocalNotification);
        m_listOptionList.Add(radioOption);

        buttonOption = CreateOption(OptionType.OT_LangurageChange, normalButtonPrefab) as UIOptionButton;
        buttonOption.Init(OnLangurageChange);
        m_listOptionList.Add(buttonOption);

        buttonOption = CreateOption(OptionType.OT_Coupon, normalButtonPrefab) as UIOptionButton;
        buttonOption.Init(OnCouponInput);
        m_listOptionList.Add(buttonOption);

        buttonOption = CreateOption(OptionType.OT_CustomSupport, normalButtonPrefab) as UIOptionButton;
        buttonOption.Init(OnLinkCustomSupport);
        m_listOptionList.Add(buttonOption);

        buttonOption = CreateOption(OptionType.OT_FacebookLike, normalButtonPrefab) as UIOptionButton;
        buttonOption.Init(OnLinkFacebookLike);
        // Init hides the secret-reward marker, so the marker is turned on only after Init, and
        // only while reward 60003 has not been taken.
        buttonOption.SetActiveSecretReward(!PlayerGameInfo.Instance.IsGetedSecretReward(60003));
        m_listOptionList.Add(buttonOption);

        buttonOption = CreateOption(OptionType.OT_GooglPlayLoginout, normalButtonPrefab) as UIOptionButton;
        buttonOption.Init(OnGooglePlayLogInOut);
        buttonOption.SetButtonName(SocialManager.Instance.IsSocialAuthenticated() ? NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogOut") : NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogIn"));
        m_listOptionList.Add(buttonOption);

        buttonOption = CreateOption(OptionType.OT_CloudData, normalButtonPrefab) as UIOptionButton;
        buttonOption.Init(OnCloudData);
        m_listOptionList.Add(buttonOption);

        // Nine rows are created, so the background ends up 9 * 100 + 208 = 1108 units tall.
        RePositionOptionList();
    }

    private UIOptioinItem CreateOption(OptionType eType ,GameObject objPrefabs)
    {
        GameObject obj = GameObject.Instantiate(objPrefabs) as GameObject;
        obj.transform.parent = m_tranOptionList;
        // This position is overwritten by RePositionOptionList, which places every row in the
        // list.
        obj.transform.localPosition = Vector3.one;
        obj.transform.localScale = Vector3.one;

        UIOptioinItem itemOption = obj.GetComponent<UIOptioinItem>();
        itemOption.SetOptionType(eType);

        return itemOption;
    }

    void RePositionOptionList()
    {
        int nOptionCount = m_listOptionList.Count;
        for (int n = 0; n < nOptionCount; ++n)
        {
            // Each row gets its y from GetPosForCenterSort for its index out of the row count,
            // with a -100 step; x and z are 0.
            float pos = TelrariaFuntion.GetPosForCenterSort(nOptionCount, n, -100f);
            m_listOptionList[n].transform.localPosition = new Vector3(0f, pos, 0f);
        }
        m_spriteBG.height = nOptionCount * 100 + 108 + 100;
    }

    UIOptioinItem GetOptionItem(OptionType eType)
    {
        // Linear search by type that returns the first match, or null if no row has that type.
        int nCount = m_listOptionList.Count;
        for (int n = 0; n < nCount; ++n)
        {
            if (m_listOptionList[n].GetOptionType() == eType)
            {
                return m_listOptionList[n];
            }
        }
        return null;
    }

    public void RefreshOption()
    {
        // Re-reads the sign-in state for the Google Play row's label. StartGoogle calls this once
        // sign-in or sign-out has settled.
        UIOptionButton buttonOption = GetOptionItem(OptionType.OT_GooglPlayLoginout) as UIOptionButton;
        if (buttonOption != null)
        {
            buttonOption.SetButtonName(SocialManager.Instance.IsSocialAuthenticated() ? NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogOut") : NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogIn"));
        }
    }

    void OnOffBGMSound(bool bActive)
    {
        OptionManager.SetBGMSound(bActive);
    }

    void OnOffEffectSound(bool bActive)
    {
        OptionManager.SetEffectSound(bActive);
    }

    void OnOffLocalNotification(bool bActive)
    {
        OptionManager.SetLocalNotification(bActive);
    }

    void OnCouponInput()
    {
        m_inputCoupon.isSelected = true;
    }

    void OnLinkCustomSupport()
    {
        Application.OpenURL("mailto:support@studio.example");
    }

    void OnLinkFacebookLike()
    {
        Application.OpenURL("https://social.example/game-page/");
        // The flag is set only if the reward is still unclaimed, so revisiting the page after
        // claiming it grants nothing on resume.
        m_bFacebookReward = !PlayerGameInfo.Instance.IsGetedSecretReward(60003);
    }

    void OnApplicationPause(bool pause)
    {
        // Runs when the app resumes (pause is false) after the external page. The flag is cleared
        // first so the grant happens once per page visit.
        if (!pause && m_bFacebookReward)
        {
            m_bFacebookReward = false;

            // Save Reward
            PlayerGameInfo.Instance.SetSecretReward(60003);

            // The reward was marked as taken just above. The item from the SecretReward table row
            // is then added, the reward popup shown, the marker hidden and the player data saved.
            rtDataSecretReward rewardData = (rtDataSecretReward)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.SecretReward, 60003);
            
            ContentsManager.Instance.AddItem(rewardData.linkRewardItem.GetData(), rewardData.m_RewardItemCount);

            UIBaseReward uiReward = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_BASE_REWARD, false) as UIBaseReward;

            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Message_SecretReward_Description"), NonStopDataManager.ToLocalize(rewardData.linkRewardItem.GetData().m_strName), rewardData.m_RewardItemCount);
            uiReward.SetInfo(rewardData.linkRewardItem.GetData(), rewardData.m_RewardItemCount,
                NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"),
                GlobalFuntion.strLocal.ToString());

            UIOptionButton buttonOption = GetOptionItem(OptionType.OT_FacebookLike) as UIOptionButton;
            buttonOption.SetActiveSecretReward(false);

            PlayerGameInfo.Instance.SaveData();
        }
    }

    bool checkPackageAppIsPresent(string package)
    {
        // Asks Android's PackageManager, through JNI, for all installed packages and compares each
        // packageName with the given one. It returns true on the first exact match and false if
        // none matches. It works only where the Android Java classes exist.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int numPackages = packages.Call<int>("size");

        for (int i = 0; i < numPackages; i++)
        {
            AndroidJavaObject pack = packages.Call<AndroidJavaObject>("get", i);
            string pName = pack.Get<string>("packageName");
            if (pName.CompareTo(package) == 0)
            {
                return true;
            }
        }
        return false;
    }

    void OnGooglePlayLogInOut()
    {
        // When signed in, logout needs confirmation in a yes/no box whose confirm button calls
        // OnGooglePlayLogOut. When signed out, login starts at once and StartGoogle waits for it.
        if (SocialManager.Instance.IsSocialAuthenticated())
        {
            UIMessageBox messageBox = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO, false) as UIMessageBox;
            messageBox.SetInfo( NonStopDataManager.ToLocalize("$strKey_UI_Warning"),
                NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogOutDescription"),
                NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogOut"), OnGooglePlayLogOut);
        }
        else
        {
            SocialManager.Instance.SocialLogin(null);
            StartCoroutine(StartGoogle(true));
        }
    }

    void OnCloudData()
    {
        if (OnCheckGoogleLoginEvent != null)
        {
            // Sync runs only if a check callback was registered and returns true. Without SetEvent
            // this row does nothing.
            if (OnCheckGoogleLoginEvent())
            {
                CloudDataManager.Instance.OnCloudDataSyc();
            }
        }
    }

    private IEnumerator StartGoogle(bool bLogin)
    {
        // The screen block stays up until sign-in reports done and, after a successful login,
        // until cloud data has loaded; logout skips the cloud wait. The Google Play button label
        // is then refreshed.
        UIPopUp screenBlock = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);
        while (!SocialManager.Instance.IsSignInProcessDone())
        {
            yield return null;
        }

        if (bLogin && SocialManager.Instance.IsSocialAuthenticated())
        {
            CloudDataManager.Instance.OnGoogleLoginComplete();

            // Check Cloud Data
            while (!CloudDataManager.Instance.GetCloudDataComplete())
            {
                yield return null;
            }
        }

        screenBlock.Close();

        RefreshOption();
    }

    void OnGooglePlayLogOut(UIMessageBox box)
    {
        // The confirm box is closed before logging out. StartGoogle(false) then waits for the
        // sign-out to finish.
        box.Close();
        SocialManager.Instance.SocialLogOut();

        StartCoroutine(StartGoogle(false));
    }

    void OnLangurageChange()
    {
        UIOptionSelectLanguage optionSelect = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_OPTION_SELECT_LANGUAGE, false) as UIOptionSelectLanguage;
        optionSelect.SetInfo();
        // The picker reports its selection when it closes, even if nothing changed.
        optionSelect.SetEvent(OnLangurageChangeStart);
    }

    void OnLangurageChangeStart(rtDataEnum.TABLE languageTable)
    {
        // Closing the picker on the current language lands here, so nothing is reloaded.
        if (NonStopDataManager.GetLanguage() == languageTable)
        {
            return;
        }

        // Language data is loaded before the coroutine, so every ToLocalize call during it already
        // returns the new texts.
        NonStopDataManager.LoadLanguageData(languageTable, true);

        StartCoroutine(LangurageChange(languageTable));
    }

    IEnumerator LangurageChange( rtDataEnum.TABLE languageTable )
    {
        UIPopUp screenBlock = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);

        int iCount = m_listOptionList.Count;
        // Rows are updated one per frame. The Google Play row's name is then set again from the
        // sign-in state, because its label depends on that state.
        for (int i = 0; i < iCount; ++i )
        {
            m_listOptionList[i].OnLanguageChange();

            if ( m_listOptionList[i].GetOptionType() == OptionType.OT_GooglPlayLoginout )
            {
                UIOptionButton buttonOption = m_listOptionList[i] as UIOptionButton;
                buttonOption.SetButtonName(SocialManager.Instance.IsSocialAuthenticated() ? NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogOut") : NonStopDataManager.ToLocalize("$strKey_UI_Option_GooglePlayLogIn"));
            }
            yield return null;
        }

        // Open popups and then, if a UIManager exists, the main UI are re-localized, each waited
        // on in turn before the screen block closes.
        yield return StartCoroutine( PopUpManager.Instance.LanguageChange() );

        if (UIManager.Instance != null)
        {
            yield return UIManager.Instance.LanguageChange();
        }

        screenBlock.Close();
    }

    public void OnCouponInputSubmit()
    {
         // Checks run in this order. A "@" anywhere sends the text to CheatManager instead of
         // redeeming it. A coupon this player has already used shows a notice. A coupon with an
         // underscore after its first character must end in this player's unique id. Only input
         // that passes all three is sent to the coupon manager.
         string strInput = m_inputCoupon.value;

         // Cheat Key 
         int nCheatIndex = strInput.IndexOf("@");
         if (nCheatIndex >= 0)
         {
             CheatManager.Instance.CheatKey(strInput);
             return;
         }

        if ( PlayerGameInfo.Instance.IsUsedCouponNumber(strInput) )
        {
            UIMessageBoxOK messagebox = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSE, false) as UIMessageBoxOK;
            messagebox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Information"), NonStopDataManager.ToLocalize("$strKey_UI_Coupon_Used_Description"), NonStopDataManager.ToLocalize("$strKey_UI_OK"), null);
            return;
        }

         //정상 쿠폰인지 확인
         int nIndex = strInput.IndexOf("_");
         // The suffix after the first underscore is compared with the unique id. With id "123",
         // "ABC_123" passes and "ABC_999" is refused. An underscore at index 0, or no underscore
         // at all, skips this check.
         if (nIndex > 0)
         {
             string strUID = strInput.Substring(nIndex+1);

             string strClientUID = PlayerGameInfo.Instance.GetUniqueID();
             if (strUID != strClientUID)
             {
                 UIMessageBoxOK messagebox = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSE, false) as UIMessageBoxOK;
                 messagebox.SetInfo( NonStopDataManager.ToLocalize("$strKey_UI_Warning"),
                     NonStopDataManager.ToLocalize("$strKey_UI_Coupon_Error_Unavailable"),
                     NonStopDataManager.ToLocalize("$strKey_UI_OK"), null);
                 return;
             }
         }

         StartCoroutine( m_CouponManager.RequestCouponData(strInput, PopUpManager.Instance, false));
         // The input loses focus only when a request was started; after the early returns it stays
         // selected.
         m_inputCoupon.isSelected = false;
    }

    public void OnOpenCredit()
    {
        UICredit uiCredit = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_CREDIT, false) as UICredit;
        uiCredit.SetInfo();
    }

    public void OnClientUID()
    {
        // With no unique id there is nothing to show. Otherwise the nickname and the id are shown
        // on two lines.
        if (PlayerGameInfo.Instance.GetUniqueID() == string.Empty)
        {
            return;
        }

        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat("{0}\n{1}", PlayerGameInfo.Instance.GetNickName(), PlayerGameInfo.Instance.GetUniqueID());
        stMessageData messageData = MessageData.CreateMessageStringData(GlobalFuntion.strLocal.ToString(), false);
        PopUpManager.Instance.OpenMessageBox(messageData);
    }
}
