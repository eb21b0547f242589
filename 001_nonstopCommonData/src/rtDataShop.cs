/*
 * A Shop table record for one shop entry: display strings, a category, flags, an account level
 * requirement, three item links each paired with a count, a buy limit and market product fields.
 * EncodeDecode codes every value field but none of the links. Its order differs from declaration
 * order: the buy limit comes right after the three counts and before the market ID. Encoding and
 * decoding share this one sequence, so a new field must be placed in EncodeDecode at the position
 * it is meant to occupy, not merely declared.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.Shop )]
	public class rtDataShop : rtData
	{
		public string							m_strName = string.Empty;
		public string							m_strIconName = string.Empty;
		public string							m_strShopImageName = string.Empty;

		public CommDefine.SHOP_CATEGORY_TYPE	m_ShopCategoryType;

		public bool								m_HotItem = false;
		/// <summary>
		/// The description strings have no initializer and stay null on a freshly allocated record
		/// until decoded.
		/// </summary>
		public string							m_strItemDescription;
		public string							m_strItemDescription2;

		public int								m_NeedAcountLevel;
		public bool								m_ShowShopItemByNeedAcountLevel = false;

		public rtDataLinkOne<rtDataItem>		linkBuyItem;
		public int								m_BuyItemCount;

		public rtDataLinkOne<rtDataItem>		linkPaymentItem;
		/// <summary>
		/// Unlike the buy and bonus counts, the payment count is a float.
		/// </summary>
		public float							m_PaymentItemCount;

		public rtDataLinkOne<rtDataItem>		linkBonusItem;
		public int								m_BonusItemCount;


		public CommDefine.SHOP_MARKET_ID		m_ShopMarketID;
		public string							m_ShopMarketProductID;
		/// <summary>
		/// These byte fields can hold only 0 to 255.
		/// </summary>
		public byte								m_ShopMarketProductType;
		public byte								m_BuyLimitedCount;

		public rtDataShop( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkBuyItem = new rtDataLinkOne <rtDataItem> ( this, "linkBuyItem" );
			linkPaymentItem = new rtDataLinkOne <rtDataItem> ( this, "linkPaymentItem" );
			linkBonusItem = new rtDataLinkOne <rtDataItem>( this, "linkBonusItem" );
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataShop( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecode( eEncodeDecode, ref m_strName );
			coder.EncodeDecode( eEncodeDecode, ref m_strIconName );
			coder.EncodeDecode( eEncodeDecode, ref m_strShopImageName );

			coder.EncodeDecodeEnum( eEncodeDecode, ref m_ShopCategoryType );

			coder.EncodeDecode( eEncodeDecode, ref m_HotItem );
			coder.EncodeDecode( eEncodeDecode, ref m_strItemDescription );
			coder.EncodeDecode( eEncodeDecode, ref m_strItemDescription2 );

			coder.EncodeDecode( eEncodeDecode, ref m_NeedAcountLevel );
			coder.EncodeDecode( eEncodeDecode, ref m_ShowShopItemByNeedAcountLevel );

			coder.EncodeDecode( eEncodeDecode, ref m_BuyItemCount );
			coder.EncodeDecode( eEncodeDecode, ref m_PaymentItemCount );
			coder.EncodeDecode( eEncodeDecode, ref m_BonusItemCount );
			coder.EncodeDecode( eEncodeDecode, ref m_BuyLimitedCount );

			coder.EncodeDecodeEnum( eEncodeDecode, ref m_ShopMarketID );
			coder.EncodeDecode( eEncodeDecode, ref m_ShopMarketProductID );
			coder.EncodeDecode( eEncodeDecode, ref m_ShopMarketProductType );

			return( !coder.HasError() );
		}

	}
}
