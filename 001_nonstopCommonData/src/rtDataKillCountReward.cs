using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// Reward for a kill streak of m_KillCount: the streak's gold is scaled by m_GoldApplyRate and
    /// m_TitleName is the language key shown with it.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.KillCountReward)]
    public class rtDataKillCountReward : rtData
    {
        public int m_KillCount;
        public float m_GoldApplyRate = 1.0f;
        public string m_TitleName = string.Empty;

        public rtDataKillCountReward(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataKillCountReward(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_KillCount);
            coder.EncodeDecode(eEncodeDecode, ref m_GoldApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_TitleName);

            return !coder.HasError();
        }
    }
}
