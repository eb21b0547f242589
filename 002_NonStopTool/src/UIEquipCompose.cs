/*
 * Lets the player pick equipment of one grade, put copies into compose slots and start a compose
 * that plays an effect and then shows the resulting item. UIEquipCompose owns the slots, the grade
 * tabs and the cost label. UIEquipComposeList raises SelectEquipComposeItem when a row is picked,
 * and each UIEquipComposeItem row counts how many of its copies sit in slots. Picking a row fills
 * the first empty slot and raises that row's count, tapping a slot empties it and lowers the
 * count, and three filled slots enable the compose button. When ContentsManager returns a result
 * item, a coroutine runs the effects and a reward popup, and the popup's close callback resets the
 * slots and the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;


public class UIEquipCompose : UIPopUp 
{
	/// <summary>
	/// Player data read by every list refresh; SetInfo sets it and must run before any tab click or
	/// refresh.
	/// </summary>
	private PlayerGameInfo			m_getPlayerGameInfo;

	public UIItem[]					m_arrayComposeSlotItem;
	public GameObject[]				m_objComposeSlotEffect;
	public UIButtonEffect			m_btnEquipCompose;
	public UILabel					m_labelEquipComposeCost;
	public UIEquipComposeList		m_EquipItemList;
	public UITabEx[]				m_UITab;
	private UITabEx					m_SelectTab;
	public GameObject				m_objEquipComposeBlock;
	public GameObject				m_objEquipComposeEffect;

	/// <summary>
	/// Grade shown by the list and used to pick the cost row; set from the tab index.
	/// </summary>
	private CommDefine.EQUIP_GRADE	m_eSelectEquipGrade = CommDefine.EQUIP_GRADE.EG_NORMAL;
	/// <summary>
	/// Reused buffer handed to OnStartEquipCompose; it is cleared and refilled on each start.
	/// </summary>
	private List<ItemInfo>			m_listSelectEquipItem = new List<ItemInfo>();


	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_EQUIP_COMPOSE;
	}

	protected override void Awake()
	{
		base.Awake();

		// Row picks from the list come back into SelectEquipComposeItem.
		m_EquipItemList.SetEvent( new NonStopEventListenerUIItemParam(SelectEquipComposeItem));

		// Each slot gets its index as its id, so a tap on it reaches OnClickEquipComposeSlotItem
		// with that index.
		for( int nIndex=0;nIndex<m_arrayComposeSlotItem.Length;nIndex++ )
			m_arrayComposeSlotItem[nIndex].SetInfo( nIndex, string.Empty, new NonStopEventListenerUIListItemBase(OnClickEquipComposeSlotItem), null );
	}

	protected override void SetLocalize()
	{
		// 텍스트 셋팅
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize( "$strKey_UI_EquipCompose_Name" );
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize( "$strKey_UI_EquipCompose_Info" );
		
		m_labelLocalize[2].text = NonStopDataManager.ToLocalize( "$strKey_UI_EquipCompose_Magicpowder_Free" );
	}

	public void SetInfo( PlayerGameInfo gameInfo )
	{
		m_getPlayerGameInfo	= gameInfo;

		// If the first tab is already selected, OnClickTab returns at once; the list update and
		// the slot reset below still run either way.
		OnClickTab( m_UITab[0] );

		m_EquipItemList.UpdateList( m_getPlayerGameInfo, m_eSelectEquipGrade );

		// Hides the input block and every effect that a previous compose may have left on.
		RUITools.SetActive( m_objEquipComposeBlock, false );
		RUITools.SetActive( m_objEquipComposeEffect, false );
		for( int nIndex=0;nIndex<m_objComposeSlotEffect.Length;nIndex++ )
			RUITools.SetActive( m_objComposeSlotEffect[nIndex], false );

		InitEquipComposeSlotItem();
	}

	public void OnClickTab( UITabEx tab )
	{ 
		// A repeated click on the current tab does nothing, so the slots are not cleared.
		if( m_SelectTab == tab )
			return;

		m_SelectTab = tab;

		int nCount = m_UITab.Length;
		for( int nIndex=0;nIndex<nCount;nIndex++ )
		{
			if( m_UITab[nIndex] == tab )
			{
				m_UITab[nIndex].SetSelect( true );
				// Tab order maps onto the grade enum from value 1 upward: tab 0 gives grade value
				// 1, and tab 2 gives value 3.
				m_eSelectEquipGrade = (CommDefine.EQUIP_GRADE)(nIndex + 1);
			}
			else
			{
				m_UITab[nIndex].SetSelect( false );
			}
		}

		InitEquipComposeSlotItem();
	}

	/// <summary>
	/// Rebuilds the list for the current grade, which also zeroes every row's select count, then
	/// empties all slots, disables compose and shows the cost. Slots and row counts are reset
	/// together, so they stay in step.
	/// </summary>
	private void InitEquipComposeSlotItem()
	{
		m_EquipItemList.UpdateList( m_getPlayerGameInfo, m_eSelectEquipGrade );

		for( int nIndex=0;nIndex<m_arrayComposeSlotItem.Length;nIndex++ )
			m_arrayComposeSlotItem[nIndex].SetInfo( null );
		
		m_btnEquipCompose.SetEnable( false );

		// 비용 보여준다.
		Dictionary<int, rtData> rtDataEquipLevelCompose = NonStopDataManager.GetMethod().GetTable( rtDataEnum.TABLE.EquipCompose );
		// Takes the cost from the first EquipCompose table row whose grade matches; if no row
		// matches, the label keeps its earlier text.
		foreach( KeyValuePair<int, rtData> rtData in rtDataEquipLevelCompose )
		{
			rtDataEquipCompose rtDataEquipLevel = (rtDataEquipCompose)rtData.Value;
			if( m_eSelectEquipGrade != rtDataEquipLevel.m_Grade )
				continue;

			RUITools.SetLabelText( m_labelEquipComposeCost, rtDataEquipLevel.m_nCost );
			break;
		}
	}

	private void UpdateEquipComposeEnable()
	{
		int nCount = 0;
		for( int nSlot=0;nSlot<m_arrayComposeSlotItem.Length;nSlot++ )
		{
			if( m_arrayComposeSlotItem[nSlot].GetItemInfo() != null )
				nCount++;
		}

		// Compose needs at least three filled slots: 2 filled keeps the button disabled, and 3
		// enables it.
		m_btnEquipCompose.SetEnable( nCount >= 3 );
	}

	/// <summary>
	/// Puts the picked row's item into the first empty slot, so the same ItemInfo can fill several
	/// slots, one per owned copy. With an item count of 2 and a select count of 2, a third pick
	/// shows the add error instead. When every slot is full, the slot error is shown.
	/// </summary>
	void SelectEquipComposeItem( UIItem selectItem )
	{
		if( selectItem == null || selectItem.GetItemInfo() == null )
			return;

		for( int nIndex=0;nIndex<m_arrayComposeSlotItem.Length;nIndex++ )
		{
			if( m_arrayComposeSlotItem[nIndex].GetItemInfo() == null )
			{
				UIEquipComposeItem EquipComposeItem = (UIEquipComposeItem)selectItem;
				if( selectItem.GetItemInfo().GetItemCount() <= EquipComposeItem.GetSelectCount() )
				{
					stMessageData messageData = MessageData.CreateMessageStringData( NonStopDataManager.ToLocalize("$strKey_UI_EquipCompose_Add_Error"));
					PopUpManager.Instance.OpenMessageBox(messageData);
					return;
				}

				m_arrayComposeSlotItem[nIndex].SetInfo( selectItem.GetItemInfo() );
				EquipComposeItem.AddSelectCount();

				UpdateEquipComposeEnable();
				UnitySingleton<AudioManager>.Instance.SoundPlay("FX_Synthesis_Equip");
				return;
			}
		}

		stMessageData slotMessageData = MessageData.CreateMessageStringData( NonStopDataManager.ToLocalize("$strKey_UI_EquipCompose_Slot_Error"));
		PopUpManager.Instance.OpenMessageBox(slotMessageData);
	}

	/// <summary>
	/// Empties slot n and lowers the select count on the list row that holds the same ItemInfo. An
	/// n outside the slot range changes nothing but still refreshes the button. Always returns
	/// null.
	/// </summary>
	public UIListItemBase OnClickEquipComposeSlotItem(int n)
	{
		for( int nIndex=0;nIndex<m_arrayComposeSlotItem.Length;nIndex++ )
		{
			if( nIndex == n )
			{
				// 리스트에 처리가된 장비 빼기
				m_EquipItemList.SubSelectItem( m_arrayComposeSlotItem[nIndex].GetItemInfo() );

				m_arrayComposeSlotItem[nIndex].SetInfo( null );
				break;
			}
		}

		UpdateEquipComposeEnable();

		return null;
	}

	public void OnClickStartEquipCompose()
	{
		// 버튼 활성화 체크
		if( m_btnEquipCompose.IsEnable() == false )
		{
			stMessageData messageData = MessageData.CreateMessageStringData( "합성 아이템 개수가 부족합니다." );
			PopUpManager.Instance.OpenMessageBox( messageData );
			return;
		}

		m_listSelectEquipItem.Clear();
		// Adds one entry per slot in slot order; an empty slot adds null.
		for( int n=0;n<m_arrayComposeSlotItem.Length;n++ )
			m_listSelectEquipItem.Add( m_arrayComposeSlotItem[n].GetItemInfo() );

		ItemInfo resultEquipItemInfo = UnitySingleton<ContentsManager>.Instance.OnStartEquipCompose( m_listSelectEquipItem );
		// With no result item the screen stays as it is and no effect plays.
		if( resultEquipItemInfo == null )
			return;

		// Blocks input from here until the coroutine hides the block again.
		RUITools.SetActive( m_objEquipComposeBlock, true );

		StartCoroutine( ShowEquipComposeEffect( resultEquipItemInfo ) );
	}

	/// <summary>
	/// Slot effects start at 0 s, the main effect at 1.2 s and the reward popup at 3.7 s, after
	/// which all effects and the block are hidden. The slots stay filled until the popup's callback
	/// runs OnDoneEquipComposeEffect.
	/// </summary>
	IEnumerator ShowEquipComposeEffect( ItemInfo resultEquipItemInfo )
	{
		RUITools.SetActive( m_objEquipComposeBlock, true );
		
		// Effect 실행
		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_Synthesis_start");
		for( int nIndex=0;nIndex<m_objComposeSlotEffect.Length;nIndex++ )
			RUITools.SetActive( m_objComposeSlotEffect[nIndex], true );

		yield return new WaitForSeconds( 1.2f );
		RUITools.SetActive( m_objEquipComposeEffect, true );

		yield return new WaitForSeconds( 2.5f );

		// 결과 팝업 띄움
		UIBaseReward equipComposeReward = (UIBaseReward)PopUpManager.Instance.OpenPopUpUI( UI_ID.UI_BASE_REWARD, false );
		// strLocal is a shared builder, so it is cleared first and its text is read with ToString
		// before anything else reuses it.
		Extentions.Clear( GlobalFuntion.strLocal );
		GlobalFuntion.strLocal.AppendFormat( NonStopDataManager.ToLocalize("$strKey_UI_EquipCompose_Complete"), NonStopDataManager.ToLocalize(resultEquipItemInfo.GetItemName()));
		equipComposeReward.SetInfo( resultEquipItemInfo, 1, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString() );
		equipComposeReward.SetEvent( new NonStopEventListener(OnDoneEquipComposeEffect) );
		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_Synthesis_Success");

		RUITools.SetActive( m_objEquipComposeBlock, false );
		RUITools.SetActive( m_objEquipComposeEffect, false );
		for( int nIndex=0;nIndex<m_objComposeSlotEffect.Length;nIndex++ )
			RUITools.SetActive( m_objComposeSlotEffect[nIndex], false );
	}

	void OnDoneEquipComposeEffect()
	{
		InitEquipComposeSlotItem();
	}
}

/// <summary>
/// Row in the compose list that shows the owned count against the enchant count needed for the
/// item's grade and level, plus a badge for copies placed in slots.
/// </summary>
public class UIEquipComposeItem : UIItem
{
	public UIProgressBar	m_progressCount;
	private int				m_nItemTargetCount;

	public UISprite			m_spriteSelectCount;
	public UILabel			m_labelSelectCount;
	private int				m_nSelectCount=0;

	public override void SetInfo( ItemInfo itemInfo )
	{
		// The target is set before SetItemCount because the label and the bar both use it.
		base.SetInfo( itemInfo );

		// 강화 필요 아이템 개수
		SetItemTargetCount( itemInfo.GetEquipGrade(), itemInfo.GetItemLevel() );

		// 아이템 개수 표시
		SetItemCount( itemInfo.GetItemCount() );
	}

	void SetItemTargetCount( CommDefine.EQUIP_GRADE eGrade, int nLevel )
	{
		rtDataEquipEnchant rtData = ItemManager.GetEquipEnchantData( eGrade, nLevel );
		m_nItemTargetCount = rtData.m_EnchantCount;
	}

	/// <summary>
	/// Writes "count/target" and fills the bar with their ratio: 3 owned against a target of 5
	/// shows "3/5" and 0.6.
	/// </summary>
	public override void SetItemCount( double dCount, bool bMeasure = false, bool bPlus = false )
	{
		RUITools.SetActive( m_labelItemCount, true );
		Extentions.Clear( GlobalFuntion.strLocal );
		GlobalFuntion.strLocal.Append( TelrariaFuntion.PositionalNumber( dCount ));
		GlobalFuntion.strLocal.Append( "/" );
		GlobalFuntion.strLocal.Append( TelrariaFuntion.PositionalNumber( m_nItemTargetCount ));
		RUITools.SetLabelText( m_labelItemCount, GlobalFuntion.strLocal );

		if( m_progressCount != null )
			m_progressCount.value = (float)(dCount / m_nItemTargetCount);
	}

	public void InitSelectCount()
	{
		m_nSelectCount = 0;
		UpdateSelectCount();
	}

	public void UpdateSelectCount()
	{
		// The badge is fully transparent at zero and opaque once any copy is selected.
		RUITools.SetAlpha( m_spriteSelectCount, (m_nSelectCount>0)? 1.0f : 0.0f );
		RUITools.SetLabelText( m_labelSelectCount, m_nSelectCount );
	}

	public void AddSelectCount()
	{
		m_nSelectCount++;
		UpdateSelectCount();
	}

	/// <summary>
	/// Clamps at zero, so extra removals leave the count at 0.
	/// </summary>
	public void DelSelectCount()
	{
		m_nSelectCount--;
		if( m_nSelectCount < 0 )
			m_nSelectCount = 0;
	
		UpdateSelectCount();
	}

	public int GetSelectCount()
	{
		return m_nSelectCount;
	}
}
