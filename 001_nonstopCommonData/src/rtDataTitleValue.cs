/*
 * A TitleValue table record with a byte title value, a cost, a reward count, a title name and one
 * link to a reward item. EncodeDecode codes the four value fields in declared order; the link is
 * built in the constructor and not coded.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.TitleValue )]
	public class rtDataTitleValue : rtData
	{
		/// <summary>
		/// As a byte, the title value is limited to 0 to 255.
		/// </summary>
		public byte							m_TitleValue;
		public int							m_TitleCost;
		public int							m_TitleRewardCount;
		public string						m_TitleName;
		public rtDataLinkOne<rtDataItem>	linkTitleReward;

		public rtDataTitleValue( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkTitleReward = new rtDataLinkOne <rtDataItem>( this, "linkTitleReward" );
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataTitleValue( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecode( eEncodeDecode, ref m_TitleValue );
			coder.EncodeDecode( eEncodeDecode, ref m_TitleCost );
			coder.EncodeDecode( eEncodeDecode, ref m_TitleRewardCount );
			coder.EncodeDecode( eEncodeDecode, ref m_TitleName );

			return( !coder.HasError() );
		}

	}
}
