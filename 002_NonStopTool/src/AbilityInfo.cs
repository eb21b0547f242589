/*
 * Holds a set of float stat bonuses, each starting at 0, and combines them field by field. The +
 * and - operators build a new instance from two existing ones and leave both operands unchanged.
 * Init and both AddAbilityInfo overloads change the instance they are called on. One overload adds
 * every field of another AbilityInfo. The other takes a single stAbilityInfo entry and adds its
 * m_fValue only to the field that matches its m_eAbilityType. No method clamps or rounds, so
 * totals can go negative or grow without limit.
 */
using nonstopCommon;
using AvoEx;

/// <summary>
/// Every field is listed by hand in the +, - operators, Init and the AbilityInfo overload of
/// AddAbilityInfo. A new field must be added to all four, and to the stAbilityInfo overload if an
/// ability type should feed it, or it will be silently left out of sums and resets.
/// </summary>
public class AbilityInfo
{
    /// <summary>
    /// 공격력 증가
    /// </summary>
	public float m_fAttackUp = 0;

    /// <summary>
    /// 스킬 공격력 증가
    /// </summary>
	public float m_fSkillAttackUp = 0;

    /// <summary>
    /// 방어력 증가
    /// </summary>
	public float m_fDefenceUp = 0;

    /// <summary>
    /// 최대 체력 증가
    /// </summary>
	public float m_fHpUp = 0;

    /// <summary>
    /// 크리티컬 데미지 배율 증가
    /// </summary>
	public float m_fCriticalDamageRateUp = 0;

    /// <summary>
    /// 크리티컬 발생 확률 증가
    /// </summary>
	public float m_fCriticalUsableRateUp = 0;

    /// <summary>
    /// 원거리 공격 받는 데미지 감소
    /// </summary>
	public float m_fLongDistanceDamageDown = 0;

    /// <summary>
    /// 근거리 공격 받는 데미지 감소
    /// </summary>
	public float m_fShortDistanceDamageDown = 0;

    /// <summary>
    /// 블리딩 상태 이상 내성
    /// </summary>
	public float m_fBleedingResist = 0;

    /// <summary>
    /// 빙결 상태 이상 내성
    /// </summary>
	public float m_fFreezingResist = 0;

    /// <summary>
    /// 스턴 상태 이상 내성
    /// </summary>
	public float m_fStunResist = 0;

    /// <summary>
    /// 녹백 상태 이상 내성
    /// </summary>
	public float m_fKnockBackResist = 0;

    /// <summary>
    /// 이동속도 증가
    /// </summary>
	public float m_fMoveSpeedUp = 0;

    /// <summary>
    /// 공격속도 증가
    /// </summary>
	public float m_fAttackSpeedUp = 0;

    /// <summary>
    /// 공격 시 체력 회복
    /// </summary>
	public float m_fHitGetHp = 0;

	/// <summary>
    /// 적 사망 시 체력 회복
    /// </summary>
	public float m_fDeadGetHp = 0;

    /// <summary>
    /// 초당 체력회복
    /// </summary>
	public float m_fRecoveryPerSecond = 0;

    /// <summary>
    /// 보스한테 주는 데미지 증가
    /// </summary>
	public float m_fBossDamageUp = 0;

    /// <summary>
    /// 샤이닝 데미지 증가
    /// </summary>
	public float m_fHolyBulletDamageUp = 0;

    /// <summary>
    /// 블리딩상태 발생확률 증가
    /// </summary>
	public float m_fBleedingProbabilityUp = 0;

    /// <summary>
    /// 빙결상태 발생확률 증가
    /// </summary>
	public float m_fFreezingProbabilityUp = 0;

    /// <summary>
    /// 스턴상태 발생확률 증가
    /// </summary>
	public float m_fStunProbabilityUp = 0;

    /// <summary>
    /// 넉백상태 발생확률 증가
    /// </summary>
	public float m_fKnockBackProbabilityUp = 0;

    /// <summary>
    /// 스킬쿨타임 감소
    /// </summary>
	public float m_fSkillCoolTimeDown = 0;

    /// <summary>
    /// 골드획득량 증가
    /// </summary>
	public float m_fGoldGainUp = 0;

    /// <summary>
    /// 자야석 획득량 증가
    /// </summary>
	public float m_fTokenGainUp = 0;


    /// <summary>
    /// 능력치 합산
    /// </summary>
	public static AbilityInfo operator +(AbilityInfo a, AbilityInfo b)
	{
		// Allocates a fresh instance and fills each field with the sum of the two operands, so a +
		// b never touches a or b. For example, m_fAttackUp 0.1 plus 0.05 gives 0.15. A null
		// operand throws NullReferenceException on the first field read.
		AbilityInfo abilityInfo = new AbilityInfo 
		{
			m_fAttackUp = a.m_fAttackUp + b.m_fAttackUp,
			m_fSkillAttackUp = a.m_fSkillAttackUp + b.m_fSkillAttackUp,
			m_fDefenceUp = a.m_fDefenceUp + b.m_fDefenceUp,
			m_fHpUp = a.m_fHpUp + b.m_fHpUp,

			m_fCriticalDamageRateUp = a.m_fCriticalDamageRateUp + b.m_fCriticalDamageRateUp,
			m_fCriticalUsableRateUp = a.m_fCriticalUsableRateUp + b.m_fCriticalUsableRateUp,

			m_fLongDistanceDamageDown = a.m_fLongDistanceDamageDown + b.m_fLongDistanceDamageDown,
			m_fShortDistanceDamageDown = a.m_fShortDistanceDamageDown + b.m_fShortDistanceDamageDown,

			m_fBleedingResist = a.m_fBleedingResist + b.m_fBleedingResist,
			m_fFreezingResist = a.m_fFreezingResist + b.m_fFreezingResist,
			m_fStunResist = a.m_fStunResist + b.m_fStunResist,
			m_fKnockBackResist = a.m_fKnockBackResist + b.m_fKnockBackResist,

			m_fMoveSpeedUp = a.m_fMoveSpeedUp + b.m_fMoveSpeedUp,
			m_fAttackSpeedUp = a.m_fAttackSpeedUp + b.m_fAttackSpeedUp,

			m_fHitGetHp = a.m_fHitGetHp + b.m_fHitGetHp,
			m_fDeadGetHp = a. m_fDeadGetHp + b.m_fDeadGetHp,
			m_fRecoveryPerSecond = a.m_fRecoveryPerSecond + b.m_fRecoveryPerSecond,

			m_fBossDamageUp = a.m_fBossDamageUp + b.m_fBossDamageUp,
			m_fHolyBulletDamageUp = a.m_fHolyBulletDamageUp + b.m_fHolyBulletDamageUp,

			m_fBleedingProbabilityUp = a.m_fBleedingProbabilityUp + b.m_fBleedingProbabilityUp,
			m_fFreezingProbabilityUp = a.m_fFreezingProbabilityUp + b.m_fFreezingProbabilityUp,
			m_fStunProbabilityUp = a.m_fStunProbabilityUp + b.m_fStunProbabilityUp,
			m_fKnockBackProbabilityUp = a.m_fKnockBackProbabilityUp + b.m_fKnockBackProbabilityUp,
			
			m_fSkillCoolTimeDown = a.m_fSkillCoolTimeDown + b.m_fSkillCoolTimeDown,

			m_fGoldGainUp = a.m_fGoldGainUp + b.m_fGoldGainUp,
			m_fTokenGainUp = a.m_fTokenGainUp + b.m_fTokenGainUp,
		};

		// Each use of + allocates a new object. AddAbilityInfo gives the same per-field sums in
		// place on an existing instance.
		return abilityInfo;
	}

    /// <summary>
    /// 능력치 뺄셈 연산
    /// </summary>
	public static AbilityInfo operator -(AbilityInfo a, AbilityInfo b)
	{
		// Subtracts b from a field by field into a new instance. Order matters and nothing is
		// clamped, so m_fAttackUp 0.05 - 0.1 gives -0.05. As with +, a null operand throws.
		AbilityInfo abilityInfo = new AbilityInfo 
		{
			m_fAttackUp = a.m_fAttackUp - b.m_fAttackUp,
			m_fSkillAttackUp = a.m_fSkillAttackUp - b.m_fSkillAttackUp,
			m_fDefenceUp = a.m_fDefenceUp - b.m_fDefenceUp,
			m_fHpUp = a.m_fHpUp - b.m_fHpUp,

			m_fCriticalDamageRateUp = a.m_fCriticalDamageRateUp - b.m_fCriticalDamageRateUp,
			m_fCriticalUsableRateUp = a.m_fCriticalUsableRateUp - b.m_fCriticalUsableRateUp,

			m_fLongDistanceDamageDown = a.m_fLongDistanceDamageDown - b.m_fLongDistanceDamageDown,
			m_fShortDistanceDamageDown = a.m_fShortDistanceDamageDown - b.m_fShortDistanceDamageDown,

			m_fBleedingResist = a.m_fBleedingResist - b.m_fBleedingResist,
			m_fFreezingResist = a.m_fFreezingResist - b.m_fFreezingResist,
			m_fStunResist = a.m_fStunResist - b.m_fStunResist,
			m_fKnockBackResist = a.m_fKnockBackResist - b.m_fKnockBackResist,

			m_fMoveSpeedUp = a.m_fMoveSpeedUp - b.m_fMoveSpeedUp,
			m_fAttackSpeedUp = a.m_fAttackSpeedUp - b.m_fAttackSpeedUp,

			m_fHitGetHp = a.m_fHitGetHp - b.m_fHitGetHp,
			m_fDeadGetHp = a. m_fDeadGetHp - b.m_fDeadGetHp,
			m_fRecoveryPerSecond = a.m_fRecoveryPerSecond - b.m_fRecoveryPerSecond,

			m_fBossDamageUp = a.m_fBossDamageUp - b.m_fBossDamageUp,
			m_fHolyBulletDamageUp = a.m_fHolyBulletDamageUp - b.m_fHolyBulletDamageUp,

			m_fBleedingProbabilityUp = a.m_fBleedingProbabilityUp - b.m_fBleedingProbabilityUp,
			m_fFreezingProbabilityUp = a.m_fFreezingProbabilityUp - b.m_fFreezingProbabilityUp,
			m_fStunProbabilityUp = a.m_fStunProbabilityUp - b.m_fStunProbabilityUp,
			m_fKnockBackProbabilityUp = a.m_fKnockBackProbabilityUp - b.m_fKnockBackProbabilityUp,
			
			m_fSkillCoolTimeDown = a.m_fSkillCoolTimeDown - b.m_fSkillCoolTimeDown,

			m_fGoldGainUp = a.m_fGoldGainUp - b.m_fGoldGainUp,
			m_fTokenGainUp = a.m_fTokenGainUp - b.m_fTokenGainUp,
		};

		// Adding b back to this result restores a's values up to float rounding.
		return abilityInfo;
	}

    /// <summary>
    /// 능력치 구조체 초기화
    /// </summary>
	public void Init()
	{
        // Puts every field back to 0, the same state the field initializers give a new instance.
        // Resetting before a fresh round of AddAbilityInfo calls keeps totals from earlier rounds
        // from carrying over.
        m_fAttackUp = 0;
        m_fSkillAttackUp = 0;
        m_fDefenceUp = 0;
        m_fHpUp = 0;
        m_fCriticalDamageRateUp = 0;
        m_fCriticalUsableRateUp = 0;
        m_fLongDistanceDamageDown = 0;
        m_fShortDistanceDamageDown = 0;
        m_fBleedingResist = 0;
        m_fFreezingResist = 0;
        m_fStunResist = 0;
        m_fKnockBackResist = 0;
        m_fMoveSpeedUp = 0;
        m_fAttackSpeedUp = 0;
        m_fHitGetHp = 0;
        m_fDeadGetHp = 0;
        m_fRecoveryPerSecond = 0;
        m_fBossDamageUp = 0;
        m_fHolyBulletDamageUp = 0;
        m_fBleedingProbabilityUp = 0;
        m_fFreezingProbabilityUp = 0;
        m_fStunProbabilityUp = 0;
        m_fKnockBackProbabilityUp = 0;
        m_fSkillCoolTimeDown = 0;
        m_fGoldGainUp = 0;
        m_fTokenGainUp = 0;
	}

	/// <summary>
    /// 능력치 추가
    /// </summary>
	public void AddAbilityInfo(AbilityInfo info)
	{
        // Adds every field of info onto this instance, giving the same values as this + info
        // without allocating. A null info throws. Passing this instance itself doubles every
        // field.
        m_fAttackUp += info.m_fAttackUp;
        m_fSkillAttackUp += info.m_fSkillAttackUp;
        m_fDefenceUp += info.m_fDefenceUp;
        m_fHpUp += info.m_fHpUp;
        m_fCriticalDamageRateUp += info.m_fCriticalDamageRateUp;
        m_fCriticalUsableRateUp += info.m_fCriticalUsableRateUp;
        m_fLongDistanceDamageDown += info.m_fLongDistanceDamageDown;
        m_fShortDistanceDamageDown += info.m_fShortDistanceDamageDown;
        m_fBleedingResist += info.m_fBleedingResist;
        m_fFreezingResist += info.m_fFreezingResist;
        m_fStunResist += info.m_fStunResist;
        m_fKnockBackResist += info.m_fKnockBackResist;
        m_fMoveSpeedUp += info.m_fMoveSpeedUp;
        m_fAttackSpeedUp += info.m_fAttackSpeedUp;
        m_fHitGetHp += info.m_fHitGetHp;
        m_fDeadGetHp += info.m_fDeadGetHp;
        m_fRecoveryPerSecond += info.m_fRecoveryPerSecond;
        m_fBossDamageUp += info.m_fBossDamageUp;
        m_fHolyBulletDamageUp += info.m_fHolyBulletDamageUp;
        m_fBleedingProbabilityUp += info.m_fBleedingProbabilityUp;
        m_fFreezingProbabilityUp += info.m_fFreezingProbabilityUp;
        m_fStunProbabilityUp += info.m_fStunProbabilityUp;
        m_fKnockBackProbabilityUp += info.m_fKnockBackProbabilityUp;
        m_fSkillCoolTimeDown += info.m_fSkillCoolTimeDown;
        m_fGoldGainUp += info.m_fGoldGainUp;
        m_fTokenGainUp += info.m_fTokenGainUp;
	}

    /// <summary>
    /// 능력치 추가
    /// </summary>
	public void AddAbilityInfo(stAbilityInfo info)
	{
        // The checks are separate ifs, not else-ifs, but m_eAbilityType holds one value, so at
        // most one field changes per call. A type with no branch leaves the instance untouched.
        // For example, AT_HP_UP with m_fValue 0.2 on m_fHpUp 0.1 gives 0.3. Repeated entries of
        // the same type keep adding up.
        if(info.m_eAbilityType == CommDefine.AbilityType.AT_ATTACK_ABILITY_UP)
            m_fAttackUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_SKILL_ATTACK_DAMAGE_UP)
            m_fSkillAttackUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_DEFENCE_UP)
            m_fDefenceUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_HP_UP)
            m_fHpUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_CRITICAL_DAMAGE_RATE_UP)
            m_fCriticalDamageRateUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP)
            m_fCriticalUsableRateUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_LONG_DISTANCE_DAMAGE_DOWN)
            m_fLongDistanceDamageDown += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_SHORT_DISTANCE_DAMAGE_DOWN)
            m_fShortDistanceDamageDown += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_BLEEDING_RESIST)
            m_fBleedingResist += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_FREEZING_RESIST)
            m_fFreezingResist += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_STUN_RESIST)
            m_fStunResist += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_KNOCK_BACK_RESIST)
            m_fKnockBackResist += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_MOVE_SPEED_UP)
            m_fMoveSpeedUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_ATTACK_SPEED_UP)
            m_fAttackSpeedUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_HIT_GET_HP)
            m_fHitGetHp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_DEAD_GET_HP)
            m_fDeadGetHp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_RECOVERY_PER_SECOND)
            m_fRecoveryPerSecond += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_BOSS_DAMAGE_UP)
            m_fBossDamageUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_HOLY_BULLET_DAMAGE_UP)
            m_fHolyBulletDamageUp += info.m_fValue;

        // This overload has no branch for the four ...ProbabilityUp fields. Those fields change
        // only through the AbilityInfo overload, the operators or direct assignment.
        if(info.m_eAbilityType == CommDefine.AbilityType.AT_SKILL_COOLTIME_DOWN)
            m_fSkillCoolTimeDown += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_GOLD_GAIN_UP)
            m_fGoldGainUp += info.m_fValue;

        if(info.m_eAbilityType == CommDefine.AbilityType.AT_TOKEN_GAIN_UP)
            m_fTokenGainUp += info.m_fValue;
	}
}
