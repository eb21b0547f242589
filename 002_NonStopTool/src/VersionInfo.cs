/*
 * Holds the data version numbers. Decoding a JSON manifest reads the store address and the Android
 * version string, and ParsingData splits that dotted string into season, store, language and
 * template numbers. PatchManager compares these fields across its server, stored and built-in
 * copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersionInfo : SerializerJson
{
    public APP_TYPE app_type;
    public int language_version;
    public int tempate_version;          //!< 템플릿 버전
    public int season_version = 1;
    public int store_version = 1;
	
    public string version_number = string.Empty;		//!<  1.01.001.006.0001  다섯자리 (버전.시즌버전.스토어버전.언어.템플릿)
	
	public string url_store = string.Empty;

    protected string KEY_ANDROID_VERSION = "nonstop_android_version";
    protected string KEY_IOS_VERSION = "nonstop_ios_version";
    protected string KEY_PLAYSTORE_URL = "playstore_url";
    protected string KEY_APPSTORE_URL = "appstore_url";

    public VersionInfo()
    {
        version_number = "a.01.001.000.0000";
    }

    /// <summary>
    /// Fails if the base decoder fails. A default store address is set before the lookup, so a
    /// manifest without that key keeps the default.
    /// </summary>
    protected override bool JsonDecode(string strDecoder)
    {
        if (false == base.JsonDecode(strDecoder))
            return false;

        string androidVersion = KEY_ANDROID_VERSION;
        string androidUrl = KEY_PLAYSTORE_URL;
		
		url_store = "market://details?id=com.dranefen.infinityaliver4";
		GetJsonObejctValue(androidUrl, ref url_store);
		
		
		string strVearsion = string.Empty;
        GetJsonObejctValue(androidVersion, ref strVearsion);
		
		return ParsingData(strVearsion);
    }
	
	
	/// <summary>
	/// An empty string returns false and leaves every field unchanged. Otherwise the string is
	/// stored and split on dots. For 1.01.001.006.0001 this gives season 1, store 1, language 6 and
	/// template 1, and the first part is kept only inside version_number.
	/// </summary>
	public virtual bool ParsingData(string strPatchData)
	{
		if (strPatchData == string.Empty)
            return false;


        version_number = strPatchData;
        app_type = APP_TYPE.APP_ANDROID;

        app_type = APP_TYPE.APP_ANDROID;
		
        List<int> listVersion = new List<int>();
        TelrariaFuntion.ParsingStringSpitToInt(listVersion, version_number, '.');

		season_version = listVersion[1];
        store_version = listVersion[2];
        language_version = listVersion[3];
        tempate_version = listVersion[4];

        return true;
	}
}
