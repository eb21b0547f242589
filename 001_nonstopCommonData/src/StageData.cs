/*
 * Record classes for stage and unit tables. Each is tagged with its table through rtDataAttribute
 * and has a static Alloc factory with the same signature that builds a fresh instance. Each
 * EncodeDecode reads or writes the class's scalar and array fields in a fixed order through the
 * coder. Derived classes run the base part first and then add their own fields, so a derived
 * record's layout is the base layout followed by its extras. Constructors create the named links
 * each record can hold, and GetDataName overrides pick the field used as the language key for
 * display names.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    // Stage Data Table

    // rtDataStage
    // -> rtDataBossReward
    // -> rtDataUnitReward
    // -> rtDataStageReward

    [rtDataAttribute(rtDataEnum.TABLE.PKDungeonStage)]
    public class rtDataPKDungeonStage : rtDataStage
    {
        // 적 생성
        public float m_EnemySpawnTime = 0; // 적 스폰 주기

        // 메탈 몬스터
        public int m_MetalMonsterIndex = 0;
        public float m_MetalMonsterSpawnRate = 0;
        public int m_MetalMonsterRewardMaxCount = 0;    // 최대 리워드 개수
        public int m_MetalMonsterRewardGroupIndex = 0;  // 리워드 그룹 인덱스

        // 근접 몬스터
        public int m_BigMonsterIndex = 0;
        public float m_BigMonsterSpawnRate = 0;
        public int m_BigMonsterRewardMaxCount = 0;    // 최대 리워드 개수
        public int m_BigMonsterRewardGroupIndex = 0;  // 리워드 그룹 인덱스

        public rtDataPKDungeonStage(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        /// <summary>
        /// Every record class here has an Alloc of this shape, returning a new instance with the
        /// given table and index; the table passed in is stored as given, not checked against the
        /// attribute.
        /// </summary>
        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataPKDungeonStage(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The base result is ignored; success is decided by the coder's error state after all
            // fields, and the base stage fields must come first for stored data to line up.
            base.EncodeDecode(eEncodeDecode, coder);

            coder.EncodeDecode(eEncodeDecode, ref m_EnemySpawnTime);

            coder.EncodeDecode(eEncodeDecode, ref m_MetalMonsterIndex);
            coder.EncodeDecode(eEncodeDecode, ref m_MetalMonsterSpawnRate);
            coder.EncodeDecode(eEncodeDecode, ref m_MetalMonsterRewardMaxCount);
            coder.EncodeDecode(eEncodeDecode, ref m_MetalMonsterRewardGroupIndex);

            coder.EncodeDecode(eEncodeDecode, ref m_BigMonsterIndex);
            coder.EncodeDecode(eEncodeDecode, ref m_BigMonsterSpawnRate);
            coder.EncodeDecode(eEncodeDecode, ref m_BigMonsterRewardMaxCount);
            coder.EncodeDecode(eEncodeDecode, ref m_BigMonsterRewardGroupIndex);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            // Uses the same key as the base stage, the view name, so the display name comes from
            // the language entry keyed by strViewName.
            return strViewName;
        }
    }

    /// <summary>
    /// Adds no fields of its own; its layout is that of rtDataReward.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.BossReward)]
    public class rtDataBossReward : rtDataReward
    {
        public rtDataBossReward(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataBossReward(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            base.EncodeDecode(eEncodeDecode, coder);
            return !coder.HasError();
        }
    }

    /// <summary>
    /// Like the boss reward, this adds no fields; only the table tag differs.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.UnitReward)]
    public class rtDataUnitReward : rtDataReward
    {
        public rtDataUnitReward(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataUnitReward(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            base.EncodeDecode(eEncodeDecode, coder);
            return !coder.HasError();
        }
    }

    /// <summary>
    /// Like the other rewards, this adds no fields; only the table tag differs.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.StageReward)]
    public class rtDataStageReward : rtDataReward
    {
        public rtDataStageReward(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataStageReward(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            base.EncodeDecode(eEncodeDecode, coder);
            return !coder.HasError();
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.Stage)]
    public class rtDataStage : rtData
    {
        public string strStageSimpleName = string.Empty;
        public CommDefine.GameStageType m_GameStageType;
        public CommDefine.GameStageLevel m_GameStageLevel; // 난이도
        public string strViewName = string.Empty;
        public string strViewSubName = string.Empty;
        public int m_ThemaNumber = 0;               // 배경 인덱스
        public string m_strLevelXmlFile = string.Empty;
        public string m_strEnvironmentEffectName = string.Empty;
        public int m_PlayerSpawnGroupIndex = 0; // 게이트로 진입 시 생성되는 유닛
        public int m_nStageLevel = 0;
        /// <summary>
        /// Stays null until decoded; the coder fills each array on its own, and nothing here checks
        /// that its length matches m_ArrayEnemySpawnCount.
        /// </summary>
        public int[] m_nArrayIndexEnemyIndex = null;
        public int[] m_ArrayEnemySpawnCount = null;
        public int m_nIndexBoss = 0;
        public float m_UnitRewardRate = 0.0f;
        public int m_UnitRewardGroupIndex = 0;
        public int m_StageRewardMaxCount = 0;
        public int m_StageRewardGroupIndex = 0;
        public int m_nRewardGold;
        public int m_nClearPoint;
        public int[] m_nArrayBossTroopEnemyIndex = null;

        /// <summary>
        /// The link names passed in the constructor are the strings AppendLinkData looks up, so
        /// renaming one changes which stored link names resolve.
        /// </summary>
        public rtDataLinkOne<rtDataStage> linkInstanceStageNext;
        public rtDataLinkOne<rtDataStage> linkInstanceStagePre;

        public rtDataStage( rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            // Creating the links in the constructor registers them with this record at once,
            // before any data is appended.
            this.linkInstanceStageNext = new rtDataLinkOne<rtDataStage>(this, "linkInstanceStageNext");
            this.linkInstanceStagePre = new rtDataLinkOne<rtDataStage>(this, "linkInstanceStagePre");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataStage(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // Field order here is the stored layout and differs from declaration order; the theme
            // number comes before the simple name, and the link fields are not coded here.
            coder.EncodeDecodeEnum(eEncodeDecode, ref m_GameStageType);
            coder.EncodeDecodeEnum(eEncodeDecode, ref m_GameStageLevel);
            coder.EncodeDecode(eEncodeDecode, ref m_ThemaNumber);
            coder.EncodeDecode(eEncodeDecode, ref strStageSimpleName);
            coder.EncodeDecode(eEncodeDecode, ref strViewName);
            coder.EncodeDecode(eEncodeDecode, ref strViewSubName);
            coder.EncodeDecode(eEncodeDecode, ref m_strLevelXmlFile);
            coder.EncodeDecode(eEncodeDecode, ref m_strEnvironmentEffectName);
            coder.EncodeDecode(eEncodeDecode, ref m_PlayerSpawnGroupIndex);

            coder.EncodeDecode(eEncodeDecode, ref m_nStageLevel);
            coder.EncodeDecode(eEncodeDecode, ref m_nIndexBoss);
            coder.EncodeDecode(eEncodeDecode, ref m_UnitRewardRate);
            coder.EncodeDecode(eEncodeDecode, ref m_UnitRewardGroupIndex);
            coder.EncodeDecode(eEncodeDecode, ref m_StageRewardMaxCount);
            coder.EncodeDecode(eEncodeDecode, ref m_StageRewardGroupIndex);
            coder.EncodeDecode(eEncodeDecode, ref m_nRewardGold);
            coder.EncodeDecode(eEncodeDecode, ref m_nClearPoint);

            coder.EncodeDecode(eEncodeDecode, ref m_nArrayIndexEnemyIndex);
            coder.EncodeDecode(eEncodeDecode, ref m_ArrayEnemySpawnCount);
            coder.EncodeDecode(eEncodeDecode, ref m_nArrayBossTroopEnemyIndex);

            return !coder.HasError();
        }

        /// <summary>
        /// Stage display names are looked up by strViewName, so an empty view name gives an empty
        /// key instead of the index.
        /// </summary>
        protected override string GetDataName()
        {
            return strViewName;
        }
    }

    // Unit Data Table
    [rtDataAttribute(rtDataEnum.TABLE.Enemy)]
    public class rtDataEnemy : rtDataUnit
    {
        public CommDefine.MONSTER_TYPE m_MonsterType = CommDefine.MONSTER_TYPE.MT_Normal;
        public int[] m_MonsterGroupID = null;
        public float m_AttackApplyRate = 1.0f;
        public float m_SkillAttackApplyRate = 1.0f;
        public float m_DefenceApplyRate = 1.0f;
        public float m_HPApplyRate = 1.0f;
        public float m_RewardGoldApplyRate = 1.0f;
        public float m_fExpRate = 0.0f;
        public CommDefine.AbilityType[] m_AbilityTypeList = null;
        public float[] m_AbilityValueList = null;
        public int	  m_nRGBNameColor = 0;

        public rtDataEnemy(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataEnemy(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // Unit fields are coded first, then the enemy's own fields in this order.
            base.EncodeDecode(eEncodeDecode, coder);

            coder.EncodeDecodeEnum(eEncodeDecode, ref m_MonsterType);
            coder.EncodeDecode(eEncodeDecode, ref m_MonsterGroupID);
            coder.EncodeDecode(eEncodeDecode, ref m_AttackApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_SkillAttackApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_DefenceApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_HPApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_RewardGoldApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_fExpRate);
            // The ability types go through the enum-array overload and the values through the
            // plain float-array one; the two arrays are coded independently with no length check.
            coder.EncodeDecodeEnum(eEncodeDecode, ref m_AbilityTypeList);
            coder.EncodeDecode(eEncodeDecode, ref m_AbilityValueList);
            coder.EncodeDecode(eEncodeDecode, ref m_nRGBNameColor);

            return !coder.HasError();
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.Guardian)]
    public class rtDataGuardian : rtDataUnit
    {
        public float m_AttackApplyRate = 1.0f;
        public float m_SkillAttackApplyRate = 1.0f;
        public float m_DefenceApplyRate = 1.0f;
        public float m_HPApplyRate = 1.0f;

        public rtDataGuardian(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataGuardian(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // Guardian records are the unit layout plus four rates; the rates stay at 1.0 when a
            // record is built without decoding.
            base.EncodeDecode(eEncodeDecode, coder);

            coder.EncodeDecode(eEncodeDecode, ref m_AttackApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_SkillAttackApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_DefenceApplyRate);
            coder.EncodeDecode(eEncodeDecode, ref m_HPApplyRate);

            return !coder.HasError();
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.Player)]
    public class rtDataPlayer : rtDataUnit
    {
        // 자신의 액티브 스킬 링크
        public rtDataLinkList<rtDataPlayerSkill> linkPlayerSkillActive;

        public rtDataPlayer(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            // Adds a fifth link to the four created by the unit constructor, which runs first.
            this.linkPlayerSkillActive = new rtDataLinkList<rtDataPlayerSkill>(this, "linkPlayerSkillActive");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataPlayer(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // Player records add no coded fields, and the active skill link is not coded here.
            base.EncodeDecode(eEncodeDecode, coder);
            return !coder.HasError();
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.Unit)]
    public class rtDataUnit : rtData
    {
        public string m_strName = string.Empty;
        public string m_strPrefab = string.Empty;
        public float m_Scale = 1.0f;
        public float m_attackDelay = 0.0f;
        public float m_moveSpeed = 0.0f;
        public float m_findEnemyDistance = 0.0f;
        public float m_findAllyAttackDistance = 0.0f;
        public int m_gamePoint = 0;
        public string m_VariationsTextuerName = string.Empty;
        public string m_strMaterialName = string.Empty;

        /// <summary>
        /// One-target links hold at most one skill and reject a second append, while the active
        /// link is a list.
        /// </summary>
        public rtDataLinkOne<rtDataSkill> linkSkillNormal;
        public rtDataLinkList<rtDataSkill> linkSkillActive;
        // 스폰 직후 발동되는 스킬
        public rtDataLinkOne<rtDataSkill> linkSkillSpawn;
        public rtDataLinkOne<rtDataSkill> linkSkillDeSpawn;

        public string m_IconName = string.Empty; // 유닛 아이콘 파일 이름 (Ex: firda.png, set.png)

        public rtDataUnit(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
            // All four links are registered with this record by name as they are built; subclass
            // constructors add theirs afterward.
            this.linkSkillNormal = new rtDataLinkOne<rtDataSkill>(this, "linkSkillNormal");
            this.linkSkillActive = new rtDataLinkList<rtDataSkill>(this, "linkSkillActive");
            this.linkSkillSpawn = new rtDataLinkOne<rtDataSkill>(this, "linkSkillSpawn");
            this.linkSkillDeSpawn = new rtDataLinkOne<rtDataSkill>(this, "linkSkillDeSpawn");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataUnit(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // Field order here is the stored layout; m_IconName is coded last even though it is
            // declared after the links.
            coder.EncodeDecode(eEncodeDecode, ref m_strName);
            coder.EncodeDecode(eEncodeDecode, ref m_strPrefab);
            coder.EncodeDecode(eEncodeDecode, ref m_Scale);
            coder.EncodeDecode(eEncodeDecode, ref m_attackDelay);
            coder.EncodeDecode(eEncodeDecode, ref m_moveSpeed);
            coder.EncodeDecode(eEncodeDecode, ref m_findEnemyDistance);
            coder.EncodeDecode(eEncodeDecode, ref m_findAllyAttackDistance);
            coder.EncodeDecode(eEncodeDecode, ref m_gamePoint);
            coder.EncodeDecode(eEncodeDecode, ref m_VariationsTextuerName);
            coder.EncodeDecode(eEncodeDecode, ref m_strMaterialName);
            coder.EncodeDecode(eEncodeDecode, ref m_IconName);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            // Units, and the enemy, guardian and player classes that inherit this, use m_strName
            // as the language key for Name.
            return m_strName;
        }
    }
}
