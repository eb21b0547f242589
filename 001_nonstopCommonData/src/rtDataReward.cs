/*
 * Holds one reward entry: a group index, a get rate, an item count and a link to the item.
 * EncodeDecode codes the three numbers in that order and does not code the link.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// Unlike the other record classes here, this class carries no rtDataAttribute.
    /// </summary>
    public class rtDataReward : rtData
    {
        public int m_GroupIndex;
        
        public float m_GetRate;

        public rtDataLinkOne<rtDataItem> linkItem;

        public int m_ItemCount;

        public rtDataReward(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            linkItem = new rtDataLinkOne<rtDataItem>(this, "linkItem");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataReward(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_GroupIndex);

            coder.EncodeDecode(eEncodeDecode, ref m_GetRate);

            coder.EncodeDecode(eEncodeDecode, ref m_ItemCount);

            return !coder.HasError();
        }
    }
}
