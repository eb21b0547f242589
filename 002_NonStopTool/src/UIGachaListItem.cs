/*
 * Binds one drawn item to a card, showing its count only when above 1, then sets the card image.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;


public class UIGachaListItem : UICardItem
{
	public void SetInfo( ContentsManager.stGachaItemInfo itemInfo )
	{
		SetData( itemInfo.m_ItemData );

		// 개수
		if( itemInfo.m_dCount > 1)
			SetItemCount( itemInfo.m_dCount, false, true );

		// 카드 이미지 셋팅.
		SetCardInfo();
	}
}
