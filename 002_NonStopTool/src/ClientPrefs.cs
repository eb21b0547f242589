/*
 * Wraps Unity PlayerPrefs so every key is stored under a per-player prefix, because each getter,
 * setter, HasKey and DeleteKey passes its key through ConvertKey first. Setters write and then
 * call PlayerPrefs.Save right away, so each change is flushed at once. Booleans are stored as the
 * ints 1 and 0, and DateTime values as their ToString text, read back with DateTime.Parse.
 */
using UnityEngine;
using System;

public static class ClientPrefs
{
	/// <summary>
	/// Builds "playerKey/key"; with no PlayerGameInfo instance the prefix is empty, so "score"
	/// becomes "/score".
	/// </summary>
	private static string		ConvertKey( string strKey )
	{
		string strUserKey = string.Empty;

		if( UnitySingleton<PlayerGameInfo>.Instance != null )
			strUserKey = UnitySingleton<PlayerGameInfo>.Instance.GetPlayerKey();

		return strUserKey + "/" + strKey;
	}

	public static int		GetInt( string strKey )
	{
		return PlayerPrefs.GetInt( ConvertKey( strKey ) );
	}

	public static int		GetInt( string strKey, int nDefaultValue )
	{
		return PlayerPrefs.GetInt( ConvertKey( strKey ), nDefaultValue );
	}

	public static float		GetFloat( string strKey )
	{
		return PlayerPrefs.GetFloat( ConvertKey( strKey ) );
	}

	public static float		GetFloat( string strKey, float fDefaultValue )
	{
		return PlayerPrefs.GetFloat( ConvertKey( strKey ), fDefaultValue );
	}

	public static string	GetString( string strKey )
	{
		return PlayerPrefs.GetString( ConvertKey( strKey ) );
	}
	
	public static string	GetString( string strKey, string strDefaultValue )
	{
		return PlayerPrefs.GetString( ConvertKey( strKey ), strDefaultValue );
	}

	public static bool		GetBool( string strKey )
	{
		// Any nonzero stored int reads as true; a missing key reads as 0, hence false.
		int nValue = PlayerPrefs.GetInt( ConvertKey( strKey ) );

		return nValue == 0 ? false : true;
	}

	public static bool		GetBool( string strKey, bool bDefaultValue )
	{
		int nDefaultValue = bDefaultValue == true ? 1 : 0;
		int nValue = PlayerPrefs.GetInt( ConvertKey( strKey ), nDefaultValue );

		return nValue == 0 ? false : true;
	}

    public static DateTime GetDateTime( string strKey )
    {
        return GetDateTime( strKey, DateTime.MinValue );
    }

    public static DateTime GetDateTime( string strKey, DateTime defaultValue )
    {
        // The default is turned into text so a missing key parses back to it; both ToString and
        // Parse use the current culture, and DateTime.Parse throws FormatException on text it
        // cannot read.
        string data = GetString( strKey, defaultValue.ToString() );

        DateTime time = DateTime.Parse( data );
        return time;
    }

    public static void		SetInt( string strKey, int nValue )
	{
		PlayerPrefs.SetInt( ConvertKey( strKey ), nValue );
		PlayerPrefs.Save();
	}

	public static void		SetFloat( string strKey, float fValue )
	{
		PlayerPrefs.SetFloat( ConvertKey( strKey ), fValue );
		PlayerPrefs.Save();
	}

	public static void		SetString( string strKey, string strValue )
	{
		PlayerPrefs.SetString( ConvertKey( strKey ), strValue );
		PlayerPrefs.Save();
	}

	public static void		SetBool( string strKey, bool bValue )
	{
		int nValue = bValue == true ? 1 : 0;
		PlayerPrefs.SetInt( ConvertKey( strKey ), nValue );
		PlayerPrefs.Save();
	}

    public static void SetDateTime( string strKey, DateTime time )
    {
        // Goes through SetString, which adds the key prefix and saves.
        SetString( strKey, time.ToString() );
    }

	public static bool		HasKey( string strKey )
	{
		return PlayerPrefs.HasKey( ConvertKey( strKey ) );
	}

	public static void		Save()
	{
		PlayerPrefs.Save();
	}

	public static void		DeleteKey( string strKey )
	{
		PlayerPrefs.DeleteKey( ConvertKey( strKey ) );
	}
}
