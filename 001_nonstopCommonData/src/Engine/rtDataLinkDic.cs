/*
 * Keeps a link's targets in a dictionary keyed by a caller-chosen nonzero int. The dictionary is
 * created on the first accepted append, so until then every query reports null or zero. Lookup,
 * count, first-item and anchor encoding all read that one dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace nonstopCommon.Data.Engine
{
	public class rtDataLinkDic : rtDataLink
	{
		private Dictionary<int, rtData> m_dicLinks = null;



		public rtDataLinkDic( rtData ownerData, string strLinkname ) : base( ownerData, strLinkname ) {
		}



		public override List<rtData> GetLinkList() {
			if( m_dicLinks == null )	return null;

			return m_dicLinks.Values.ToList();
		}

		public override short GetCount() {
			if( m_dicLinks == null )	return 0;
			return ( short )m_dicLinks.Count;
		}

		/// <summary>
		/// Index 0 is refused with the same error as null data. A repeated index returns the
		/// duplicate error and leaves the stored entry in place.
		/// </summary>
		public override rtDataEnum.Error AppendLinkData( int nIndex, rtData data ) {
			if( nIndex == 0 || data == null )				return rtDataEnum.Error.InputDataIsNull;

			if( m_dicLinks == null )	m_dicLinks = new Dictionary<int, rtData>();
			if( m_dicLinks.ContainsKey(nIndex) )			return rtDataEnum.Error.LinkDictionaryDuplicatedIndex;
			m_dicLinks[nIndex] = data;

			return rtDataEnum.Error.Success;
		}

		public override rtData GetLinkData( int nIndex ) {
			if( m_dicLinks == null )	return null;
			// An index that was never appended throws KeyNotFoundException from the indexer.
			return m_dicLinks[nIndex];
		}

		public override rtData GetLinkOne() {
			if( m_dicLinks == null )		return null;
			if( m_dicLinks.Count == 0 )		return null;

			return m_dicLinks.First().Value;
		}

		public override void	EncodeDecodeAnchor( rtDataEncodeDecode coder ) {
			if( coder == null )			return;
			if( m_dicLinks == null )	return;

			// Writes one anchor per link, holding the target's Table and Index rather than the
			// dictionary key.
			foreach( var kvData in m_dicLinks )
			{
				fileDataLinkAnchor anchor = new fileDataLinkAnchor( );
				anchor.m_eTable = kvData.Value.Table;
				anchor.m_nIndex = kvData.Value.Index;

				anchor.EncodeDecode( ENCODEDECODE.Encode, coder );
			}
		}



		public Dictionary<int, rtData> ToDictionary() {
			return m_dicLinks;
		}

	} // class

} // namespace
