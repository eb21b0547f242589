/*
 * Shows the player's gift list and passes a used gift's coupon string to the reward callback set
 * by SetEvent.
 */
using UnityEngine;

using nonstopCommon;
using nonstopCommon.Data;

public class UIGift : UIPopUp
{
	private PlayerGameInfo						m_getGameInfo;

	public UIGiftList							m_GiftList;

	private NonStopEventListenerStringParam		OnGiftRewardEvent;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_GIFT;
	}

	protected override void SetLocalize()
	{
		// 텍스트 셋팅
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize( "$strKey_UI_Gift_Name" );
	}

	public void SetEvent( NonStopEventListenerStringParam giftRewardEvent )
	{	
		OnGiftRewardEvent = giftRewardEvent; 
	}

	public void SetInfo( PlayerGameInfo gameInfo )
	{
		m_getGameInfo				= gameInfo;

		//기프트 리스트
		m_GiftList.UpdateList( m_getGameInfo.GetGiftList(), new NonStopEventListenerStringParam(SetUseGiftItem) );
	}
	
	/// <summary>
	/// The list is rebuilt from the game info after the callback runs, so it shows any change the
	/// callback made.
	/// </summary>
	void SetUseGiftItem( string strCouponNumber )
	{
		if( OnGiftRewardEvent != null )
			OnGiftRewardEvent( strCouponNumber );

		m_GiftList.UpdateList( m_getGameInfo.GetGiftList(), new NonStopEventListenerStringParam(SetUseGiftItem) );
	}
}
