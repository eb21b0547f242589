/*
 * Holds an item row: a name, an item type, an icon name, a sell price in gold and an array of
 * group IDs. EncodeDecode defines the layout that rtDataEquip extends, and GetDataName returns the
 * name.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.Item)]
    public class rtDataItem : rtData
    {
        public string m_strName = string.Empty;
        public CommDefine.ITEM_TYPE m_itemType = CommDefine.ITEM_TYPE.IT_NORMAL;
        public int m_nSellGold = 0;
        public string m_strIconName = string.Empty;

        /// <summary>
        /// The array stays null until the coder assigns it.
        /// </summary>
        public int[] m_ItemGroupID;

        public rtDataItem(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataItem(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_strName);
            coder.EncodeDecodeEnum<CommDefine.ITEM_TYPE>(eEncodeDecode, ref m_itemType);
            // The icon name is coded before m_nSellGold even though it is declared after it; the
            // call order, not the declarations, sets the layout.
            coder.EncodeDecode(eEncodeDecode, ref m_strIconName);
            coder.EncodeDecode(eEncodeDecode, ref m_nSellGold);
            coder.EncodeDecode(eEncodeDecode, ref m_ItemGroupID);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return m_strName;
        }
    }
}
