/*
 * Checks a remote patch manifest and downloads newer data files. RequestPatchData fetches the
 * manifest, and on success OnRecvPatchData decodes it into m_patchData. LoadingPatchData must run
 * after that, because it compares m_patchData with the stored and the built-in versions. It either
 * blocks behind a store-update popup, or downloads the template file and one language file per
 * language code into the persistent data path, then raises and saves the stored versions. Callers
 * follow progress through the status, the progress of the current download and a flag that is set
 * once a template file is written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PatchManager
{
    public static string NONSTOP_PATCH_URL = "http://patch.example/nonstopPatchData_google.json";
    public static string NONSTOP_DATA_PATCH_URL = "http://patch.example/TemplateData_";

    /// <summary>
    /// Versions from the server, filled by OnRecvPatchData; until then it holds the constructor
    /// defaults.
    /// </summary>
    VersionInfo m_patchData = new VersionInfo();

    public VersionInfo getPatchData() { return m_patchData; }

    /// <summary>
    /// The values are listed in the order the two coroutines set them; callers poll getPatchStatus.
    /// </summary>
    public enum PATCH_STATUS
    {
        UNKNOWN = 0,
        REQ_PATCH,
        RES_PATCH,
        PARSING_PATCH_DATA,
        COMPLETE_PATCH,
        ERROR_PATCH,

        DOWNLOAD_DATA,
        DOWNLOAD_LANGUAGE_DATA,
        DONE_PATCH,
    }

    //! 패치 상태
    PATCH_STATUS m_patchStatus;
    private void setPatchStatus(PATCH_STATUS patchStatus) { m_patchStatus = patchStatus; }
    public PATCH_STATUS getPatchStatus() { return m_patchStatus; }
    public string GetPatchProcessString() { return m_strPatchProcess; }

    public float GetLoadingProcess() { return m_fWWWLoadingProgress; }

    string m_strPatchProcess = string.Empty;
    /// <summary>
    /// Progress of the current download only; it restarts for each file.
    /// </summary>
    float m_fWWWLoadingProgress = 0.0f;
    /// <summary>
    /// Set only after a template file has been written to disk, and reset when a new request
    /// starts.
    /// </summary>
    bool m_bPatchDataDownload = false;
    public bool GetPatchDataDownLoad() { return m_bPatchDataDownload; }

    //! IEnumerator 패치 요청
    public IEnumerator RequestPatchData()
    {

        m_bPatchDataDownload = false;

        setPatchStatus(PATCH_STATUS.REQ_PATCH);

        WWW www = new WWW(NONSTOP_PATCH_URL);
        yield return www;

        setPatchStatus(PATCH_STATUS.RES_PATCH);
        // A null error means the manifest arrived, and it is parsed at once in the same frame.
        if (www.error == null)
        {
            OnRecvPatchData(www.text);  //! 패치 Json을 응답을 받아 파싱하고
        }

        else
        {
            //eng-2113438 예외 처리 추가
            setPatchStatus(PATCH_STATUS.ERROR_PATCH);
            Debug.LogWarning("Patch Fail (" + www.error + ")");
        }
    }

    public IEnumerator LoadingPatchData(VersionInfo dataVersion, VersionInfo buildDataVersion)
    {
        // A newer season or store version than the build means the app itself must be updated.
        // Both popup buttons call OnStoreDownLoad, and the loop below keeps this coroutine
        // suspended for good, so no data patch runs.
        if ((m_patchData.season_version > buildDataVersion.season_version) ||
            (m_patchData.store_version > buildDataVersion.store_version))
        {
            //구글스토어에서 다운로드 받기
            UIMessageBoxOK appMsg = (UIMessageBoxOK)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSE);
            appMsg.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Message_AppVersionUpdate_Name"), NonStopDataManager.ToLocalize("$strKey_UI_Message_AppVersionUpdate_Description"), NonStopDataManager.ToLocalize("$strKey_UI_Message_AppVersionUpdate_Name"), OnStoreDownLoad, OnStoreDownLoad);
            appMsg.SetExitActive(false);
            while (true)
            {
                yield return null;
            }

        }

        // Downloads only when the server template version is higher than both the stored and the
        // built-in one. For example, server 7, stored 5 and build 6 fetch TemplateData_7.bytes;
        // with build 7 nothing is fetched.
        if (m_patchData.tempate_version > dataVersion.tempate_version && m_patchData.tempate_version > buildDataVersion.tempate_version)
        {
            setPatchStatus(PATCH_STATUS.DOWNLOAD_DATA);
            WWW wwwData = new WWW(NONSTOP_DATA_PATCH_URL + m_patchData.tempate_version + ".bytes");
            while (!wwwData.isDone)
            {
                m_fWWWLoadingProgress = wwwData.progress;
                yield return null;
            }
            
            if (wwwData.error == null)
            {
                // strLocal is a shared builder, so it is cleared before the file path is composed.
                GlobalFuntion.strLocal.Clear();
                GlobalFuntion.strLocal.Append(Application.persistentDataPath);
                GlobalFuntion.strLocal.AppendFormat("/TemplateData_{0}.bytes", m_patchData.tempate_version);
                System.IO.File.WriteAllBytes(GlobalFuntion.strLocal.ToString(), wwwData.bytes);
                // The stored version is raised only after the file is written. On failure it stays
                // as it was, so a later call still sees it as outdated.
                dataVersion.tempate_version = m_patchData.tempate_version;
                Debug.Log("Data 다운로드 완료 " + string.Format("/TemplateData_{0}.bytes", m_patchData.tempate_version));
                m_bPatchDataDownload = true;
            }
            else
                Debug.LogWarning("Patch TemplateData_" + m_patchData.tempate_version + ".bytes Fail (" + wwwData.error + ")");
        }

        if (m_patchData.language_version > dataVersion.language_version && m_patchData.language_version > buildDataVersion.language_version)
        {
            setPatchStatus(PATCH_STATUS.DOWNLOAD_LANGUAGE_DATA);
            // Stays true only if every language file downloads, and only then is the language
            // version raised. Files that did download stay written either way.
            bool bLoadingDone = true;
            for (int i = 0; i < LanguageCode.m_arrayLanguage.Length; ++i)
            {
                WWW wwwData = new WWW(NONSTOP_DATA_PATCH_URL + LanguageCode.m_arrayLanguage[i].ToString() + "_" + m_patchData.language_version + ".bytes");
                while (!wwwData.isDone)
                {
                    m_fWWWLoadingProgress = wwwData.progress;
                    yield return null;
                }
                if (wwwData.error == null)
                {
                    GlobalFuntion.strLocal.Clear();
                    GlobalFuntion.strLocal.Append(Application.persistentDataPath);
                    GlobalFuntion.strLocal.AppendFormat("/TemplateData_{0}_{1}.bytes", LanguageCode.m_arrayLanguage[i].ToString(), m_patchData.language_version);
                    System.IO.File.WriteAllBytes(GlobalFuntion.strLocal.ToString(), wwwData.bytes);
                    Debug.Log("언어 다운로드 완료 " + string.Format("/TemplateData_{0}_{1}.bytes", LanguageCode.m_arrayLanguage[i].ToString(), m_patchData.language_version));
                }
                else
                {
                    bLoadingDone = false;
                    Debug.LogWarning("Patch TemplateData_" + m_patchData.language_version + ".bytes Fail (" + wwwData.error + ")");
                }
            }

            if (bLoadingDone)
                dataVersion.language_version = m_patchData.language_version;
        }



        // The full version string is adopted only when both data versions now match the server, so
        // a partial download keeps the old string.
        if (dataVersion.tempate_version == m_patchData.tempate_version &&
            dataVersion.language_version == m_patchData.language_version)
        {
            dataVersion.version_number = m_patchData.version_number;
        }

        // The versions are saved whatever the outcome, and the status ends at DONE_PATCH even
        // after a failed download.
        NonStopDataManager.SaveDataVersion();

        setPatchStatus(PATCH_STATUS.DONE_PATCH);

        yield break;
    }

    /// <summary>
    /// Popup callback: closes the box, opens the store address from the manifest and quits the app.
    /// </summary>
    private void OnStoreDownLoad(UIMessageBox box)
    {
        box.Close();
        Application.OpenURL(m_patchData.url_store);
        Application.Quit();
    }

    //! 패치 요청했던 응답에 대한 컨테이너를 패치 데이터에 파싱시키기
    public void OnRecvPatchData(string strPatchData)
    {
        setPatchStatus(PATCH_STATUS.PARSING_PATCH_DATA);

        m_patchData.StartJsonDecode(strPatchData);

        setPatchStatus(PATCH_STATUS.COMPLETE_PATCH);
    }

}
