/*
 * Generic form of the keyed link store that accepts only targets of type T. Typed callers get T
 * back from Find, GetFirst and ToDictionary without casting, while the base-class overrides still
 * hand out rtData. The dictionary is created on the first accepted append; until then reads return
 * null, zero, false or an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace nonstopCommon.Data.Engine
{
	public class rtDataLinkDic< T > : rtDataLink where T : rtData
	{
		private Dictionary< int, T > m_dicLinks = null;



		public rtDataLinkDic( rtData ownerData, string strLinkname ) : base( ownerData, strLinkname ) {
		}



		public override List<rtData> GetLinkList() {
			if( m_dicLinks == null )	return null;

			return m_dicLinks.Values.Select( x => ( rtData )x ).ToList( );
		}

		public override short GetCount() {
			if( m_dicLinks == null )	return 0;
			return ( short )m_dicLinks.Count;
		}

		public override rtDataEnum.Error AppendLinkData( int nIndex, rtData data ) {
			if( nIndex == 0 || data == null )				return rtDataEnum.Error.InputDataIsNull;
			// Data of another type gets the same error code as null input, so callers cannot tell
			// the two apart from the result alone.
			if( data is T == false )						return rtDataEnum.Error.InputDataIsNull;

			if( m_dicLinks == null )	m_dicLinks = new Dictionary< int, T >();
			if( m_dicLinks.ContainsKey(nIndex) )			return rtDataEnum.Error.LinkDictionaryDuplicatedIndex;
			m_dicLinks[nIndex] = ( T )data;

			return rtDataEnum.Error.Success;
		}

		public override rtData GetLinkData( int nIndex ) {
			if( m_dicLinks == null )	return null;
			// Throws if the index is absent; Find returns null instead.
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

			foreach( var kvData in m_dicLinks )
			{
				fileDataLinkAnchor anchor = new fileDataLinkAnchor( );
				anchor.m_eTable = kvData.Value.Table;
				anchor.m_nIndex = kvData.Value.Index;

				anchor.EncodeDecode( ENCODEDECODE.Encode, coder );
			}
		}



		public Dictionary< int, T > ToDictionary() {
			// The empty dictionary returned here is not stored, so adding to it adds no links.
			// Once links exist, the live dictionary itself is returned.
			if( m_dicLinks == null )	return new Dictionary<int, T>();
			return m_dicLinks;
		}

		public bool IsExist(int indexData) {
			if( m_dicLinks == null )		return false;
			return m_dicLinks.ContainsKey(indexData);
		}

		public T Find(int indexData) {
			if( m_dicLinks == null )		return null;

			T v = null;
			if( m_dicLinks.TryGetValue(indexData, out v) == false )		return null;
			return v;
		}

		public T GetFirst() {
			if( m_dicLinks == null )	return null;
			if( m_dicLinks.Count == 0 )	return null;
			return m_dicLinks.First().Value;
		}

		/// <summary>
		/// Returns the first target's own Index, not its dictionary key, and 0 when there are no
		/// links.
		/// </summary>
		public int GetFirstDataIndex() {
			if( m_dicLinks == null )	return 0;
			if( m_dicLinks.Count == 0 )	return 0;
			return m_dicLinks.First().Value.Index;
		}

	} // class

} // namespace
