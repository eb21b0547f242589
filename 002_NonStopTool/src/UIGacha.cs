/*
 * Runs the card-draw popup: it deals the drawn items as cards, lays them out, lets the player open
 * them and then shows the follow-up buttons, while a goods bar on top tracks the player's
 * currencies every frame. A Gacha_Phase field orders the steps. SetInfo sets START, the list's
 * layout callback moves START or ONEMORE to OPEN, and Update polls the list during OPEN and moves
 * to DONE once all cards have finished opening. OnClickOneMore passes the stored shop row and
 * count back to the purchase callback given to Init.
 */
using System.Collections.Generic;
using UnityEngine;

using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIGacha : UIPopUp
{
	private enum Gacha_Phase
	{
		GP_GACHA_START,
		GP_GACHA_OPEN,
		GP_GACHA_DONE,
		GP_GACHA_ONEMORE,
	}

	public Transform			m_tranGoods;
	public UIGachaList			m_GachaList;
	public GameObject			m_objOpenStart;
	public GameObject			m_objGoStopStart;
	public GameObject			m_objGoOK;
	public UILabel				m_labelOneMorePayCount;

	private rtDataShop						m_rtShopData;
	private int								m_nShopItemCount;

	protected UIMenuGoods					m_MenuGoods;

	/// <summary>
	/// When true, the finished draw shows only the OK button instead of the open and draw-again
	/// buttons.
	/// </summary>
	private bool							m_bEquipGachaOnlyOne;
	private Gacha_Phase						m_eGachaPhase = Gacha_Phase.GP_GACHA_START;

	private NonStopEventListenerShopItemDataIntParam	OnShopItemBuyEvent;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_GACHA;
	}

	protected override void SetLocalize()
	{
		// 텍스트 셋팅
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize( "$strKey_UI_Gacha" );
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize( "$strKey_UI_AllCheck" );
		m_labelLocalize[2].text = NonStopDataManager.ToLocalize( "$strKey_UI_Cancle" );
		m_labelLocalize[3].text = NonStopDataManager.ToLocalize( "$strKey_UI_Gacha_OneMore" );
		m_labelLocalize[4].text = NonStopDataManager.ToLocalize( "$strKey_UI_OK" );

		// Wires the list's two completion callbacks: the deal ends in OnGachaShuffleEffectDone,
		// and the layout ends in OnGachaEffectDone.
		m_GachaList.Init( new NonStopEventListener(OnGachaShuffleEffectDone), new NonStopEventListener(OnGachaEffectDone) );
	}

	public void Init( NonStopEventListenerShopItemDataIntParam shopItemBuyEvent )
	{
		OnShopItemBuyEvent = shopItemBuyEvent;
	}

	/// <summary>
	/// Starts the deal coroutine and hides all buttons; setting the phase to START lets the later
	/// layout callback enable opening.
	/// </summary>
	public void SetInfo( List<ContentsManager.stGachaItemInfo> listItem, rtDataShop buyShopItem, int nBuyCount, bool bEquipGachaOnlyOne )
	{
		m_rtShopData = buyShopItem;
		m_nShopItemCount = nBuyCount;
		m_bEquipGachaOnlyOne = bEquipGachaOnlyOne;
		RUITools.SetLabelText( m_labelOneMorePayCount, buyShopItem.m_PaymentItemCount );
		CreateGoods();

		StartCoroutine( m_GachaList.SetInfo( listItem ) );
		CloseAllButton();
		m_eGachaPhase = Gacha_Phase.GP_GACHA_START;
	}

	/// <summary>
	/// Creates the goods bar once from the Menu_Goods prefab under m_tranGoods, with a reset local
	/// transform. Later calls return early, and a missing prefab leaves the bar null.
	/// </summary>
	void CreateGoods()
	{
		if( m_MenuGoods != null )
			return;

		GameObject obj = UnitySingleton<ResourceManager>.Instance.GetUIPrefab( "Menu_Goods" );
		if( obj == null )
			return;

		Transform tran = Object.Instantiate( obj.transform ) as Transform;
		tran.parent = m_tranGoods;
		tran.localPosition = Vector3.zero;
		tran.localRotation = Quaternion.identity;
		tran.localScale = Vector3.one;
		
		m_MenuGoods = tran.GetComponent<UIMenuGoods>();
		m_MenuGoods.SetInfo();
			
		UIPanel panel = tran.GetComponent<UIPanel>();
		panel.depth = 202;
	}
	
	void Update()
	{
		// Goods refresh every frame in any phase; only the OPEN phase polls the cards.
		UpdateGoods( UnitySingleton<PlayerGameInfo>.Instance );

		if( m_eGachaPhase != Gacha_Phase.GP_GACHA_OPEN )
			return;

		// The buttons hide as soon as every active card reports IsOpen, and the phase moves on
		// only once IsAllOpened also holds.
		if( m_GachaList.IsAllOpen() )
			CloseAllButton();

		if( m_GachaList.IsAllOpened() )
			OnGachaOpenEffectDone();
	}

	void UpdateGoods( PlayerGameInfo gameInfo )
	{
		UpdateGoods( CommDefine.GOODS_TYPE.GT_GOLD, gameInfo.GetGold() );
		UpdateGoods( CommDefine.GOODS_TYPE.GT_GEM, gameInfo.GetGem() );
		UpdateGoods( CommDefine.GOODS_TYPE.GT_TOKEN, gameInfo.GetToken() );
		UpdateGoods( CommDefine.GOODS_TYPE.GT_MEDAL, gameInfo.GetMedal() );
		UpdateLevelInfo( UnitySingleton<PlayerGameInfo>.Instance.GetPlayerLevel(), UnitySingleton<PlayerGameInfo>.Instance.GetCurExpRate(), UnitySingleton<PlayerGameInfo>.Instance.IsLevelMax() );
	}

	void UpdateGoods( CommDefine.GOODS_TYPE goodsType, double dValue )
	{
		// Skipped while the goods bar has not been created.
		if( m_MenuGoods == null )
			return;

		m_MenuGoods.SetGoods( goodsType, dValue );
	}

	void UpdateLevelInfo( int nLevel, float fRate, bool bMax )
	{
		m_MenuGoods.SetLevelInfo( nLevel, fRate, bMax );
	}

	void OneMoreStart( List<ContentsManager.stGachaItemInfo> listItem )
	{
		CloseAllButton();
		m_GachaList.OneMoreGacha( listItem );
		StartCoroutine( m_GachaList.GachaOneMore() );
	}

	public override void Close()
	{
		base.Close();

		m_eGachaPhase = Gacha_Phase.GP_GACHA_START;
	}

	public void OnClickOpenStart()
	{
		// Flips every unopened card; the buttons stay hidden until Update sees the cards opened.
		StartCoroutine( m_GachaList.GachaOpen() );
		CloseAllButton();
	}

	public void OnClickOneMore()
	{
		// The phase is set before the purchase callback; the deal that follows enables the open
		// buttons again.
		m_eGachaPhase = Gacha_Phase.GP_GACHA_ONEMORE;

		if( OnShopItemBuyEvent != null )
			OnShopItemBuyEvent( m_rtShopData, m_nShopItemCount );
	}

	void OnGachaShuffleEffectDone()
	{
		// The deal has ended, so the grid layout starts, with buttons kept hidden until it
		// finishes.
		StartCoroutine( m_GachaList.GachaStart() );
		
		CloseAllButton();
	}

	void OnGachaEffectDone()
	{
		// The first draw after SetInfo and each draw-again enable the open buttons; other phases
		// keep them hidden.
		if( m_eGachaPhase != Gacha_Phase.GP_GACHA_START && m_eGachaPhase != Gacha_Phase.GP_GACHA_ONEMORE )
			return;
		RUITools.SetActive( m_objOpenStart, true );
		RUITools.SetActive( m_objGoStopStart, false );
		m_GachaList.SelectBlock( false );
		m_eGachaPhase = Gacha_Phase.GP_GACHA_OPEN;
	}

	/// <summary>
	/// Called from Update once all cards are opened; moving the phase to DONE stops Update from
	/// calling it again.
	/// </summary>
	void OnGachaOpenEffectDone()
	{
		if( m_bEquipGachaOnlyOne )
			RUITools.SetActive( m_objGoOK, true );
		else 
		{
			RUITools.SetActive( m_objOpenStart, false );
			RUITools.SetActive( m_objGoStopStart, true );
		}
		m_eGachaPhase = Gacha_Phase.GP_GACHA_DONE;
	}

	void CloseAllButton()
	{
		RUITools.SetActive( m_objOpenStart, false );
		RUITools.SetActive( m_objGoStopStart, false );
		RUITools.SetActive( m_objGoOK, false );
	}
}
