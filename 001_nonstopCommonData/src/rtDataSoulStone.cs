/*
 * A SoulStone table record: an rtDataItem with one link to a guardian record, created in the
 * constructor under the name linkGuardianUnit. EncodeDecode codes only the base item fields.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.SoulStone )]
	public class rtDataSoulStone : rtDataItem
	{
		public rtDataLinkOne<rtDataGuardian> linkGuardianUnit;
		
		public rtDataSoulStone( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{		
			linkGuardianUnit = new rtDataLinkOne<rtDataGuardian>( this, "linkGuardianUnit" );
		}
		
		
		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataSoulStone( eTable, nIndex );
		}
		
		
		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder );
			
			return( !coder.HasError() );
		}
	}
}
