/*
 * A RandomBoxItemList table record that reuses rtDataReward unchanged: its constructor and
 * EncodeDecode only defer to the base, and Alloc lets the table create instances by table and
 * index.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.RandomBoxItemList )]
	public class rtDataRandomBoxItemList : rtDataReward
	{
		public rtDataRandomBoxItemList( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{

		}
		
		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataRandomBoxItemList( eTable, nIndex );
		}
		
		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder );
			return( !coder.HasError() );
		}
	}
}
