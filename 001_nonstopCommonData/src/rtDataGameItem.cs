/*
 * A GameItem table record extending rtDataItem with a game item type, a float value and one link
 * to a skill record. EncodeDecode codes the base item fields, then the type as an enum, then the
 * value.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
	[rtDataAttribute( rtDataEnum.TABLE.GameItem )]
	public class rtDataGameItem : rtDataItem
	{
		public CommDefine.GAMEITEM_TYPE	m_GameItemType;
		public float					m_ItemValue;
		public rtDataLinkOne<rtDataSkill>	linkSkill;

		public rtDataGameItem( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkSkill = new rtDataLinkOne<rtDataSkill>( this, "linkSkill" );
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataGameItem( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder );
			
			coder.EncodeDecodeEnum( eEncodeDecode, ref m_GameItemType );
			coder.EncodeDecode( eEncodeDecode, ref m_ItemValue );

			return( !coder.HasError() );
		}
	}
}
