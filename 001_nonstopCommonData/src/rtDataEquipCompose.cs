using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// Compose rule for one equipment grade: how many pieces it takes, its gem cost, and the random
    /// box group the result is drawn from.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.EquipCompose)]
    public class rtDataEquipCompose : rtData
    {
        public CommDefine.EQUIP_GRADE m_Grade = CommDefine.EQUIP_GRADE.EG_NORMAL;
        public int m_nNeedCount;
        public int m_nCost;
        public int m_nRandomGroupID;

        public rtDataEquipCompose(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataEquipCompose(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecodeEnum<CommDefine.EQUIP_GRADE>(eEncodeDecode, ref m_Grade);
            coder.EncodeDecode(eEncodeDecode, ref m_nNeedCount);
            coder.EncodeDecode(eEncodeDecode, ref m_nCost);
            coder.EncodeDecode(eEncodeDecode, ref m_nRandomGroupID);

            return !coder.HasError();
        }
    }
}
