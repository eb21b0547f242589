using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// One attendance day: the items come through linkAttendanceItems and m_AttendanceItemCounts
    /// holds their counts in the same order.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.Attendance)]
    public class rtDataAttendance : rtData
    {
        public int[] m_AttendanceItemCounts;
        public rtDataLinkList<rtDataItem> linkAttendanceItems;

        public rtDataAttendance(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            linkAttendanceItems = new rtDataLinkList<rtDataItem>(this, "linkAttendanceItems");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataAttendance(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_AttendanceItemCounts);

            return !coder.HasError();
        }
    }
}
