/*
 * Fills a scrolling list with the player's equipment of one grade, reusing row objects by index
 * and hiding spare ones, and forwards row picks to the listener set by SetEvent. SubSelectItem
 * lowers the select count of the row whose ItemInfo matches a slot that is being emptied.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIEquipComposeList : UIListBase 
{
	private NonStopEventListenerUIItemParam		OnSelectItemEvent;

	public void SetEvent( NonStopEventListenerUIItemParam selectItemEvent )
	{
		OnSelectItemEvent = selectItemEvent; 
	}

	/// <summary>
	/// Keeps only equipment of grade eSortType with a count above zero. nIndex counts the rows
	/// used; CreateItem advances it through ref, and a reused row advances it here.
	/// </summary>
	public void UpdateList( PlayerGameInfo gameInfo, CommDefine.EQUIP_GRADE eSortType )
	{
		float fPosGab_X=0.0f, fPosGab_Y=0.0f;
		int nIndex = 0;
		int nCount = gameInfo.m_listItems.Count;
		for( int i=0;i<nCount;i++ )
		{
			ItemInfo itemInfo = gameInfo.m_listItems[i];
			if( itemInfo.GetItemType() != CommDefine.ITEM_TYPE.IT_EQUIP )
				continue;

			if( itemInfo.GetEquipGrade() != eSortType )
				continue;

			if( itemInfo.GetItemCount() <= 0.0f )
				continue;

			UIEquipComposeItem equipComposeItem = (UIEquipComposeItem)GetItem(nIndex);
			if( equipComposeItem == null )
			{
				equipComposeItem = (UIEquipComposeItem)CreateItem( nIndex.ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y );
			}
			else
			{
				RUITools.SetActive( equipComposeItem, true );
				nIndex++;
			}

			// Resets the select badge before binding, so every refresh starts with no copies
			// selected.
			equipComposeItem.InitSelectCount();
			equipComposeItem.SetInfo( itemInfo );
		}

		// 나머지 비활성화.
		nCount = GetItemCount();
		// Rows past the last used index stay in the list but are hidden.
		for( int i=nIndex;i<nCount;i++ )
		{
			UIListItemBase item = GetItem(i);
			RUITools.SetActive( item, false );
		}

		RePosition();
		m_ScrollView.ResetPosition();
	}

	public override UIListItemBase SelectItemByIndex( int nIndex )
	{
		UIListItemBase item = base.SelectItemByIndex( nIndex );
		if( item != null )
		{
			UIEquipComposeItem equipComposeItem = (UIEquipComposeItem)item;
			if( OnSelectItemEvent != null )
				OnSelectItemEvent( equipComposeItem );
		}
		
		// ScrollBar 활성 갱신.
		m_ScrollView.InvalidateBounds();
		m_ScrollView.RestrictWithinBounds( false );

		return item;
	}

	/// <summary>
	/// Matches by reference and updates only the first matching row; with no match nothing changes.
	/// </summary>
	public void SubSelectItem( ItemInfo itemInfo )
	{
		int nCount = m_listItem.Count;
		for( int n=0;n<nCount;n++ )
		{
			UIEquipComposeItem item = (UIEquipComposeItem)GetItem(n);
			if( item.GetItemInfo() != itemInfo )
				continue;

			item.DelSelectCount();

			// ScrollBar 활성 갱신.
			m_ScrollView.InvalidateBounds();
			m_ScrollView.RestrictWithinBounds( false );

			return;
		}
	}
}
