/*
 * A Smithy table record adding a random group index and a payment cost to rtDataItem. EncodeDecode
 * codes the base item fields, then the index, then the cost, and returns false if the coder
 * flagged an error along the way.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.Smithy )]
	public class rtDataSmithy : rtDataItem
	{
		public int 			m_RandomGroupIndex;
		public int 			m_PaymentCost;

		public rtDataSmithy( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{

		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataSmithy( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder );

			coder.EncodeDecode( eEncodeDecode, ref m_RandomGroupIndex);
			coder.EncodeDecode( eEncodeDecode, ref m_PaymentCost);

			return( !coder.HasError() );
		}
	}
}
