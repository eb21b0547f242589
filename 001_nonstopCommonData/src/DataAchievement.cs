/*
 * Defines two table records: an achievement list with an icon name and a link to its first
 * achievement, and an achievement that extends the assignment record with two platform achievement
 * IDs and a link to the next achievement. The two links form a chain that starts at the list and
 * continues through each achievement's linkNextAssignment. Both records read and write through
 * EncodeDecode, where one sequence of coder calls serves both directions.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.AchievementList)]
    public class rtDataAchievementList : rtData
    {
        public string m_strName = string.Empty;
        public string m_IconName = string.Empty;

        // assignment list
        public rtDataLinkOne<rtDataAchievement> linkFirstAssignment;

        public rtDataAchievementList(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            // The link is built from its owner and a name string, and EncodeDecode does not pass
            // it through the coder.
            linkFirstAssignment = new rtDataLinkOne<rtDataAchievement>(this, "linkFirstAssignment");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataAchievementList(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The icon name is the only field this class passes through the coder.
            coder.EncodeDecode(eEncodeDecode, ref m_IconName);
            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return m_strName;
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.Achievement)]
    public class rtDataAchievement : rtDataAssignment
    {
        public string m_GoogleAchievementID;
        public string m_GameCenterAchievementID;

        public rtDataLinkOne<rtDataAchievement> linkNextAssignment;

        public rtDataAchievement(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            linkNextAssignment = new rtDataLinkOne<rtDataAchievement>(this, "linkNextAssignment");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataAchievement(eTable, nIndex);
        }

        /// <summary>
        /// 종류에 따라 읽기 또는 쓰기로 사용.
        /// </summary>
        /// <param name="eEncodeDecode"></param>
        /// <param name="coder"></param>
        /// <returns></returns>
        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The base result is dropped because a failure still shows in coder.HasError() below.
            // The assignment fields come first in the layout, followed by the two IDs.
            base.EncodeDecode(eEncodeDecode, coder);

            coder.EncodeDecode(eEncodeDecode, ref m_GoogleAchievementID);
            coder.EncodeDecode(eEncodeDecode, ref m_GameCenterAchievementID);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return m_strName;
        }
    }
}
