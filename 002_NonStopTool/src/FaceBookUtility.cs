/*
 * Declares a plain holder for a Facebook user's id, name, picture URL and loaded texture, plus an
 * empty Facebook singleton.
 */
using UnityEngine;


public class FacebookUserInfo
{
	public string		m_strID;
	public string		m_strName;
	public string		m_strPictureUrl;
	public Texture		m_texPicture;
}

//---------------------------------------------------------------------
// Facebook 매니저
//---------------------------------------------------------------------
public class FacebookManager : UnitySingleton<FacebookManager>
{	

}
