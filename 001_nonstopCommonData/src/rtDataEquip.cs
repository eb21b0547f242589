/*
 * Extends the item record with equipment data: a detail type, a grade, four stat apply rates,
 * three sub-ability arrays, a prefab name and a description. EncodeDecode runs the item coder
 * first, so the layout is the item fields followed by these fields in call order.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.Equip)]
    public class rtDataEquip : rtDataItem
    {
        public CommDefine.EQUIP_DETAIL_TYPE m_equipDetailType = CommDefine.EQUIP_DETAIL_TYPE.EDT_HELMET;
        public CommDefine.EQUIP_GRADE m_Grade = CommDefine.EQUIP_GRADE.EG_NORMAL;

        /// <summary>
        /// Each rate starts at 1.0f, and an equip that is never decoded keeps these values.
        /// </summary>
        public float			m_AttackApplyRate       = 1.0f;
        public float			m_SkillAttackApplyRate  = 1.0f;
        public float			m_DefenceApplyRate      = 1.0f;
        public float			m_HPApplyRate           = 1.0f;

        /// <summary>
        /// These three arrays are null until the coder assigns them, and nothing here checks that
        /// their lengths agree.
        /// </summary>
        public int[]    m_SubAbilityCount;
        public float[]  m_SubAbilityCountRate;
        public int[]    m_SubAbilityGroupNumber;

        public string m_strPrefab = string.Empty;
        public string m_strEquipDescription = string.Empty;

        public rtDataEquip(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        /// <summary>
        /// There is no GetDataName override, so the name returned is rtDataItem's m_strName.
        /// </summary>
        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataEquip(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The item fields come first, and m_equipDetailType must follow them for stored data
            // to line up.
            base.EncodeDecode(eEncodeDecode, coder);

            coder.EncodeDecodeEnum<CommDefine.EQUIP_DETAIL_TYPE>(eEncodeDecode, ref m_equipDetailType);
            coder.EncodeDecodeEnum<CommDefine.EQUIP_GRADE>(eEncodeDecode, ref m_Grade);
            coder.EncodeDecode(eEncodeDecode, ref m_AttackApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_SkillAttackApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_DefenceApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_HPApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_SubAbilityCount);
            coder.EncodeDecode(eEncodeDecode, ref m_SubAbilityCountRate);
            coder.EncodeDecode(eEncodeDecode, ref m_SubAbilityGroupNumber);
            coder.EncodeDecode(eEncodeDecode, ref m_strPrefab);
            coder.EncodeDecode(eEncodeDecode, ref m_strEquipDescription);

            return !coder.HasError();
        }
    }
}
