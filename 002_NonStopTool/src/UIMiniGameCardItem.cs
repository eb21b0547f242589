/*
 * A card in the mini game that shows either a pick bonus or a reward item. SetInfo returns it to a
 * blank state, and SetSelectCardData binds one rtDataCardGame and picks the display. The overrides
 * for flip rotation, open effects and front image all read that bound data, so SetSelectCardData
 * must run before the card is opened.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;

public class UIMiniGameCardItem : UICardItem
{
	public UILabel m_labelPickCount;
	public GameObject m_objBlack;

	/// <summary>
	/// Bound card data, which stays null until SetSelectCardData runs; OpenItem and
	/// GetCardFrontImageName dereference it.
	/// </summary>
	rtDataCardGame m_CardGameData;
	/// <summary>
	/// Marks a card the player chose: it hides the black overlay and turns on the open effects.
	/// </summary>
	bool m_bSelect;

	/// <summary>
	/// Restores the card's panel alpha to 1 here because StartCardGame fades the three pick cards
	/// to 0 and the next round reuses them.
	/// </summary>
	public void SetInfo()
	{
		SetCardInfo();

		RUITools.SetLabelText( m_labelPickCount, string.Empty );
		m_bReady = false;
		RUITools.SetActive( m_objBlack, false );

		m_panel.alpha = 1;		// 1로 초기화
	}

	/// <summary>
	/// Pick cards show "+rate" in the pick label and hide the item count. Item cards show the
	/// linked reward item with a scaled count. Unselected cards keep the black overlay, so revealed
	/// leftovers look dimmed.
	/// </summary>
	public void SetSelectCardData( rtDataCardGame cardGameData, double dBaseMonsterRewardGold = 1f, bool bSelect = false )
	{
		m_CardGameData = cardGameData;
		double dRate = cardGameData.m_dValue;
		m_bSelect = bSelect;

		if( m_CardGameData.m_ItemType == CommDefine.CardGameItemType.CGIT_Pick )
		{
			SetData( null );
			GlobalFuntion.strLocal.Clear();
			GlobalFuntion.strLocal.AppendFormat( "+{0}", dRate );
			RUITools.SetLabelText( m_labelPickCount, GlobalFuntion.strLocal );
			RUITools.SetActive( m_labelItemCount, false );
		}
		else if( m_CardGameData.m_ItemType == CommDefine.CardGameItemType.CGIT_Item )
		{
			SetData( m_CardGameData.linkRewardItem.GetData() );
			// Scales the count by the base gold and drops the fraction: a rate of 2.5 with base 3
			// gives 7.5, which becomes 7.
			dRate = System.Math.Truncate( dRate * dBaseMonsterRewardGold );
			SetItemCount( dRate, true, true );
		}

		RUITools.SetActive( m_objBlack, !bSelect );
	}

	protected override void OpenItem()
	{
		base.OpenItem();

		// 패 돌림
		if( m_CardGameData.m_ItemType == CommDefine.CardGameItemType.CGIT_Pick )
		{
			// Pick cards end the flip turned 180° on Y, and any other card is reset to 0.
			m_spriteBG.transform.localRotation = Quaternion.Euler( 0, 180f, 0 );
		}
		else
		{
			m_spriteBG.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
		}
	}

	public void SetReady()
	{
		m_bReady = true;
	}

	public rtDataCardGame GetCardData()
	{
		return m_CardGameData;
	}

	protected override string GetOpenEffectName()
	{
		// Only selected cards get effects; the empty name leaves others without one.
		return m_bSelect ? "FX_UI_minigame_card_select" : string.Empty;
	}

	protected override string GetOpenedEffectName()
	{
		return m_bSelect ? "FX_UI_minigame_Sucsess" : string.Empty;
	}

	protected override string GetCardFrontImageName()
	{
		if( m_CardGameData.m_ItemType == CommDefine.CardGameItemType.CGIT_Pick )
		{
			return "Card_Minigame_03";
		}

		return "Card_Minigame_02";
	}

	protected override string GetCardBackImageName()
	{
		return "Card_Minigame_01";
	}
}
