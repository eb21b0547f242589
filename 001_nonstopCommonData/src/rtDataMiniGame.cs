/*
 * A MiniGame table record with a type, a name, an icon name, a coming-soon flag, a cost and a max
 * batting value. It derives directly from rtData, and EncodeDecode codes exactly these six fields
 * in declared order, returning false when the coder has recorded an error.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.MiniGame )]
	public class rtDataMiniGame : rtData
	{
		public CommDefine.MiniGameType	m_MiniGameType;
		public string					m_MiniGameName;
		public string					m_MiniGameIconName;
		public bool						m_MiniGameCommingSoon;
		public int						m_MiniGameCost;
		public int						m_MiniGameMaxBatting;

		public rtDataMiniGame( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataMiniGame( eTable, nIndex );
		}
		
		
		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecodeEnum( eEncodeDecode, ref m_MiniGameType );
			// Both strings have no initializer, so they are null on a freshly allocated record
			// until decoded.
			coder.EncodeDecode( eEncodeDecode, ref m_MiniGameName );
			coder.EncodeDecode( eEncodeDecode, ref m_MiniGameIconName );
			coder.EncodeDecode( eEncodeDecode, ref m_MiniGameCommingSoon );
			coder.EncodeDecode( eEncodeDecode, ref m_MiniGameCost );
			coder.EncodeDecode( eEncodeDecode, ref m_MiniGameMaxBatting );

			return( !coder.HasError() );
		}
	}
}
