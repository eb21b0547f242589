/*
 * A PackageItem table record pairing an item count with one link to an rtDataItem. EncodeDecode
 * codes only the count; the link object exists from construction under the name linkItem.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;

namespace nonstopCommon.Data
{	
	[rtDataAttribute( rtDataEnum.TABLE.PackageItem )]
	public class rtDataPackageItem : rtData
	{
		public int							m_ItemCount;
		public rtDataLinkOne<rtDataItem>	linkItem;

		public rtDataPackageItem( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkItem = new rtDataLinkOne<rtDataItem> ( this, "linkItem");
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataPackageItem( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			coder.EncodeDecode( eEncodeDecode, ref m_ItemCount);

			return( !coder.HasError() );
		}
	}
}
