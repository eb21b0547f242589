/*
 * A SlotGame table record holding an array of combination enum values, a reward item count and one
 * link to the reward item. EncodeDecode codes the array through EncodeDecodeEnum, then the count.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.SlotGame )]
	public class rtDataSlotGame : rtData
	{
		public CommDefine.SlotGameCombinationType[]	m_arrayCombination;
		/// <summary>
		/// Zero until decoded; the link below is not coded by EncodeDecode.
		/// </summary>
		public int									m_nRewardItemCount = 0;	
		public rtDataLinkOne<rtDataItem>			linkSlotGameRewardItem;					

		public rtDataSlotGame( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkSlotGameRewardItem = new rtDataLinkOne <rtDataItem>( this, "linkSlotGameRewardItem" );
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataSlotGame( eTable, nIndex );
		}
		
		
		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecodeEnum( eEncodeDecode, ref m_arrayCombination );
			coder.EncodeDecode( eEncodeDecode, ref m_nRewardItemCount);

			return( !coder.HasError() );
		}
	}
}
