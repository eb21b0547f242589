/*
 * A quest is an assignment plus a second reward count and links to the next quest, a second reward
 * item and a quest stage. EncodeDecode codes the assignment fields first and then m_RewardCount2,
 * so that value sits last in the layout.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.Quest)]
    public class rtDataQuest : rtDataAssignment
    {
        public rtDataLinkOne<rtDataQuest> linkNextQuest;
        /// <summary>
        /// This link sits beside the linkRewardItem that the assignment record already provides.
        /// </summary>
        public rtDataLinkOne<rtDataItem> linkRewardItem2;
        public rtDataLinkOne<rtDataQuestStage> linkQuestStage;

        public int m_RewardCount2 = 0;

        public rtDataQuest(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            linkNextQuest = new rtDataLinkOne<rtDataQuest>(this, "linkNextQuest");
            linkRewardItem2 = new rtDataLinkOne<rtDataItem>(this, "linkRewardItem2");
            linkQuestStage = new rtDataLinkOne<rtDataQuestStage>(this, "linkQuestStage");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataQuest(eTable, nIndex);
        }

        /// <summary>
        /// 종류에 따라 읽기 또는 쓰기로 사용.
        /// </summary>
        /// <param name="eEncodeDecode"></param>
        /// <param name="coder"></param>
        /// <returns></returns>
        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            base.EncodeDecode(eEncodeDecode, coder);

            // This call must stay after the base call to keep its position in the layout.
            coder.EncodeDecode(eEncodeDecode, ref m_RewardCount2);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return m_strName;
        }
    }
}
