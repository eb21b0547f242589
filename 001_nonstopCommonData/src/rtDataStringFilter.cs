/*
 * Defines the string filter table's row type: a word paired with its filter kind, coded as the
 * word and then the kind.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// One filtered word and its kind; rtDataMethod gathers them into the string filter dictionary
    /// after load.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.StringFilter)]
    public class rtDataStringFilter : rtData
    {
        public string m_strKey = string.Empty;
        /// <summary>
        /// The kind stays None until a row is decoded.
        /// </summary>
        public CommDefine.StringFilter m_eFilter = CommDefine.StringFilter.None;

        public rtDataStringFilter(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataStringFilter(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_strKey);
            // The kind is coded through EncodeDecodeEnum. This call order is the file layout, so
            // keep it.
            coder.EncodeDecodeEnum<CommDefine.StringFilter>(eEncodeDecode, ref m_eFilter);

            return !coder.HasError();
        }
    }
}
