/*
 * Pairs a player skill's name and icon with a list link to skill records. Only the two strings
 * pass through EncodeDecode, and the constructor creates the link list, which is not coded.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.PlayerSkill)]
    public class rtDataPlayerSkill : rtData
    {
        public string m_strName = string.Empty;
        public string m_strIconName = string.Empty;

        //스킬 레벨별 기본 템플릿.
        public rtDataLinkList<rtDataSkill> m_linkSkillRune = null;


        public rtDataPlayerSkill(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            // The list is registered under the name "linkItemRune", which differs from the field
            // name m_linkSkillRune.
            m_linkSkillRune = new rtDataLinkList<rtDataSkill>(this, "linkItemRune");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataPlayerSkill(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_strName);
            coder.EncodeDecode(eEncodeDecode, ref m_strIconName);

            return !coder.HasError();
        }
    }
}
