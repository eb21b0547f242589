/*
 * Card list for the draw popup, laid out left to right, with one coroutine per stage. SetInfo
 * deals the cards in, sliding from the right; GachaStart moves the active cards into rows of three
 * and sets their draw depth; GachaOpen flips the unopened ones. m_bSelectBlock stops taps from
 * opening cards until the popup lifts it, and the two callbacks given to Init report the end of
 * the deal and the end of the layout. Only active card objects take part in the layout and in the
 * IsAllOpen and IsAllOpened checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;

public class UIGachaList : UIListBase 
{
	private List<ContentsManager.stGachaItemInfo>	m_listGachaItem;
	
	private NonStopEventListener					OnGachaShuffleEffectDoneEvent;
	private NonStopEventListener					OnGachaEffectDoneEvent;

	private bool									m_bSelectBlock = true;

	public void Init( NonStopEventListener gachaShuffleEffectDoneEvent, NonStopEventListener gachaEffectDoneEvent )
	{
		OnGachaShuffleEffectDoneEvent = gachaShuffleEffectDoneEvent;
		OnGachaEffectDoneEvent = gachaEffectDoneEvent;
	}

	/// <summary>
	/// Reuses card objects by index and creates missing ones. Each card starts 460 units right of
	/// its place and moves in, 0.2 s apart, so 5 cards take about 1 s before the extra 0.5 s wait
	/// and the callback.
	/// </summary>
	public IEnumerator SetInfo( List<ContentsManager.stGachaItemInfo> listItem )
	{
		AllHide();

		m_bSelectBlock = true;

		m_listGachaItem = listItem;

		float fPosGab_X=0.0f, fPosGab_Y=0.0f;
		int nIndex = 0;
		int iCount = listItem.Count;
		for( int i=0;i<iCount;i++ )
		{
			UIGachaListItem gachaItem = null;
			gachaItem = (UIGachaListItem)GetItem(nIndex);
			if( gachaItem == null )
			{
				gachaItem = (UIGachaListItem)CreateItem( nIndex.ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y );
			}
			else
			{
				RUITools.SetActive( gachaItem, true );
				nIndex++;
			}
		
			gachaItem.SetInfo( listItem[i] );

			Vector3 vStartPos = gachaItem.transform.localPosition;
			vStartPos.x += 460;
			gachaItem.SetMove( vStartPos, gachaItem.transform.localPosition );
			UnitySingleton<AudioManager>.Instance.SoundPlay("FX_root_card");
			yield return new WaitForSeconds( 0.2f );
		}

		// 나머지 비활성화.
		iCount = m_listItem.Count;
		for( int i=nIndex;i<iCount;i++ )
		{
			UIListItemBase item = GetItem(i);
			RUITools.SetActive( item, false );
		}

		yield return new WaitForSeconds( 0.5f );
		
		if( OnGachaShuffleEffectDoneEvent != null )
			OnGachaShuffleEffectDoneEvent();
	}


	/// <summary>
	/// Rebinds new draws onto existing card objects by index without creating or hiding any; draws
	/// beyond the existing objects are skipped.
	/// </summary>
	public void OneMoreGacha( List<ContentsManager.stGachaItemInfo> listItem )
	{
		m_bSelectBlock = true;

		m_listGachaItem = listItem;
		for( int i=0, iCount=listItem.Count;i<iCount;i++ )
		{
			UIGachaListItem gachaItem = null;
			gachaItem = (UIGachaListItem)GetItem(i);
			if( gachaItem != null )
				gachaItem.SetInfo( listItem[i] );
		}
	}

	protected override void CalNextItemPosition( ref float fPosGab_X, ref float fPosGab_Y, int nWidth, int nHeight, int nIndex )
	{
		// Only the x offset grows, by each item's width, so the base layout is a single row.
		fPosGab_X = fPosGab_X + nWidth;	// 오른쪽으로 설정 하기위해.
	}

	public override UIListItemBase SelectItemByIndex( int nIndex )
	{
		// While blocked, a tap returns null and opens nothing.
		if( m_bSelectBlock )
			return null;

		UIGachaListItem gachaItem = (UIGachaListItem)base.SelectItemByIndex(nIndex);
		gachaItem.OpenCard();

		return gachaItem;
	}


	public void SelectBlock( bool bBlock )
	{
		m_bSelectBlock = bBlock;
	}


	int GetActiveItemCount()
	{
		int nActiveCount = 0;
		int nCount = m_listItem.Count;
		for( int i=0;i<nCount;i++ )
		{
			UIListItemBase item = m_listItem[i];
			if( !RUITools.GetActive( item ))
				continue;

			nActiveCount++;
		}

		return nActiveCount;
	}

	/// <summary>
	/// True when every active card reports IsOpen; with no active cards it is true.
	/// </summary>
	public bool IsAllOpen()
	{
		int nCount = m_listItem.Count;
		for( int i=0;i<nCount;i++ )
		{
			UIGachaListItem item = (UIGachaListItem)m_listItem[i];
			if( !RUITools.GetActive( item ))
				continue;

			if( item.IsOpen() == false )
				return false;
		}
		return true;
	}

	public bool IsAllOpened()
	{
		int nCount = m_listItem.Count;
		for( int i=0;i<nCount;i++ )
		{
			UIGachaListItem item = (UIGachaListItem)m_listItem[i];
			if( !RUITools.GetActive( item ))
				continue;

			if( item.IsOpened() == false )
				return false;
		}
		return true;
	}

	/// <summary>
	/// Closes every card, active or not, then puts them back in their list positions.
	/// </summary>
	void AllHide()
	{
		int nCount = m_listItem.Count;
		for( int i=0;i<nCount;i++ )
		{
			UIGachaListItem item = (UIGachaListItem)m_listItem[i];
			item.CloseCard();
		}

		RePosition();
	}

	public IEnumerator GachaOneMore()
	{
		m_bSelectBlock = true;

		AllHide();
		yield return new WaitForSeconds( 0.5f );
		StartCoroutine( GachaStart() );
	}

	/// <summary>
	/// Lays out active cards from the last list item to the first in rows of three: full rows sit
	/// at x -200, 0 and 200, with rows 240 apart going down from fLineStartY. For 5 cards,
	/// fLineStartY is 360 + (4/3)*122 = 482, so indices 0 to 2 go to y 482. The partial row uses x
	/// = -100 + (4 - nIndex)*200, which puts index 3 at 100 and index 4 at -100, both at y 242.
	/// </summary>
	public IEnumerator GachaStart()
	{
		int nIndex = 0;
		int nLineTotalCount = m_listGachaItem.Count/3;
		int nLastRemainCount = m_listGachaItem.Count%3;
		int nCurLineCount = 0;
		float fLineStartY = 360 + (GetActiveItemCount() - 1)/3*122; // 줄 시작위치		

		for( int i=m_listItem.Count-1;i>=0;i-- )
		{
			UIGachaListItem gachaItem = (UIGachaListItem)m_listItem[i];
			if( !RUITools.GetActive( gachaItem ))
				continue;

			nCurLineCount = nIndex/3;

			float fMoveX=0.0f;
			if( nCurLineCount == nLineTotalCount )
				fMoveX = (nLastRemainCount - 1)*-100 + (m_listGachaItem.Count - 1 - nIndex)*200;
			else
				fMoveX = -200 + (nIndex%3)*200;

			float fMoveY = fLineStartY - nCurLineCount*240;
		
			gachaItem.SetMove( new Vector3( fMoveX, fMoveY, 0), 0.2f );
			UnitySingleton<AudioManager>.Instance.SoundPlay("FX_root_card");

			nIndex++;

			yield return new WaitForSeconds( 0.1f );
		}


		
		// 모두 MOVE 될때까지 대기.
		int iCount = m_listItem.Count;
		bool bMoving = false;
		while( bMoving )
		{
			bMoving = false;
			for( int i=0;i<iCount;i++ )
			{
				UIGachaListItem gachaItem = (UIGachaListItem)m_listItem[i];
				if( !RUITools.GetActive( gachaItem ))
					continue;

				if( gachaItem.IsMoving() )
				{
					bMoving = true;
					break;
				}
			}
		}

		nIndex=0;
		// Depth rises from 301 as the loop walks backward, so the first active list item gets the
		// highest depth: with 5 cards, the last gets 301 and the first gets 305.
		for( int i=m_listItem.Count-1;i>=0;i-- )
		{
			UIGachaListItem gachaItem = (UIGachaListItem)m_listItem[i];
			if( !RUITools.GetActive( gachaItem ))
				continue;

			gachaItem.SetDepth( 301 + (nIndex++) );
		}

		yield return new WaitForSeconds( 0.5f );
		
		if( OnGachaEffectDoneEvent != null )
			OnGachaEffectDoneEvent();
	}

	/// <summary>
	/// Flips unopened active cards 0.1 s apart, last list item first, then waits 1.5 s. The popup
	/// detects completion by polling IsAllOpened, not through this coroutine.
	/// </summary>
	public IEnumerator GachaOpen()
	{
		for( int i=m_listItem.Count-1;i>=0;i-- )
		{
			UIGachaListItem gachaItem = (UIGachaListItem)m_listItem[i];
			if( !RUITools.GetActive( gachaItem ))
				continue;
			
			if( gachaItem.IsOpen() )
				continue;

			gachaItem.OpenCard();
	
			yield return new WaitForSeconds( 0.1f );
		}

		// 뒤집기 딜레이.
		yield return new WaitForSeconds( 1.5f );
	}
	
}
