/*
 * Defines the row type of the equipment enchant table. The attribute binds the class to that
 * table, Alloc builds a row for a given table and index, and EncodeDecode passes every field
 * through the coder in one fixed order that serves both writing and reading, returning true only
 * when the coder reports no error.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// Enchant row for one equipment grade at one enchant level: the main ability rates, the
    /// costs, the count of copies an enchant consumes and the sub-ability upgrade numbers offered.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.EquipEnchant)]
    public class rtDataEquipEnchant : rtData
    {
        /// <summary>
        /// The grade stays EG_NORMAL until a row is decoded.
        /// </summary>
        public CommDefine.EQUIP_GRADE m_Grade = CommDefine.EQUIP_GRADE.EG_NORMAL;
        public int m_EnchantValue;

        public float m_AttackRate;
        public float m_SkillAttackRate;
        public float m_DefenceRate;
        public float m_HPRate;

        public int m_EnchantCost;
        public int m_EnchantCount;
        public int m_SubAbilityChangeCost;
        /// <summary>
        /// Not initialized here, so it stays null until EncodeDecode fills it.
        /// </summary>
        public int[] m_SubAbilityUpgradeNumber;
        public string m_EnchantWeaponEffect = string.Empty;

        public rtDataEquipEnchant(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataEquipEnchant(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The sequence of these calls is the record layout. Reordering, adding or removing a
            // field changes the format, and files written with the old order would then decode
            // into the wrong fields.
            coder.EncodeDecodeEnum<CommDefine.EQUIP_GRADE>(eEncodeDecode, ref m_Grade);
            coder.EncodeDecode(eEncodeDecode, ref m_EnchantValue);
            coder.EncodeDecode(eEncodeDecode, ref m_AttackRate);
            coder.EncodeDecode(eEncodeDecode, ref m_SkillAttackRate);
            coder.EncodeDecode(eEncodeDecode, ref m_DefenceRate);
            coder.EncodeDecode(eEncodeDecode, ref m_HPRate);
            coder.EncodeDecode(eEncodeDecode, ref m_EnchantCost);
            coder.EncodeDecode(eEncodeDecode, ref m_EnchantCount);
            coder.EncodeDecode(eEncodeDecode, ref m_SubAbilityChangeCost);
            coder.EncodeDecode(eEncodeDecode, ref m_SubAbilityUpgradeNumber);
            coder.EncodeDecode(eEncodeDecode, ref m_EnchantWeaponEffect);

            // The error state is read once, after every field has been coded.
            return !coder.HasError();
        }
    }
}
