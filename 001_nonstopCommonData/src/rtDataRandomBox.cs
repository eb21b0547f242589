/*
 * A RandomBox table record adding three int arrays to rtDataItem. EncodeDecode codes the base item
 * fields and then the arrays in declared order.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.RandomBox )]
	public class rtDataRandomBox : rtDataItem
	{
		public int[] m_AccountInfoIndex;
		public int[] m_RandomGroupID;
		public int[] m_GachaCount;

		public rtDataRandomBox( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{

		}

		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataRandomBox( eTable, nIndex );
		}

		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder );

			// Each array is coded on its own; nothing here requires the three to have the same
			// length.
			coder.EncodeDecode( eEncodeDecode, ref m_AccountInfoIndex );
			coder.EncodeDecode( eEncodeDecode, ref m_RandomGroupID );
			coder.EncodeDecode( eEncodeDecode, ref m_GachaCount );

			return( !coder.HasError() );
		}
	}
}
