/*
 * Holds a skill row. It covers names and descriptions, type enums, damage rates, targeting, range
 * and angle, knockback, and projectile speed and hit effect. It also covers an ability bonus,
 * cooldowns, use limits, rune values, and a learning condition and cost. EncodeDecode moves all
 * twenty-nine of these fields through the coder in declaration order, which is the row layout. Two
 * links stay out of the coder: linkSkillNext points to another skill record, and m_linkBuff lists
 * records from the buff table.
 */
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.Skill)]
    public class rtDataSkill : rtData
    {
        public string m_strName = string.Empty;
        public string m_strDesc = string.Empty;
        public string m_strSimpleDesc = string.Empty;
        public string m_strAniName = string.Empty;
        public CommDefine.SKILL_TYPE m_skillType = CommDefine.SKILL_TYPE.ST_NORMAL;
        public CommDefine.SKILL_DETAIL_TYPE m_skillDetailType = CommDefine.SKILL_DETAIL_TYPE.SDT_NONE;
        public CommDefine.ATTCK_DISTANCE_TYPE m_attackDistanceType = CommDefine.ATTCK_DISTANCE_TYPE.ADT_SHORT;
        /// <summary>
        /// The array is left null by the constructor, and the coder fills it by ref.
        /// </summary>
        public float[] m_DamageRate;    // Skill DamageRate... ref:AttackDamage
        public CommDefine.SKILL_ATTACK_TARGET_TYPE m_skillAttackTargetType = CommDefine.SKILL_ATTACK_TARGET_TYPE.SATT_ENEMY;
        public CommDefine.SKILL_ATTACK_TARGET_RANGE_TYPE m_skillAttackTargetRangeType = CommDefine.SKILL_ATTACK_TARGET_RANGE_TYPE.SATRT_TARGET;
        public float m_attackRange = 0; // 공격 가능 범위.. 타겟~공격자 사이의 길이.
        public float m_WideAttackRange = 0; // 타겟 기준으로 공격 가능한 멀티타겟 범위.
        public CommDefine.SKILL_ATTACK_DAMAGE_TYPE m_skillAttackDamageType = CommDefine.SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE;
        /// <summary>
        /// This is the second float array, coded right after m_skillAttackDamageType.
        /// </summary>
        public float[] m_attackDamageRateDistance;
        public float m_skillAttackKnockBackDistance = 0.0f;
        public float m_attackAngle = 0.0f;
        public float m_projectileSpeed = 0;      // 투사체 스킬의 경우 투사체 속도.
        public string m_projectileHitEffect = "";
        public CommDefine.AbilityType m_skillAbilityType = CommDefine.AbilityType.AT_NONE;
        public float m_skillAbilityValue = 0.0f;
        public float m_coolTime = 0;
        public string m_strIconName = string.Empty;
        public float m_SkillStartHpPercent = 0;
        public int m_SkillUseMaxCount = 0;
        public float m_SkillUseStartCoolTime = 0;

        /// <summary>
        /// These fields have no initializer, so m_RuneEffect starts null, unlike the other strings
        /// here, which start empty.
        /// </summary>
        public int m_RuneSkillValue;
        public string m_RuneEffect;

        public int m_SkillLearnConditionIndex;  // 스킬 학습 조건(블루프린트입력)
        public int m_SkillLearnCost;            // 스킬 학습 비용

        // next level skill
        public rtDataLinkOne<rtDataSkill> linkSkillNext;

        // buff 테이블이랑 연동.
        public rtDataLinkList<rtDataBuff> m_linkBuff;


        public rtDataSkill(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            linkSkillNext = new rtDataLinkOne<rtDataSkill>(this, "linkSkillNext");
            // The list is registered under "linkBuff", not under the field name m_linkBuff.
            m_linkBuff = new rtDataLinkList<rtDataBuff>(this, "linkBuff");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataSkill(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // Each call reads or writes depending on eEncodeDecode. Because no field names are
            // passed, a record can only be read back if this sequence matches the one that wrote
            // it.
            coder.EncodeDecode(eEncodeDecode, ref m_strName);
            coder.EncodeDecode(eEncodeDecode, ref m_strDesc);
            coder.EncodeDecode(eEncodeDecode, ref m_strSimpleDesc);
            coder.EncodeDecode(eEncodeDecode, ref m_strAniName);
            coder.EncodeDecodeEnum<CommDefine.SKILL_TYPE>(eEncodeDecode, ref m_skillType);
            coder.EncodeDecodeEnum<CommDefine.SKILL_DETAIL_TYPE>(eEncodeDecode, ref m_skillDetailType);
            coder.EncodeDecodeEnum<CommDefine.ATTCK_DISTANCE_TYPE>(eEncodeDecode, ref m_attackDistanceType);
            coder.EncodeDecode(eEncodeDecode, ref m_DamageRate);
            coder.EncodeDecodeEnum<CommDefine.SKILL_ATTACK_TARGET_TYPE>(eEncodeDecode, ref m_skillAttackTargetType);
            coder.EncodeDecodeEnum<CommDefine.SKILL_ATTACK_TARGET_RANGE_TYPE>(eEncodeDecode, ref m_skillAttackTargetRangeType);
            coder.EncodeDecode(eEncodeDecode, ref m_attackRange);
            coder.EncodeDecode(eEncodeDecode, ref m_WideAttackRange);
            coder.EncodeDecodeEnum<CommDefine.SKILL_ATTACK_DAMAGE_TYPE>(eEncodeDecode, ref m_skillAttackDamageType);
            coder.EncodeDecode(eEncodeDecode, ref m_attackDamageRateDistance);
            coder.EncodeDecode(eEncodeDecode, ref m_skillAttackKnockBackDistance);
            coder.EncodeDecode(eEncodeDecode, ref m_attackAngle);
            coder.EncodeDecode(eEncodeDecode, ref m_projectileSpeed);
            coder.EncodeDecode(eEncodeDecode, ref m_projectileHitEffect);
            coder.EncodeDecodeEnum<CommDefine.AbilityType>(eEncodeDecode, ref m_skillAbilityType);
            coder.EncodeDecode(eEncodeDecode, ref m_skillAbilityValue);
            coder.EncodeDecode(eEncodeDecode, ref m_coolTime);
            coder.EncodeDecode(eEncodeDecode, ref m_strIconName);
            coder.EncodeDecode(eEncodeDecode, ref m_SkillStartHpPercent);
            coder.EncodeDecode(eEncodeDecode, ref m_SkillUseMaxCount);
            coder.EncodeDecode(eEncodeDecode, ref m_SkillUseStartCoolTime);

            // The rune values and then the learning condition and cost come last. Fields added
            // after them leave every earlier position unchanged.
            coder.EncodeDecode(eEncodeDecode, ref m_RuneSkillValue);
            coder.EncodeDecode(eEncodeDecode, ref m_RuneEffect);

            coder.EncodeDecode(eEncodeDecode, ref m_SkillLearnConditionIndex);
            coder.EncodeDecode(eEncodeDecode, ref m_SkillLearnCost);

            // The result reflects the coder's error state after all twenty-nine calls, since
            // nothing between the calls stops early on an error.
            return !coder.HasError();
        }

        /// <summary>
        /// The name comes from m_strName.
        /// </summary>
        protected override string GetDataName()
        {
            return m_strName;
        }
    }
}
