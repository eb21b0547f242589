/*
 * Base record for table-driven data: each instance carries its table and index, a display name
 * resolved through the shared language lookup, and a dictionary of named links that link objects
 * register into when they are constructed. AppendLinkData routes a target record to one of those
 * links by name. Subclasses supply the per-field EncodeDecode and may override GetDataName,
 * IsRemovable and the PatchData hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace nonstopCommon.Data.Engine
{
    public abstract class rtData
    {
        // Index
        public int Index { get; private set; }

        // Table
        public rtDataEnum.TABLE Table { get; private set; }

        // Links
        [JsonIgnore]
        private Dictionary<String, rtDataLink> Links { get; set; }

        [JsonIgnore]
        public String Name {
            get
            {
                // Requires theManagerData to have been initialized with a method; the key defaults
                // to the index as text, so record 12 looks up "12".
                return theManagerData.Method.GetLanguageByKey(GetDataName());
            }
        }

        public rtData(rtDataEnum.TABLE eTable, int nIndex)
        {
            this.Table = eTable;
            this.Index = nIndex;
        }
        // 함수
        // GetDataName -> virtual함수 구현하여 랭귀지파일 인덱스계산 오버라이드
        protected virtual String GetDataName()
        {
            return Index + "";
        }
        public abstract Boolean EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder);

        public virtual Boolean IsRemovable()
        {
            return false;
        }

        // AppendLinkname
        public void AppendLinkname(String strLinkname, rtDataLink link)
        {
            // The link dictionary is created here on the first registration, so it stays null for
            // a record whose constructor builds no link.
            if (Links == null)
                Links = new Dictionary<String, rtDataLink>();

            // A second link with the same name is ignored, so the first registered link keeps the
            // name.
            if (Links.ContainsKey(strLinkname))
                return;

            Links.Add(strLinkname, link);
        }
        
        // AppendLinkData
        public rtDataEnum.Error AppendLinkData(String strLinkname, rtData data)
        {
            // An empty name succeeds without linking anything, and a null name throws here. After
            // that, a record with no registered link throws, and an unknown name returns
            // LinkNameNotFound. Otherwise the target's own Index is passed on as the index
            // argument, which the list and one-link classes ignore.
            if (strLinkname.Length == 0)
                return rtDataEnum.Error.Success;

            // m_dicLink
            if (Links == null)
                throw new Exception(String.Format("m_dicLink is null : {0},{1}", Table.ToString(), strLinkname));

            // 링크로 부터 찾아냄
            if (!Links.ContainsKey(strLinkname))
                return rtDataEnum.Error.LinkNameNotFound;

            // AppendLinkData
            return Links[strLinkname].AppendLinkData(data.Index, data);
        }

        // GetLinks
        public Dictionary<String, rtDataLink> GetLinks()
        {
            return Links;
        }

        // PatchData
        public virtual Boolean PatchData(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            return true;
        }

        public virtual Boolean PatchData(rtData data)
        {
            return true;
        }
    }
}
