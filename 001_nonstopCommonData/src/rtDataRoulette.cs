/*
 * A Roulette table record with a name, an item count, a weight and one link to a reward item.
 * EncodeDecode codes the name, count and weight in that order, which differs from declaration
 * order, so the call order defines the layout.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.Roulette )]
	public class rtDataRoulette : rtData
	{
		public int		m_nItemCount = 0;	
		public string	m_strName = string.Empty;
		public int		m_RouletteItemWeight;

		public rtDataLinkOne<rtDataItem> linkRouletteItem;

		public rtDataRoulette( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkRouletteItem = new rtDataLinkOne<rtDataItem>( this,"linkRouletteItem" );
		}

		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataRoulette( eTable, nIndex );
		}

		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecode( eEncodeDecode, ref m_strName );
			coder.EncodeDecode( eEncodeDecode, ref m_nItemCount );
			coder.EncodeDecode( eEncodeDecode, ref m_RouletteItemWeight );
			
			return( !coder.HasError() );
		}
		
		/// <summary>
		/// Hands the name to the base class; this is the empty string until a decode fills it.
		/// </summary>
		protected override string	GetDataName()
		{
			return( m_strName );
		}
	}
}
