/*
 * A CardGame table record with an item type, a group, a numeric value and a weight, plus one
 * reward item link. EncodeDecode codes the four value fields in declared order; the link is not
 * coded.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.CardGame )]
	public class rtDataCardGame : rtData
	{
		/// <summary>
		/// These initializers give a freshly allocated record type CGIT_Pick, group 1 and value 0
		/// before any decode.
		/// </summary>
		public CommDefine.CardGameItemType m_ItemType = CommDefine.CardGameItemType.CGIT_Pick;
		public int 			m_nGroup = 1;
		public double 		m_dValue = 0;
		public int 			m_CardGameItemWeight;
		
		public rtDataLinkOne<rtDataItem> linkRewardItem;
		
		public rtDataCardGame( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkRewardItem = new rtDataLinkOne<rtDataItem>( this,"linkRewardItem" );
		}

		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataCardGame( eTable, nIndex );
		}

		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecodeEnum( eEncodeDecode, ref m_ItemType );
			coder.EncodeDecode( eEncodeDecode, ref m_nGroup );
			coder.EncodeDecode( eEncodeDecode, ref m_dValue );
			coder.EncodeDecode( eEncodeDecode, ref m_CardGameItemWeight );

			return( !coder.HasError() );
		}
	}
}
