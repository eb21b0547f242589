/*
 * A Package table record: an rtDataItem that owns a list link to package item records, each
 * pairing an item with a count. Only the base item fields are coded; the list is set up in the
 * constructor.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{	
	[rtDataAttribute( rtDataEnum.TABLE.Package )]
	public class rtDataPackage : rtDataItem
	{
		public rtDataLinkList<rtDataPackageItem> linkPackageItems;

		public rtDataPackage( rtDataEnum.TABLE eTable, int nIndex )
		: base( eTable, nIndex )
		{
			linkPackageItems = new rtDataLinkList<rtDataPackageItem>( this, "linkPackageItems" );
		}


		public static rtData Alloc( rtDataEnum.TABLE eTable, int nIndex )
		{
			return new rtDataPackage( eTable, nIndex );
		}


		public override bool EncodeDecode( ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder )
		{
			base.EncodeDecode( eEncodeDecode, coder);

			return( !coder.HasError() );
		}
	}
}
