/*
 * A VAT_Tex table record mapping an ISO currency name to a float value. Both start empty or zero,
 * and EncodeDecode codes the name, then the value.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.VAT_Tex )]
	public class rtDataVATTex : rtData
	{
		public string	m_strISOCurrencyName	= string.Empty;
		public float	m_fVATTexValue	= 0;

		public rtDataVATTex( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{

		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataVATTex( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecode( eEncodeDecode, ref m_strISOCurrencyName );
			coder.EncodeDecode( eEncodeDecode, ref m_fVATTexValue );
			
			return( !coder.HasError() );
		}
	}
}
