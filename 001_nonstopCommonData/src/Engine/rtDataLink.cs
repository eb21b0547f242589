/*
 * Named links from one record to others. The abstract rtDataLink registers itself with its owner
 * under its name at construction, and the two generic subclasses keep either an ordered list of
 * targets or a single target of a given record type. Callers add targets through AppendLinkData,
 * usually routed by the owner's name lookup. They read targets back by offset, first item or
 * search by record index, and each target can be written as a table-and-index anchor through the
 * coder. LinkList turns the targets into text for JSON output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace nonstopCommon.Data.Engine
{
    public abstract class rtDataLink
    {
        [JsonIgnore]
        public rtData m_ownerData = null;
        [JsonIgnore]
        public String m_strLinkname = "";       // Link Name

        public rtDataLink( rtData ownerData, String strLinkname )
        {
            this.m_ownerData = ownerData;
            this.m_strLinkname = strLinkname;
            // Registering in the constructor is what makes the link reachable by name from the
            // owner; if the owner already has a link by that name, this object is not registered.
            ownerData.AppendLinkname(strLinkname, this);
        }

        public abstract rtDataEnum.Error AppendLinkData(Int32 nIndex, rtData data);
        public abstract rtData GetLinkData(Int32 nIndex);
        public abstract Int16 GetCount();

        public abstract void EncodeDecodeAnchor(rtDataEncodeDecode coder);
        public abstract rtData GetLinkOne();
        public abstract List<rtData> GetLinkList();

        public List<String> LinkList
        {
            get
            {
                List<rtData> list = this.GetLinkList();
                if (list == null)
                    return null;

                // Each entry is table:index:name, so a Stage record with index 3 gives "Stage:3:"
                // followed by its resolved name; building it needs the language lookup to be
                // initialized.
                return list
                    .Select(x => String.Format("{0}:{1}:{2}", x.Table, x.Index, x.Name))
                    .ToList();
            } 
        }

        [JsonIgnore]
        public rtData this[Int32 nIndexOrOffset]
        {
            get { return GetLinkData(nIndexOrOffset); }
            // The setter's index is passed on, but both subclasses here ignore it, so assignment
            // appends instead of replacing at that position.
            set { AppendLinkData(nIndexOrOffset, value); }
        }
    }

    public class rtDataLinkList<T> : rtDataLink where T : rtData
    {
        private List<T> m_listLinks = null;

        public rtDataLinkList(rtData ownerData, String strLinkname) : base(ownerData, strLinkname)
        {
        }

        public override List<rtData> GetLinkList()
        {
            if (m_listLinks == null)
                return null;

            return m_listLinks.Select(x => (rtData)x).ToList();
        }

        public override Int16 GetCount()
        {
            // m_listLinks.Count
            if (m_listLinks == null)
                return 0;

            // The cast to Int16 keeps only the low 16 bits in the default unchecked context, so a
            // list above 32767 entries wraps to a negative or smaller count.
            return (Int16)(m_listLinks.Count);
        }

        // AppendLinkData
        public override rtDataEnum.Error AppendLinkData(Int32 nOffset, rtData data)
        {
            // A target of the wrong type is rejected with the same InputDataIsNull code as a null
            // one; duplicates are not checked, so the same record can be appended twice.
            if( data == null || !(data is T) )
                return rtDataEnum.Error.InputDataIsNull;

            if( m_listLinks == null )
                m_listLinks = new List<T>();

            m_listLinks.Add((T)data);

            return rtDataEnum.Error.Success;
        }

        public override rtData GetLinkData(Int32 nOffset)
        {
            // 유효성 검사
            if (m_listLinks == null)
                return null;

            // The offset is a position in append order, not a record index.
            if (nOffset >= m_listLinks.Count || nOffset < 0)
                return null;

            return m_listLinks[nOffset];
        }

        public List<T> ToList()
        {
            if (m_listLinks == null)
                return new List<T>();

            // Returns the live list, so changes made through it change the link; when nothing was
            // appended, the empty list returned is detached and additions to it are lost.
            return m_listLinks;
        }

        public override rtData GetLinkOne()
        {
            if (m_listLinks == null || m_listLinks.Count == 0)
                return null;

            return m_listLinks.First();
        }

        public T GetFirst()
        {
            if (m_listLinks == null || m_listLinks.Count == 0)
                return null;

            return m_listLinks.First();
        }

        public Int32 GetFirstDataIndex()
        {
            // Returns 0 when empty, which cannot be told apart from a target whose index is 0.
            if (m_listLinks == null || m_listLinks.Count == 0)
                return 0;

            return m_listLinks.First().Index;
        }

        public override void EncodeDecodeAnchor(rtDataEncodeDecode coder)
        {
            if (coder == null)
                return;

            // check
            if (m_listLinks == null)
                return;

            // Always encodes, whatever direction the caller is in, writing one table-and-index
            // anchor per target in list order; nothing is written when the list is null.
            foreach (T p in m_listLinks)
            {
                fileDataLinkAnchor AnchorSelf = new fileDataLinkAnchor();
                AnchorSelf.m_eTable = p.Table;
                AnchorSelf.m_nIndex = p.Index;
                AnchorSelf.EncodeDecode(ENCODEDECODE.Encode, coder);
            }
        }

        public Boolean IsExist(Int32 indexData)
        {
            if (m_listLinks == null)
                return false;

            foreach (T p in m_listLinks)
            {
                if (p.Index == indexData)
                    return true;
            }

            return false;
        }

        // FindFirst
        public T FindFirst(Int32 indexData)
        {
            // Linear scan returning the first target with that record index, or null.
            if (m_listLinks == null)
                return null;

            foreach (T p in m_listLinks)
            {
                if (p.Index == indexData)
                    return p;
            }

            return null;
        }
    }

    public class rtDataLinkOne<T> : rtDataLink where T : rtData
    {
        private T m_linkData = null;


        public rtDataLinkOne(rtData ownerData, String strLinkname) : base(ownerData, strLinkname)
        {
        }

        public override List<rtData> GetLinkList()
        {
            if (m_linkData == null)
                return null;

            return new List<rtData>() { m_linkData };
        }

        public override Int16 GetCount()
        {
            if (m_linkData == null)
                return 0;

            return 1;
        }

        // AppendLinkData
        public override rtDataEnum.Error AppendLinkData(Int32 nOffset, rtData data)
        {
            if( data == null || !(data is T) )
                return rtDataEnum.Error.InputDataIsNull;

            // Only one target is allowed; a second append fails with LinkOneIsOnlyOneLink instead
            // of replacing the first.
            if (m_linkData != null)
                return rtDataEnum.Error.LinkOneIsOnlyOneLink;

            m_linkData = (T)data;

            return rtDataEnum.Error.Success;
        }

        /// <summary>
        /// The offset is ignored, so any offset returns the single target or null.
        /// </summary>
        public override rtData GetLinkData(Int32 nOffset)
        {
            // m_linkData == null 조건 포함
            return m_linkData;
        }

        public override rtData GetLinkOne()
        {
            // m_linkData == null 조건 포함
            return m_linkData;
        }

        public T GetData()
        {
            return m_linkData;
        }

        public Int32 GetDataIndex()
        {
            // Returns 0 when unset, the same as a target whose index is 0.
            if (m_linkData == null)
                return 0;

            return m_linkData.Index;
        }

        public override void EncodeDecodeAnchor(rtDataEncodeDecode coder)
        {
            if (coder == null)
                return;

            // IsNull
            if (m_linkData == null)
                return;

            fileDataLinkAnchor AnchorSelf = new fileDataLinkAnchor();
            AnchorSelf.m_eTable = m_linkData.Table;
            AnchorSelf.m_nIndex = m_linkData.Index;
            // Writes at most one anchor; an unset link writes nothing, so no entry appears for it.
            AnchorSelf.EncodeDecode(ENCODEDECODE.Encode, coder);
        }

        // 유효성 확인
        public Boolean IsExist(Int32 indexData)
        {
            if (m_linkData == null)
                return false;

            return (m_linkData.Index == indexData);
        }

        // FindData
        public T FindData(Int32 indexData)
        {
            if (m_linkData != null && m_linkData.Index == indexData)
                return m_linkData;

            return null;
        }
    }
}
