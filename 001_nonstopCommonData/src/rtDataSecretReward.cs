/*
 * A SecretReward table record: an rtDataItem with a reward count and one link to the rewarded
 * item. EncodeDecode codes the base item fields and then the count; the link is created in the
 * constructor and not coded.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.SecretReward )]
	public class rtDataSecretReward : rtDataItem
	{
		public int					m_RewardItemCount;
		public rtDataLinkOne<rtDataItem>	linkRewardItem;

		public rtDataSecretReward( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{

			linkRewardItem = new rtDataLinkOne <rtDataItem>( this, "linkRewardItem" );
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataSecretReward( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder);

			coder.EncodeDecode( eEncodeDecode, ref m_RewardItemCount);

			return( !coder.HasError() );
		}
	}
}
