/*
 * Shop popup that passes its work to UIShopList. Init passes the buy callback down, SetInfo stores
 * the player game info and fills the list, and a language change refills the list from that stored
 * info. RefreshInfo updates the list without new data.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIShop : UIPopUp 
{
    private PlayerGameInfo  m_getPlayerGameInfo;
    
    
    //UI	>>>>>>>>>>>>>>>>>>>>>>>	
    public UILabel          m_labelCategoryName;
    public UIShopList       m_ShopList;        
    //UI	<<<<<<<<<<<<<<<<<<<<<<<

    //Abstract Function	>>>>>>>>>>>>>>>>>>>>>>>
    public override UI_ID               GetPopUIID()                                                                { return UI_ID.UI_SHOP;                             }	//팝업 UI ID 구하기
    //Abstract Function	<<<<<<<<<<<<<<<<<<<<<<<

    //로컬라이즈 =============================================================
    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Shop_Name");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Shop_Buy_Warning");
    }

    //언어 변경 처리
    public override void OnLanguageChange()
    {
        base.OnLanguageChange();

        // Uses the info stored by SetInfo; before SetInfo has run, the list gets null.
        m_ShopList.SetInfo( m_getPlayerGameInfo );
    }
    
    //Init ===================================================================
    public void Init(NonStopEventListenerShopItemDataIntParam buyEvent )
    {
        m_ShopList.Init( buyEvent );
    }
    
    //Set ====================================================================
    public void SetInfo( PlayerGameInfo gameInfo )
    {
        m_getPlayerGameInfo = gameInfo;

        m_ShopList.SetInfo( m_getPlayerGameInfo );
    }

	public override void UpdateAndroidKey( AndroidKeyReult keyState )
	{
		if( AndroidKeyReult.AKR_Back == keyState )
		{			
			// The back key is ignored while a purchase is in progress, so the popup stays open
			// until it ends.
			if( true == UnitySingleton<InAppPurchaserManager>.Instance.IsInAppPurchaserProcess( ) )
				return; //결제 처리중에는 무시
			
			Close( );
		}
	}

    //UIShopList에서 갱신
    public void RefreshInfo()
    {
        m_ShopList.RefreshInfo();
    }



}
