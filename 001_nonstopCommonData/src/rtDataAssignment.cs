/*
 * Defines the base assignment record that achievements, challenges and quests extend. It holds a
 * name, a description, a quest type and subtype, a condition count and parameter array, a reward
 * count, an icon name and a reward item link. EncodeDecode both reads and writes, so its call
 * order is the record layout, and subclasses append their fields after it.
 */
using nonstopCommon;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.Assignment)]
    public class rtDataAssignment : rtData
    {
        public string m_strName = string.Empty;
        public string m_strDescription = string.Empty;
        public CommDefine.QuestType m_QuestType = CommDefine.QuestType.QT_NONE;
        public CommDefine.QuestSubType m_QuestSubType = CommDefine.QuestSubType.QST_Index;
        /// <summary>
        /// This is a double, while the reward count is an int.
        /// </summary>
        public double m_ConditionCount = 0;
        /// <summary>
        /// The array has no initializer, so it stays null until the coder assigns it by ref.
        /// </summary>
        public int[] m_ConditionParam1;
        public int m_RewardCount = 0;
        public string m_IconName = string.Empty;

        public rtDataLinkOne<rtDataItem> linkRewardItem;

        public rtDataAssignment(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            linkRewardItem = new rtDataLinkOne<rtDataItem>(this, "linkRewardItem");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataAssignment(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The coder receives no field names, so values are matched by position. Inserting or
            // moving a call here also shifts every field that a subclass appends.
            coder.EncodeDecode(eEncodeDecode, ref m_strName);
            coder.EncodeDecode(eEncodeDecode, ref m_strDescription);
            coder.EncodeDecodeEnum<CommDefine.QuestType>(eEncodeDecode, ref m_QuestType);
            coder.EncodeDecodeEnum<CommDefine.QuestSubType>(eEncodeDecode, ref m_QuestSubType);
            coder.EncodeDecode(eEncodeDecode, ref m_ConditionCount);
            coder.EncodeDecode(eEncodeDecode, ref m_ConditionParam1);
            coder.EncodeDecode(eEncodeDecode, ref m_RewardCount);
            coder.EncodeDecode(eEncodeDecode, ref m_IconName);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return m_strName;
        }
    }
}
