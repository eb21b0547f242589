/*
 * Defines the key-value table's row type: one key carrying both a number and a text value, coded
 * in the order key, number, text.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// Named setting: rtDataMethod.GetKeyValue finds it by m_strKey; AsDouble/AsInt read m_dValue
    /// and AsString reads m_strValue.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.KeyValue)]
    public class rtDataKeyValue : rtData
    {
        /// <summary>
        /// Both strings start empty rather than null, so a row that has not been decoded still
        /// gives usable strings.
        /// </summary>
        public string m_strKey = string.Empty;
        public double m_dValue;
        public string m_strValue = string.Empty;

        public rtDataKeyValue(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataKeyValue(eTable, nIndex);
        }

        /// <summary>
        /// One call order serves both directions, so changing it changes the file layout.
        /// </summary>
        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_strKey);
            coder.EncodeDecode(eEncodeDecode, ref m_dValue);
            coder.EncodeDecode(eEncodeDecode, ref m_strValue);

            return !coder.HasError();
        }
    }
}
