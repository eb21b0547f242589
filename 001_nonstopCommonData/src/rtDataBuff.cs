/*
 * Holds one buff row: its kind, type and target type, grade, duration and two values, whether it
 * may stack, a head-effect flag, and the names of its animation, effect, effect bone and icon.
 * EncodeDecode moves these fourteen fields through the coder in a fixed order, which is the row
 * layout. rtDataSkill reaches buffs through its buff link list.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.Buff)]
    public class rtDataBuff : rtData
    {
        public string m_strName = string.Empty;
        public CommDefine.BUFF_KIND m_buffKind = CommDefine.BUFF_KIND.BK_Buff;
        public CommDefine.BUFF_TYPE m_buffType = CommDefine.BUFF_TYPE.BT_NONE;
        public CommDefine.BUFF_TARGET_TYPE m_buffTargetType = CommDefine.BUFF_TARGET_TYPE.BTT_ENEMY;
        public int m_nBuffGrade = 0;
        public float m_buffTime = 0.0f; // buff time
        /// <summary>
        /// m_buffValue is a float and m_buffValue2 is an int, so each goes through a different
        /// coder overload.
        /// </summary>
        public float m_buffValue = 0.0f;
        public int m_buffValue2 = 0;
        public bool m_bBuffDuplication = false;
        public string m_strAnimationName = string.Empty;
        public bool m_buffHeadEffect = false;
        public string m_strEffectName = string.Empty;
        public string m_strEffectBoneName = string.Empty;
        public string m_strIconName = string.Empty;


        public rtDataBuff(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataBuff(eTable, nIndex);
        }

        /// <summary>
        /// Enums go through EncodeDecodeEnum with an explicit type argument, and the other fields
        /// use EncodeDecode overloads chosen by field type. There is no base call here.
        /// </summary>
        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_strName);
            coder.EncodeDecodeEnum<CommDefine.BUFF_KIND>(eEncodeDecode, ref m_buffKind);
            coder.EncodeDecodeEnum<CommDefine.BUFF_TYPE>(eEncodeDecode, ref m_buffType);
            coder.EncodeDecodeEnum<CommDefine.BUFF_TARGET_TYPE>(eEncodeDecode, ref m_buffTargetType);
            coder.EncodeDecode(eEncodeDecode, ref m_nBuffGrade);
            coder.EncodeDecode(eEncodeDecode, ref m_buffTime);
            coder.EncodeDecode(eEncodeDecode, ref m_buffValue);
            coder.EncodeDecode(eEncodeDecode, ref m_buffValue2);
            coder.EncodeDecode(eEncodeDecode, ref m_bBuffDuplication);
            coder.EncodeDecode(eEncodeDecode, ref m_strAnimationName);
            // In the layout, the head-effect flag sits between the animation and effect names, not
            // next to the other bool.
            coder.EncodeDecode(eEncodeDecode, ref m_buffHeadEffect);
            coder.EncodeDecode(eEncodeDecode, ref m_strEffectName);
            coder.EncodeDecode(eEncodeDecode, ref m_strEffectBoneName);
            coder.EncodeDecode(eEncodeDecode, ref m_strIconName);

            return !coder.HasError();
        }
    }
}
