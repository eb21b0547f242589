using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// One account level, in table order: the experience to reach the next level (0 at the top
    /// level), the experience gathered before it, the boss and shop reward weights and groups, and
    /// the items that the level-up popup lists.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.AccountInfo)]
    public class rtDataAccountInfo : rtData
    {
        public int m_TargetEXP;
        public int m_AccrueEXP;
        public int m_BossRewardWeight;
        public int m_BossRewardGroupNumber;
        public int m_ShopRewardWeight;
        public int m_ShopRewardGroupNumber;
        public string m_LevelUpDescription = string.Empty;

        public rtDataLinkList<rtDataItem> linkShopGetItemList;
        public rtDataLinkList<rtDataItem> linkBossGetItemList;

        public rtDataAccountInfo(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            linkShopGetItemList = new rtDataLinkList<rtDataItem>(this, "linkShopGetItemList");
            linkBossGetItemList = new rtDataLinkList<rtDataItem>(this, "linkBossGetItemList");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataAccountInfo(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_TargetEXP);
            coder.EncodeDecode(eEncodeDecode, ref m_AccrueEXP);
            coder.EncodeDecode(eEncodeDecode, ref m_BossRewardWeight);
            coder.EncodeDecode(eEncodeDecode, ref m_BossRewardGroupNumber);
            coder.EncodeDecode(eEncodeDecode, ref m_ShopRewardWeight);
            coder.EncodeDecode(eEncodeDecode, ref m_ShopRewardGroupNumber);
            coder.EncodeDecode(eEncodeDecode, ref m_LevelUpDescription);

            return !coder.HasError();
        }
    }
}
