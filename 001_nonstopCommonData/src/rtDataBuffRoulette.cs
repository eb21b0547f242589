/*
 * A BuffRoulette table record holding a name, a weight and a single link to a buff item. Alloc
 * builds one for a table and index, and EncodeDecode codes the name, then the weight.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.BuffRoulette )]
	public class rtDataBuffRoulette : rtData
	{
		public string	m_strName = string.Empty;
		public int		m_RouletteItemWeight;

		public rtDataLinkOne<rtDataBuffItem> linkRouletteBuffItem;

		public rtDataBuffRoulette( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkRouletteBuffItem = new rtDataLinkOne<rtDataBuffItem>( this,"linkRouletteBuffItem" );
		}

		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataBuffRoulette( eTable, nIndex );
		}

		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecode( eEncodeDecode, ref m_strName );
			coder.EncodeDecode( eEncodeDecode, ref m_RouletteItemWeight );
			
			return( !coder.HasError() );
		}
		
		/// <summary>
		/// Supplies the record's name to the base class; before any decode this is the empty string
		/// from the initializer.
		/// </summary>
		protected override string	GetDataName()
		{
			return( m_strName );
		}
	}
}
