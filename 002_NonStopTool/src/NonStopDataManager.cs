/*
 * Loads the game's template data and one language table into the theManagerData singleton and
 * keeps track of their versions. g_buildDataVersion is read from the bundled BuildTempDataVer
 * resource. g_dataVersion comes from PlayerPrefs or from a file under persistentDataPath. When the
 * data version's template or language number is higher than the build's, the bytes come from a
 * versioned file under persistentDataPath; otherwise they come from the bundled resource.
 * LoadLocal loads the template data, then the language stored by LanguageCode. A missing language
 * file falls back to English, and the language actually loaded is written back through
 * LanguageCode.Set.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon.Data.Engine;

/// <summary>
/// Holds one version string. The same EncodeDecode call reads or writes it, depending on
/// eEncodeDecode.
/// </summary>
public class TemplateDataVersion : Serializer
{
    public string m_strVersion = string.Empty;
    
    public TemplateDataVersion()
    {
    }

    public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
    {
        coder.EncodeDecode(eEncodeDecode, ref m_strVersion);

        // Success means the coder recorded no error.
        return !(coder.HasError());
    }
}

public static class NonStopDataManager
{    
    /// <summary>
    /// {0} is the template version number. Both patterns start with "/" because they are appended
    /// to persistentDataPath.
    /// </summary>
    public const string NONSTOP_DATA_PATCH_LOCAL= "/TemplateData_{0}.bytes";
    /// <summary>
    /// {0} is the table name and {1} the language version. For example, LanguageKorean and 3 give
    /// "/TemplateData_LanguageKorean_3.bytes".
    /// </summary>
    public const string NONSTOP_LANGUAGE_PATCH_LOCAL = "/TemplateData_{0}_{1}.bytes";

    public const string strDataVersionName = "/TempDataVer.bytes";
    public const string strBuildDataVersionName = "BuildTempDataVer";

    public static VersionInfo g_dataVersion = new VersionInfo();
    public static VersionInfo g_buildDataVersion = new VersionInfo();
    
    /// <summary>
    /// -1 means no language has been loaded yet. Otherwise it holds the version that the skip check
    /// in LoadLanguageData compares against.
    /// </summary>
    private static int s_nLoadedLanguageVersion = -1;
    private static bool s_bLoaded = false;
    
    private static List<rtDataEnum.TABLE> s_langLoaded = new List<rtDataEnum.TABLE>();

    /// <summary>
    /// Cached by GetFont after the first successful lookup.
    /// </summary>
    private static UIFont   g_font = null;
    
    public static rtDataMethod GetMethod() {
        return theManagerData.Method;
    }
    
    public static bool IsLoaded() {
        return s_bLoaded;
    }
    
    /// <summary>
    /// Exceptions from the manager are logged and not rethrown. Nothing happens if no manager
    /// exists yet.
    /// </summary>
    public static void SetLanguage(rtDataEnum.TABLE eTable) {
        if (GetMethod() != null) {
            try 
            {
                GetMethod().SetLanguage(eTable);
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }

    /// <summary>
    /// Returns None while the manager is not initialised.
    /// </summary>
    public static rtDataEnum.TABLE GetLanguage() {
        if (GetMethod() == null) {
            return rtDataEnum.TABLE.None;
        }
        return GetMethod().GetCurrentLanguage();
    }
    
    public static bool LoadLocal(bool bDataDownLoad = false)
    {
        // bDataDownLoad = true gets past this guard, but LoadTemplateData(byte[]) still refuses
        // once s_bLoaded is set. On a reload, only the language step can take effect, and only if
        // its own version check passes.
        if (IsLoaded() == true && bDataDownLoad == false)
        {
            Debug.LogWarning("TemplateData is already load.");
            return false;
        }
        
        LoadTemplateData();

        LoadLanguageData( LanguageCode.GetToTable() );
        
        // true means both loads were attempted. Their own results are not passed on.
        return true;
    }

    public static bool LoadTemplateData()
    {
        // For example, data version 5 against build version 3 reads persistentDataPath +
        // "/TemplateData_5.bytes". An equal or lower version uses the bundled "TemplateData"
        // resource.
        if (g_dataVersion.tempate_version > g_buildDataVersion.tempate_version)
        {
            // GlobalFuntion.strLocal is a shared buffer, reset with Extentions.Clear before each
            // path is built.
            Extentions.Clear(GlobalFuntion.strLocal);
            GlobalFuntion.strLocal.Append(Application.persistentDataPath);
            GlobalFuntion.strLocal.AppendFormat(NONSTOP_DATA_PATCH_LOCAL, (g_dataVersion.tempate_version));
            Debug.Log("Data 로딩 " + string.Format( NONSTOP_DATA_PATCH_LOCAL, (g_dataVersion.tempate_version ) ));
            return LoadTemplateData(SerializerLib.LoadPath(  (GlobalFuntion.strLocal).ToString()));
        }
        else
        {
            return LoadTemplateData(SerializerLib.Load("TemplateData"));
        }
    }
    
    public static bool LoadTemplateData(byte[] templateData)
    {
        // s_bLoaded is never reset here, so template data is accepted only once.
        if (IsLoaded() == true)
        {
            Debug.LogWarning("TemplateData is already load.");
            return false;
        }
        
        if (templateData == null)
        {
            Debug.LogError("TemplateData is null");
            return false;
        }
        
        // The manager is created here or in the language loader, whichever runs first.
        if (GetMethod() == null)
        {
            theManagerData.Instance.Init(new rtDataMethod());
        }
        
        try
        {
            // The third argument is false for template data. The language loader passes true.
            if (theManagerData.Instance.Load(templateData, templateData.Length, false) == false)
            {
                Debug.LogError("TemplateData.bytes Load Error");
                return false;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }

        // Set only after a successful load, so a failed load can be tried again.
        s_bLoaded = true;
        
        return true;
    }


    public static LoadLanguageErrorCode LoadLanguageData(rtDataEnum.TABLE eLanguage, bool bForce = false)
    {
        // Skips the load when a language version is recorded and it is at least the current data
        // version. For example, loaded 3 against data 3 returns ALREADY_LOAD even for a different
        // language, unless bForce is true.
        if ( bForce == false && s_nLoadedLanguageVersion > -1 && s_nLoadedLanguageVersion >= g_dataVersion.language_version)
        {
            return LoadLanguageErrorCode.LL_ERR_ALREADY_LOAD;
        }
        
        if (g_dataVersion.language_version > g_buildDataVersion.language_version)
        {        
            Extentions.Clear(GlobalFuntion.strLocal);
            GlobalFuntion.strLocal.Append(Application.persistentDataPath);
            GlobalFuntion.strLocal.AppendFormat(NONSTOP_LANGUAGE_PATCH_LOCAL, eLanguage.ToString(), g_dataVersion.language_version);
            Debug.Log("Data 로딩 " + string.Format( NONSTOP_LANGUAGE_PATCH_LOCAL, eLanguage.ToString(), g_dataVersion.language_version ));
            // The version is recorded before the bytes are read, so a failure below still counts
            // as loaded for the check above.
            s_nLoadedLanguageVersion = g_dataVersion.language_version;
            byte[] pData = SerializerLib.LoadPath( (GlobalFuntion.strLocal.ToString()));
            // If the downloaded file for the requested language is missing, the English file of
            // the same version is tried. If that is also missing, the byte overload returns
            // LL_ERR_DATA_IS_NULL.
            if( pData == null ) {
                eLanguage = rtDataEnum.TABLE.LanguageEnglish;
                Extentions.Clear(GlobalFuntion.strLocal);
                GlobalFuntion.strLocal.Append(Application.persistentDataPath);
                GlobalFuntion.strLocal.AppendFormat(NONSTOP_LANGUAGE_PATCH_LOCAL, eLanguage.ToString(), g_dataVersion.language_version);
                pData = SerializerLib.LoadPath( (GlobalFuntion.strLocal.ToString()));
            }
            return LoadLanguageData( pData, eLanguage);
        }

        // The build path records the build's language version, which the skip check above then
        // compares.
        s_nLoadedLanguageVersion = g_buildDataVersion.language_version;
        return LoadLanguageData( FileLoadLanguageData( ref eLanguage), eLanguage);
    }

    /// <summary>
    /// eLanguage is passed by ref so the caller sees the switch to English when falling back. The
    /// switched value is then loaded and stored through LanguageCode.Set.
    /// </summary>
    private static byte[] FileLoadLanguageData(ref rtDataEnum.TABLE eLanguage){
        byte[] templateDataLanguage = SerializerLib.Load( GetLanguageFileName(eLanguage) );
        if( templateDataLanguage == null)
        {
            templateDataLanguage = SerializerLib.Load( GetLanguageFileName(rtDataEnum.TABLE.LanguageEnglish) );
            eLanguage = rtDataEnum.TABLE.LanguageEnglish;
        }
        return templateDataLanguage;
    }

    /// <summary>
    /// Maps a table to a bundled resource name. Tables not listed, such as LanguageEnglish or None,
    /// map to the English file.
    /// </summary>
    private static string GetLanguageFileName(rtDataEnum.TABLE eLanguage){
        string strFileName = string.Empty;
        if (eLanguage == rtDataEnum.TABLE.LanguageKorean)
        {
            strFileName = "TemplateData_LanguageKorean";
        }
        else if(eLanguage == rtDataEnum.TABLE.LanguageJapan)
        {
            strFileName = "TemplateData_LanguageJapan";
        }
        else if (eLanguage == rtDataEnum.TABLE.LanguageChinaSim)
        {
            strFileName = "TemplateData_LanguageChinaSim";
        }
		else if (eLanguage == rtDataEnum.TABLE.LanguageChinaTrad)
		{
            strFileName = "TemplateData_LanguageChinaTrad";
        }
		else if (eLanguage == rtDataEnum.TABLE.LanguageRussia)
		{
			strFileName = "TemplateData_LanguageRussia";
        }
		else if (eLanguage == rtDataEnum.TABLE.LanguageIndonesia)
		{
			strFileName = "TemplateData_LanguageIndonesia";
        }
		else if (eLanguage == rtDataEnum.TABLE.LanguageVietnam)
		{
			strFileName = "TemplateData_LanguageVietnam";
        }
        else {
            strFileName = "TemplateData_LanguageEnglish";
        }
        return strFileName;

    }

    public static LoadLanguageErrorCode LoadLanguageData(byte[] cubeDataLanguage, rtDataEnum.TABLE eLanguage)
    {
        // With no manager, GetLanguage returns None, so this check only stops a request for None.
        if (GetLanguage() == eLanguage)
        {
            Debug.LogWarning("TemplateDataLanguage is already loaded.");
            return LoadLanguageErrorCode.LL_ERR_ALREADY_LOAD;
        }
        
        if (cubeDataLanguage == null)
        {
            Debug.LogError("TemplateDataLanguage is null");
            return LoadLanguageErrorCode.LL_ERR_DATA_IS_NULL;
        }
        
        if (GetMethod() == null)
        {
            theManagerData.Instance.Init(new rtDataMethod());
        }

        // The stored language code changes before the load, so it stays changed even if Load
        // returns false.
        LanguageCode.Set( eLanguage );
        
        if (theManagerData.Instance.Load(cubeDataLanguage, cubeDataLanguage.Length, true) == false)
        {       
            Debug.LogError("TemplateData_Language Load Error");
            return LoadLanguageErrorCode.LL_ERR_MGR_LOAD_FAIL;
        }
        
        // The active language is switched only after the load succeeds.
        SetLanguage(eLanguage);

        return LoadLanguageErrorCode.LL_ERR_SUCCESS;
    }
    
    /// <summary>
    /// Used as "key".ToLocalize(). Before the manager exists, it returns the key itself.
    /// </summary>
    public static string ToLocalize(this string strKey)
    {
        if (GetMethod() != null)
        {
            return GetMethod().GetLanguageByKey(strKey);
        }
        
        return strKey;
    }

    public static Font GetFont()
    {
        // Looks up the "Font_Eng" UI prefab once and caches it. If the ResourceManager or the
        // prefab is missing, the lookup is tried again on the next call.
        if (g_font == null && UnitySingleton<ResourceManager>.Instance != null)
        {
            GameObject objFont = null;
            objFont = UnitySingleton<ResourceManager>.Instance.GetUIPrefab("Font_Eng");
            
            if (objFont != null)
            {
                g_font = objFont.GetComponent<UIFont>();
            }
        }

        if (g_font != null)
        {
            // Returns the UIFont's dynamic font, not the UIFont itself.
            return g_font.dynamicFont;
        }
        
        return null;
    }

    /// <summary>
    /// If the resource is missing, g_buildDataVersion keeps its defaults.
    /// </summary>
    public static void LoadBuildDataVersion() {
        TemplateDataVersion version = new TemplateDataVersion();
        byte[] bytes = SerializerLib.Load(strBuildDataVersionName);
        if (bytes != null)
        {
            SerializerLib.LoadToBinary(version, bytes, true);
            g_buildDataVersion.ParsingData(version.m_strVersion);
        }
    }
    
    public static void LoadDataVersion()
    {
        string strVersion = PlayerPrefs.GetString("TempDataVer");
        
        // On a first run there is no PlayerPrefs value, so the version is read from
        // TempDataVer.bytes under persistentDataPath.
        if (strVersion == String.Empty)
        {
            Extentions.Clear(GlobalFuntion.strLocal);
            GlobalFuntion.strLocal.Append(Application.persistentDataPath);
            GlobalFuntion.strLocal.Append(strDataVersionName);
            TemplateDataVersion version = new TemplateDataVersion();
            bool isFirstLoad = SerializerLib.LoadToBinary((GlobalFuntion.strLocal).ToString(), version, true);
            g_dataVersion.ParsingData(version.m_strVersion);
        }
        else
        {
            g_dataVersion.ParsingData(strVersion);
        }
        
        // After the file read, the version is saved, so later runs take the PlayerPrefs branch.
        if (strVersion == String.Empty) {
            SaveDataVersion();
        } 
    }

    public static void SaveDataVersion()
    {
        // The string written here is what LoadDataVersion parses on the next run.
        PlayerPrefs.SetString("TempDataVer", g_dataVersion.version_number);
    }
}
