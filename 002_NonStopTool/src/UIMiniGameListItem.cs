/*
 * A list entry for one mini game. It shows the localized name and icon, and shows either the info
 * object or the closed object depending on bClose. The play button passes the stored data back to
 * the callback, but only after SetInfo has supplied both the data and the callback.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIMiniGameListItem : UIListItemBase 
{
	rtDataMiniGame m_rtMiniGameData;
	public UILabel m_labelMiniGameName;
	public UITexture m_textureMiniGameIcon;
	public GameObject m_objInfo;
	public GameObject m_objClose;

	NonStopEventListenerMiniGameDataParam OnPlayEvent;

	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize( "$strKey_UI_MiniGame_Play" );
	}

	public void SetInfo( rtDataMiniGame miniGameData, NonStopEventListenerMiniGameDataParam playEvent, bool bClose )
	{
		m_rtMiniGameData = miniGameData;
		OnPlayEvent = playEvent;

		RUITools.SetLabelText( m_labelMiniGameName, NonStopDataManager.ToLocalize( miniGameData.m_MiniGameName ) );
		m_textureMiniGameIcon.mainTexture = UnitySingleton<ResourceManager>.Instance.GetTexture( miniGameData.m_MiniGameIconName );
		RUITools.SetActive( m_objInfo, !bClose );
		RUITools.SetActive( m_objClose, bClose );
	}

	public void OnClickPlay()
	{
		if( OnPlayEvent != null )
		{
			OnPlayEvent( m_rtMiniGameData );
		}
	}
}
