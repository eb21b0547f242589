/*
 * A BuffItem table record that adds to rtDataItem a list link to buff records, built in the
 * constructor under the name linkBuff.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{	
	[rtDataAttribute( rtDataEnum.TABLE.BuffItem )]
	public class rtDataBuffItem : rtDataItem
	{
		public rtDataLinkList <rtDataBuff>	linkBuff;

		public rtDataBuffItem( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkBuff = new rtDataLinkList<rtDataBuff>( this, "linkBuff" );
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataBuffItem( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			// Only the base item fields are coded; the buff link list does not pass through the
			// coder.
			base.EncodeDecode( eEncodeDecode, coder );

			return( !coder.HasError() );
		}
	}
}
