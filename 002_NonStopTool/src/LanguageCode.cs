/*
 * Keeps the chosen UI language as a SystemLanguage name string in PlayerPrefs under one key and
 * converts between that string and the rtDataEnum language tables. Get fills the key from the
 * device language on the first read. GetToTable runs the stored name through CodeToTable, and
 * Set(TABLE) maps a table back to a name and stores it. m_arrayLanguage lists the tables in order.
 */
using UnityEngine;
using nonstopCommon.Data.Engine;


public static class LanguageCode
{
    private const string PP_KEY = "LanguageCode";
    
    public static string Get()
    {
        // The empty default means a missing key and a stored empty string are handled the same
        // way.
        string code = PlayerPrefs.GetString(PP_KEY, string.Empty);
        if (string.IsNullOrEmpty(code)) 
        {
            // Application.systemLanguage.ToString() gives a name such as "Korean". It is written
            // back at once, so later calls return it even if the device language changes.
            code = Application.systemLanguage.ToString();
            PlayerPrefs.SetString(PP_KEY, code);
        }

        return code;
    }
    
    public static rtDataEnum.TABLE GetToTable()
    {
        // For example, a stored "Russian" gives LanguageRussia, and a stored "German" gives
        // LanguageEnglish.
        return CodeToTable(LanguageCode.Get());
    }

    public static void Set(string strCode)
    {
        // The string is stored as given. An empty value is replaced with the system language on
        // the next Get.
        PlayerPrefs.SetString(PP_KEY, strCode);
    }
    
    /// <summary>
    /// Only the listed tables map back to a language name; any other table, including
    /// LanguageJapan, is stored as English.
    /// </summary>
    public static void Set(rtDataEnum.TABLE eTable)
    {
        // English is the starting value, and each branch below overwrites it.
        string strCode = SystemLanguage.English.ToString();
        if (eTable == rtDataEnum.TABLE.LanguageKorean)  {
            strCode = SystemLanguage.Korean.ToString();
        }
        else if( eTable == rtDataEnum.TABLE.LanguageRussia )
        {
            strCode = SystemLanguage.Russian.ToString();
        }
		else if( eTable == rtDataEnum.TABLE.LanguageIndonesia )
		{
			strCode = SystemLanguage.Indonesian.ToString();
		}
		else if (eTable == rtDataEnum.TABLE.LanguageChinaSim)
		{
			strCode = SystemLanguage.ChineseSimplified.ToString ();
		}
		else if (eTable == rtDataEnum.TABLE.LanguageChinaTrad)
		{
			strCode = SystemLanguage.ChineseTraditional.ToString();
		}
		else if (eTable == rtDataEnum.TABLE.LanguageVietnam)
		{
			strCode = SystemLanguage.Vietnamese.ToString();
		}

        Set(strCode);
    }
    
    /// <summary>
    /// Languages without a table here resolve to LanguageEnglish, so Set(CodeToTable(x)) can
    /// overwrite the stored code with "English".
    /// </summary>
    public static rtDataEnum.TABLE CodeToTable(string strCode)
    {
        // The string is converted with the ToEnum extension, and the result is checked against six
        // languages.
        SystemLanguage eLanguageCode = strCode.ToEnum<SystemLanguage>();

        if (eLanguageCode == SystemLanguage.Korean)
        {
            return rtDataEnum.TABLE.LanguageKorean;
        }
        else if( eLanguageCode == SystemLanguage.Russian )
        {
            return rtDataEnum.TABLE.LanguageRussia;
        }
		else if( eLanguageCode == SystemLanguage.Indonesian )
		{
			return rtDataEnum.TABLE.LanguageIndonesia;
		}
		else if( eLanguageCode == SystemLanguage.ChineseSimplified)
		{
			return rtDataEnum.TABLE.LanguageChinaSim;
		}
		else if( eLanguageCode == SystemLanguage.ChineseTraditional )
		{
			return rtDataEnum.TABLE.LanguageChinaTrad;
		}
		else if( eLanguageCode == SystemLanguage.Vietnamese )
		{
			return rtDataEnum.TABLE.LanguageVietnam;
		}
        else {
            return rtDataEnum.TABLE.LanguageEnglish; 
        }
    }

    /// <summary>
    /// Seven tables with English first. LanguageJapan is not in this list, though
    /// NonStopDataManager.GetLanguageFileName has a file name for it.
    /// </summary>
    public static rtDataEnum.TABLE[] m_arrayLanguage = new rtDataEnum.TABLE[] {
        rtDataEnum.TABLE.LanguageEnglish,
        rtDataEnum.TABLE.LanguageKorean,
        rtDataEnum.TABLE.LanguageChinaSim,
        rtDataEnum.TABLE.LanguageChinaTrad,
        rtDataEnum.TABLE.LanguageRussia,
		rtDataEnum.TABLE.LanguageIndonesia,
		rtDataEnum.TABLE.LanguageVietnam,
    };
}
