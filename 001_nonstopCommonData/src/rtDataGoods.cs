/*
 * A Goods table record that adds a single goods-type enum to rtDataItem. EncodeDecode codes the
 * base item fields first and the goods type after them, so both directions see the same order.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.Goods )]
	public class rtDataGoods : rtDataItem
	{
		public CommDefine.GOODS_TYPE	m_GoodsType;

		public rtDataGoods( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataGoods( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder );

			coder.EncodeDecodeEnum( eEncodeDecode, ref m_GoodsType );

			return( !coder.HasError() );
		}
	}
}
