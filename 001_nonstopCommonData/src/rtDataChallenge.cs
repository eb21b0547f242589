/*
 * A challenge is an assignment with no fields of its own. Its EncodeDecode only calls the base
 * coder, so its layout is exactly the assignment layout, and its name is the inherited m_strName.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.Challenge)]
    public class rtDataChallenge : rtDataAssignment
    {
        public rtDataChallenge(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataChallenge(eTable, nIndex);
        }

        /// <summary>
        /// 종류에 따라 읽기 또는 쓰기로 사용.
        /// </summary>
        /// <param name="eEncodeDecode"></param>
        /// <param name="coder"></param>
        /// <returns></returns>
        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The base return value is dropped because errors stay visible through
            // coder.HasError().
            base.EncodeDecode(eEncodeDecode, coder);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return m_strName;
        }
    }
}
