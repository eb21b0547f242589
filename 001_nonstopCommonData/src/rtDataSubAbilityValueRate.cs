using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// Sub-ability candidate: drawn by weight among the rows whose group number is one of the
    /// equipment's groups and whose upgrade number is one the enchant row offers.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.SubAbilityValueRate)]
    public class rtDataSubAbilityValueRate : rtData
    {
        public int m_GroupNumber;
        public int m_UpgradeNumber;
        public CommDefine.AbilityType m_AbilityType;
        public float m_AbilityValue;
        public int m_AbilityWeight;

        public rtDataSubAbilityValueRate(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataSubAbilityValueRate(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_GroupNumber);
            coder.EncodeDecode(eEncodeDecode, ref m_UpgradeNumber);
            coder.EncodeDecodeEnum<CommDefine.AbilityType>(eEncodeDecode, ref m_AbilityType);
            coder.EncodeDecode(eEncodeDecode, ref m_AbilityValue);
            coder.EncodeDecode(eEncodeDecode, ref m_AbilityWeight);

            return !coder.HasError();
        }
    }
}
