/*
 * Runs the card mini game over 19 pooled items. Items 0–15 are play cards and the last three act
 * as pick cards. SetInfo deals all 19 in a row, and StartCardGame fades out the pick cards and
 * scatters the play cards. OpenNonSelectCardGame then reveals unopened play cards with leftover
 * data, while StartSelectPick and OpenNonSelectPickCard handle the pick trio. ReStartCardGame
 * lines everything up again. Each coroutine indexes from m_listItem.Count, so the index math
 * depends on exactly 19 items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using nonstopCommon;
using nonstopCommon.Data;

public class UIMiniGameCardList : UIListBase
{
	/// <summary>
	/// Scratch lists shared by the coroutines; each coroutine clears them before use.
	/// </summary>
	List<rtDataCardGame> m_listTempCard = new List<rtDataCardGame>();
	List<rtDataCardGame> m_listTempCard2 = new List<rtDataCardGame>();
	/// <summary>
	/// Goes true only after all 19 cards have been dealt.
	/// </summary>
	public bool m_bCardReady;
	/// <summary>
	/// Highest depth seen while dealing; ChangeCardDepth raises an opened card to it.
	/// </summary>
	int m_nMaxCardDepth;
	Fader m_faderAlpha = new Fader();
	/// <summary>
	/// Scatter targets for the 16 play cards, read as index 15-i, so card 15 lands at the first
	/// entry and card 0 at the last.
	/// </summary>
	Vector2[] m_vecCardPos = {
								new Vector2(50, -48),
								new Vector2(268, 171),
								new Vector2(-271, 246),
								new Vector2(-255, 403),
								new Vector2(-132, -49),
								new Vector2(227, 268),
								new Vector2(-130, 245),
								new Vector2(177, 413),
								new Vector2(58, 271),
								new Vector2(-48, 398),
								new Vector2(-273, -91),
								new Vector2(-264, 81),
								new Vector2(285, -98),
								new Vector2(163, 79),
								new Vector2(24, 177),
								new Vector2(-52, 78),
	};

	/// <summary>
	/// Deals one card every 0.2s with a sound, about 3.8s for 19. Existing items are reused by
	/// index and missing ones created. CreateItem advances nIndex through ref, so the reuse branch
	/// increments it itself to keep both paths on the same index.
	/// </summary>
	public IEnumerator SetInfo()
	{
		AllHide();
		m_bCardReady = false;
		RePosition();

		float fPosGab_X = 0;
		float fPosGab_Y = 0;
		int nIndex = 0;
		for( int i = 0; i < 19; i++ )
		{
			UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( nIndex );
			if( cardItem == null )
			{
				cardItem = (UIMiniGameCardItem)CreateItem( nIndex.ToString(), ref nIndex, ref fPosGab_X, ref fPosGab_Y );
			}
			else
			{
				RUITools.SetActive( cardItem, true );
				nIndex++;
			}

			cardItem.SetInfo();

			if( m_nMaxCardDepth < cardItem.GetDepth() )
			{
				m_nMaxCardDepth = cardItem.GetDepth();
			}

			UnitySingleton<AudioManager>.Instance.SoundPlay( "FX_root_card" );

			yield return new WaitForSeconds( 0.2f );
		}

		m_bCardReady = true;
	}

	/// <summary>
	/// Lays the dealt row out horizontally: only X advances, by one item width per card.
	/// </summary>
	protected override void CalNextItemPosition( ref float fPosGab_X, ref float fPosGab_Y, int nWidth, int nHeight, int nIndex )
	{
		fPosGab_X += nWidth;
	}

	/// <summary>
	/// Closes each card before deactivating it, so reused cards come back face down.
	/// </summary>
	void AllHide()
	{
		int nCardCount = m_listItem.Count;

		for( int i = 0; i < nCardCount; i++ )
		{
			UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
			cardItem.CloseCard();
			RUITools.SetActive( GetItem( i ), false );
		}
	}

	/// <summary>
	/// Moves the opened card to the top depth and shifts down by one every other card that sat
	/// above its old depth, which keeps depths packed. Example: depths 1–5 and max 5, opening the
	/// card at 2 sets it to 5, and the cards at 3, 4 and 5 become 2, 3 and 4.
	/// </summary>
	public void ChangeCardDepth( UICardItem openCard )
	{
		int nBeforeDepth = openCard.GetDepth();
		openCard.SetDepth( m_nMaxCardDepth );

		int nCardCount = m_listItem.Count;
		for( int i = 0; i < nCardCount; i++ )
		{
			UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
			int nDepth = cardItem.GetDepth();
			if( nDepth > nBeforeDepth && cardItem != openCard )
			{
				cardItem.SetDepth( nDepth - 1 );
			}
		}
	}

	/// <summary>
	/// Lifts the last three items by 250 and centres them 180 apart using slots 0–2, one every
	/// 0.2s, then arms them with the open events.
	/// </summary>
	public IEnumerator StartSelectPick( NonStopEventListenerUICardItemParam openCardEvent, NonStopEventListenerUICardItemParam openedCardEvent )
	{
		int nIndex = 0;
		int nCardCount = m_listItem.Count;
		for( int i = (nCardCount - 1); i >= nCardCount - 3; i-- )
		{
			UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
			Vector3 vPos = cardItem.GetLocalPosition();
			vPos.y += 250;

			vPos.x = TelrariaFuntion.GetPosForCenterSort( 3, nIndex, 180 );

			cardItem.SetMove( vPos, 0.2f );
			cardItem.SetReady();
			cardItem.SetEvent( openCardEvent, null, openedCardEvent );
			nIndex++;
			yield return new WaitForSeconds( 0.2f );
		}
	}

	// 카드 뽑기를 종료했을때 연출
	public IEnumerator OpenNonSelectPickCard( UICardItem selectCard, rtDataCardGame selectPickCard, List<rtDataCardGame> listPickCard, NonStopEventListenerUICardItemParam showGetItemEvent )
	{
		// Collects the pick data other than the chosen entry, compared by reference, to show on
		// the two unchosen pick cards.
		m_listTempCard.Clear();
		int nCardCount = listPickCard.Count;
		for( int i = 0; i < nCardCount; i++ )
		{
			if( selectPickCard == listPickCard[i] )
			{
				continue;
			}

			m_listTempCard.Add( listPickCard[i] );
		}

		yield return new WaitForSeconds( 0.5f );

		// 2개 더 오픈
		nCardCount = m_listItem.Count;
		for( int i = (nCardCount - 1); i >= nCardCount - 3; i-- )
		{
			UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
			if( cardItem == selectCard )
			{
				continue;
			}

			// Each draw is removed after use, so the two cards show different entries.
			rtDataCardGame cardGameData = TelrariaFuntion.Random<rtDataCardGame>( m_listTempCard.ToArray() );
			cardItem.SetSelectCardData( cardGameData );
			cardItem.SetEvent( null, null, null );
			m_listTempCard.Remove( cardGameData );
			cardItem.OpenCard();
		}

		// 오픈 끝날때까지 대기
		bool bAllOpened = false;
		// Polls each frame until all three pick cards, including the selected one, report opened.
		while( !bAllOpened )
		{
			bAllOpened = true;

			nCardCount = m_listItem.Count;
			for( int i = (nCardCount - 1); i >= nCardCount - 3; i-- )
			{
				UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
				if( !cardItem.IsOpened() )
				{
					bAllOpened = false;
					break;
				}
			}

			yield return null;
		}

		yield return new WaitForSeconds( 0.2f );

		if( showGetItemEvent != null )
		{
			showGetItemEvent( selectCard );
		}
	}

	/// <summary>
	/// Fades the three pick cards' alpha from 1 to 0 over 0.2s. Then it sends each play card to its
	/// scatter slot over 1s and wires ChangeCardDepth as the middle event. shuffleDone fires one
	/// second after the cards start moving.
	/// </summary>
	public IEnumerator StartCardGame( NonStopEventListener shuffleDone, NonStopEventListenerUICardItemParam openCardEvent, NonStopEventListenerUICardItemParam openedCardEvent )
	{
		m_faderAlpha.Start( 1, 0, 0.2f, TelrariaMath.EaseType.linear );
		int nCardCount = m_listItem.Count;
		while( m_faderAlpha.IsDoing() )
		{
			m_faderAlpha.Update( Time.deltaTime );

			for( int i = (nCardCount - 1); i >= nCardCount - 3; i-- )
			{
				UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
				cardItem.m_panel.alpha = m_faderAlpha.GetCurValue();
			}

			yield return null;
		}

		// 카드 배치
		nCardCount = m_listItem.Count;
		for( int i = nCardCount - 4; i >= 0; i-- )
		{
			UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );

			Vector3 vPos = m_vecCardPos[15-i];
			// The int overload of Random.Range excludes its max, so offsets run from -10 to 9 and
			// rotations from -90 to 89.
			vPos.y += Random.Range( -10, 10 );
			vPos.x += Random.Range( -10, 10 );
				
			cardItem.SetMove( vPos, 1 );
			cardItem.SetRotation( Random.Range( -90, 90 ), 1 );
			cardItem.SetReady();
			cardItem.SetEvent( openCardEvent, new NonStopEventListenerUICardItemParam( ChangeCardDepth ), openedCardEvent );
		}

		yield return new WaitForSeconds( 1.0f );
		if( shuffleDone != null )
		{
			shuffleDone();
		}
	}

	/// <summary>
	/// After 1s it removes already selected data, matched by Index, and counts the pick cards among
	/// them. It guarantees 3 minus that count pick entries, then fills the pool to 16 minus the
	/// selected count with random draws. Example: 5 selected including 1 pick gives nPickCount 2,
	/// so two pick entries are taken, then 9 random ones are added to reach 11.
	/// </summary>
	public IEnumerator OpenNonSelectCardGame( List<rtDataCardGame> listSelectCard, List<rtDataCardGame> listCard, double dBaseMonsterRewardGold, NonStopEventListener allOpenedEvent )
	{
		yield return new WaitForSeconds( 1.0f );

		int nPickCount = 3;
		m_listTempCard.Clear();
		m_listTempCard2.Clear();

		// 선택한 카드는 제외
		int nCardCount = listCard.Count;
		for( int i = 0; i < nCardCount; i++ )
		{
			bool bExist = false;
			for( int k = 0, kLen = listSelectCard.Count; k < kLen; k++ )
			{
				if( listSelectCard[k].Index == listCard[i].Index )
				{
					if( listSelectCard[k].m_ItemType == CommDefine.CardGameItemType.CGIT_Pick )
					{
						nPickCount--;
					}

					bExist = true;
					break;
				}
			}

			if( bExist == false )
			{
				m_listTempCard.Add( listCard[i] );
			}
		}

		// 뽑기
		for( int i = (m_listTempCard.Count - 1); i >= 0; i-- )
		{
			if( m_listTempCard[i].m_ItemType == CommDefine.CardGameItemType.CGIT_Pick && nPickCount > 0 )
			{
				m_listTempCard2.Add( m_listTempCard[i] );
				m_listTempCard.Remove( m_listTempCard[i] );
				nPickCount--;
			}

			if( nPickCount == 0 )
			{
				break;
			}
		}

		// 남은 아이템은 랜덤으로 담기
		for( int i = m_listTempCard2.Count; i < (16 - listSelectCard.Count); i++ )
		{
			// Draws without removing from m_listTempCard, so the same data can appear more than
			// once.
			m_listTempCard2.Add( TelrariaFuntion.Random<rtDataCardGame>( m_listTempCard.ToArray() ) );
		}

		yield return new WaitForSeconds( 0.5f );

		// 모두 오픈
		nCardCount = m_listItem.Count;
		for( int i = nCardCount - 4; i >= 0; i-- )
		{
			UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
			cardItem.SetEvent( null, new NonStopEventListenerUICardItemParam( ChangeCardDepth ), null );

			// Cards the player already opened keep their data; only unopened cards draw from the
			// pool.
			if( cardItem.IsOpened() )
			{
				continue;
			}

			// Each drawn entry is removed, so every pool entry fills at most one card.
			rtDataCardGame randomCard = TelrariaFuntion.Random<rtDataCardGame>( m_listTempCard2.ToArray() );
			cardItem.SetSelectCardData( randomCard, dBaseMonsterRewardGold );
			m_listTempCard2.Remove( randomCard );
			cardItem.OpenCard();

			yield return new WaitForSeconds( 0.1f );
		}

		// 오픈 끝날때까지 대기
		bool bAllOpened = false;
		// Waits until all 16 play cards report opened before the final event.
		while( !bAllOpened )
		{
			bAllOpened = true;

			nCardCount = m_listItem.Count;
			for( int i = m_listItem.Count - 4; i >= 0; i-- )
			{
				UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
				if( !cardItem.IsOpened() )
				{
					bAllOpened = false;
					break;
				}
			}

			yield return null;
		}

		yield return new WaitForSeconds( 0.2f );
		if( allOpenedEvent != null )
		{
			allOpenedEvent();
		}
	}

	/// <summary>
	/// Resets every card and slides it back into a row at x = i * m_nItemWidth with rotation 0, one
	/// every 0.2s. It then waits until no card is still moving.
	/// </summary>
	public IEnumerator ReStartCardGame()
	{
		int nCardCount = m_listItem.Count;
		float fMoveX = 0;

		for( int i = 0; i < nCardCount; i++ )
		{
			UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );

			Vector3 vPos = Vector3.zero;
			vPos.x = fMoveX;
			cardItem.SetInfo();
			cardItem.SetMove( vPos, 0.2f );
			cardItem.SetRotation( 0, 1 );

			fMoveX += m_nItemWidth;
			yield return new WaitForSeconds( 0.2f );
		}

		// 모두 완료될때까지 대기
		bool bMoving = true;
		while( bMoving )
		{
			bMoving = false;
			for( int i = 0; i < nCardCount; i++ )
			{
				UIMiniGameCardItem cardItem = (UIMiniGameCardItem)GetItem( i );
				if( cardItem.IsMoving() )
				{
					bMoving = true;
					break;
				}
			}

			yield return null;
		}
	}
}
