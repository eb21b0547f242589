using System;

namespace nonstopCommon.Util
{
    /// <summary>
    /// Word packing used by the data tables: a table id's upper 16 bits are its group, and a table
    /// (or group) id and a record index pack into one long key.
    /// </summary>
    public static class Macro
    {
        public static int HIWORD(int nValue)
        {
            return (nValue >> 16) & 0xFFFF;
        }

        public static long MakeLong(int nHigh, int nLow)
        {
            return ((long)nHigh << 32) | (uint)nLow;
        }
    }
}
