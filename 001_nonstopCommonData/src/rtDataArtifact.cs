/*
 * Describes one Artifact table record as an rtDataItem with one ability type plus arrays of
 * ability values, buy prices and weights. EncodeDecode codes the base item fields first, then
 * these four fields in that order.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{	
	[rtDataAttribute( rtDataEnum.TABLE.Artifact )]
	public class rtDataArtifact : rtDataItem
	{
		public CommDefine.AbilityType	m_AbilityType;
		public float[]					m_AbilityValue;
		public int[]					m_BuyPrice;
		public int[]					m_Weight;

		public rtDataArtifact( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataArtifact( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			// The base call's return value is not used; the HasError check at the end reports
			// failures from both parts.
			base.EncodeDecode( eEncodeDecode, coder );

			coder.EncodeDecodeEnum( eEncodeDecode, ref m_AbilityType );
			coder.EncodeDecode( eEncodeDecode, ref m_AbilityValue );
			coder.EncodeDecode( eEncodeDecode, ref m_BuyPrice );
			coder.EncodeDecode( eEncodeDecode, ref m_Weight );

			return( !coder.HasError() );
		}
	}
}
