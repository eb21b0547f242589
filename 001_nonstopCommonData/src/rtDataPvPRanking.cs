/*
 * Two PvP table record types: one for ranking rewards, holding a medal amount, and one for ranks,
 * holding a name, a point value and medal and gold amounts. Each registers its own table through
 * rtDataAttribute, offers an Alloc factory and codes its fields in declared order.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.PvPRankingReward )]
	public class rtDataPvPRankingReward : rtData
	{
		public int	m_RankingMedalReward;

		public rtDataPvPRankingReward( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{

		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataPvPRankingReward( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecode( eEncodeDecode, ref m_RankingMedalReward );

			return( !coder.HasError() );
		}
	}


	/// <summary>
	/// Registered under TABLE.PvPRank, separately from the reward table above, so each table
	/// allocates its own type.
	/// </summary>
	[rtDataAttribute( rtDataEnum.TABLE.PvPRank )]
	public class rtDataPvPRank : rtData
	{
		public string	m_RankName;
		public int		m_RankPoint;
		public int		m_RankMedalReward;
		public int		m_RankGoldeward;

		public rtDataPvPRank( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{

		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataPvPRank( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecode( eEncodeDecode, ref m_RankName );
			coder.EncodeDecode( eEncodeDecode, ref m_RankPoint );
			coder.EncodeDecode( eEncodeDecode, ref m_RankMedalReward );
			coder.EncodeDecode( eEncodeDecode, ref m_RankGoldeward );

			return( !coder.HasError() );
		}
	}
}
