/*
 * Base for a per-table patch holding the target table, a version and a record list; subclasses
 * decide through CheckData whether a list is acceptable and through IsAppendable whether appending
 * is allowed.
 */
using System;
using System.Collections.Generic;

namespace nonstopCommon.Data.Engine
{
    public abstract class rtDataPatch
    {
        public rtDataEnum.TABLE m_eTable = rtDataEnum.TABLE.None;
        public Int64 m_lVersion = 0;
        public List<rtData> m_listData = null;

        public rtDataPatch(rtDataEnum.TABLE eTable)
        {
            this.m_eTable = eTable;
        }

        public abstract Boolean CheckData(List<rtData> listData);
        public abstract Boolean IsAppendable();
    }
}
