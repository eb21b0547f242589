/*
 * A TitleName table record extending rtDataItem with a sort order, arrays of ability types and
 * values, a description, and a show condition given as a type and a value. EncodeDecode codes the
 * base item fields first, then these six fields in declared order.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.TitleName )]
	public class rtDataTitleName : rtDataItem
	{
		public int							m_Order;
		public CommDefine.AbilityType[]		m_AbilityType;
		public float[]						m_AbilityValue;
		public string						m_strDescription;
		public CommDefine.ShowConditionType	m_ShowConditionType;
		public int							m_ShowConditionValue;

		public rtDataTitleName( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{

		}

		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataTitleName( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder );

			coder.EncodeDecode( eEncodeDecode, ref m_Order );
			// Ability types and values are coded as two separate arrays; nothing here ties their
			// lengths together.
			coder.EncodeDecodeEnum( eEncodeDecode, ref m_AbilityType );
			coder.EncodeDecode( eEncodeDecode, ref m_AbilityValue );
			coder.EncodeDecode( eEncodeDecode, ref m_strDescription );
			coder.EncodeDecodeEnum( eEncodeDecode, ref m_ShowConditionType );
			coder.EncodeDecode( eEncodeDecode, ref m_ShowConditionValue );

			return( !coder.HasError() );
		}

	}
}
