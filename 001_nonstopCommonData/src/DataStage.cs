/*
 * Declares the stage record types. Adventure, boss dungeon and quest stages build on rtDataStage,
 * and survival and easy stages build on the adventure stage. Each stage subclass calls its base
 * EncodeDecode first, so its layout is the base fields followed by any fields it adds; a subclass
 * with no fields of its own has exactly its parent's layout. A survival mode record holds level
 * bounds, a choice type, a clear point and a bonus-stage probability, plus links to normal, boss
 * and bonus stages that are not coded.
 */
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    [rtDataAttribute(rtDataEnum.TABLE.AdventureStage)]
    public class rtDataAdventureStage : rtDataStage
    {
        /// <summary>
        /// This field comes after every rtDataStage field in the layout, and the survival and easy
        /// stages inherit it.
        /// </summary>
        public int m_OpenQuestCondition;

        public rtDataAdventureStage(rtDataEnum.TABLE eTable, int nIndex)
            : base(eTable, nIndex)
        {
        }

        /// <summary>
        /// This factory takes the same (table, index) parameters as the constructor and returns the
        /// concrete type as rtData. Every record class here has one.
        /// </summary>
        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataAdventureStage(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            base.EncodeDecode(eEncodeDecode, coder);

            // The field is appended after the base fields because the coder matches values by
            // position. Moving this call would shift where the field is read from previously
            // encoded data.
            coder.EncodeDecode(eEncodeDecode, ref m_OpenQuestCondition);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            // strViewName comes from rtDataStage, and each stage class below repeats this
            // override.
            return strViewName;
        }
    }


    [rtDataAttribute(rtDataEnum.TABLE.BossDungeonStage)]
    public class rtDataBossDungeonStage : rtDataStage
    {
        public rtDataBossDungeonStage(rtDataEnum.TABLE eTable, int nIndex)
            : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataBossDungeonStage(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // This class has no fields of its own, so its layout is the same as rtDataStage's.
            base.EncodeDecode(eEncodeDecode, coder);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return strViewName;
        }
    }

    
    [rtDataAttribute(rtDataEnum.TABLE.SurvivalStageMode)]
    public class rtDataSurvivalStageMode : rtData
    {
        public int m_StartLevel;
        public int m_EndLevel;
        public CommDefine.GameStageSurvivalChoiceType m_ChoiceType;
        public int m_ClearPoint;
        public float m_BonusStageProb;

        /// <summary>
        /// These are two link lists and one single link, each built with a name string.
        /// EncodeDecode does not write any of them.
        /// </summary>
        public rtDataLinkList<rtDataStage> linkInstanceSurvivalStage;
        public rtDataLinkList<rtDataStage> linkInstanceSurvivalBossStage;
        public rtDataLinkOne<rtDataStage> linkInstanceSurvivalBonusStage;

        public rtDataSurvivalStageMode(rtDataEnum.TABLE eTable, int nIndex)
            : base(eTable, nIndex)
        {
            linkInstanceSurvivalStage = new rtDataLinkList<rtDataStage>(this, "linkInstanceSurvivalStage");
            linkInstanceSurvivalBossStage = new rtDataLinkList<rtDataStage>(this, "linkInstanceSurvivalBossStage");
            linkInstanceSurvivalBonusStage = new rtDataLinkOne<rtDataStage>(this, "linkInstanceSurvivalBonusStage");
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataSurvivalStageMode(eTable, nIndex);
        }

        /// <summary>
        /// This method does not call base.EncodeDecode, like the other direct rtData subclasses in
        /// these files, and the class has no GetDataName override.
        /// </summary>
        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The choice type is coded first, ahead of the level bounds, so the layout order
            // differs from the declaration order.
            coder.EncodeDecodeEnum(eEncodeDecode, ref m_ChoiceType);

            coder.EncodeDecode(eEncodeDecode, ref m_StartLevel);

            coder.EncodeDecode(eEncodeDecode, ref m_EndLevel);

            coder.EncodeDecode(eEncodeDecode, ref m_ClearPoint);

            // This is a float probability, and nothing here checks its range.
            coder.EncodeDecode(eEncodeDecode, ref m_BonusStageProb);

            return !coder.HasError();
        }
    }

    
    [rtDataAttribute(rtDataEnum.TABLE.SurvivalStage)]
    public class rtDataSurvivalStage : rtDataAdventureStage
    {
        public rtDataSurvivalStage(rtDataEnum.TABLE eTable, int nIndex)
            : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataSurvivalStage(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // This calls the adventure stage coder, so the layout is the rtDataStage fields plus
            // m_OpenQuestCondition.
            base.EncodeDecode(eEncodeDecode, coder);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return strViewName;
        }
    }


    [rtDataAttribute(rtDataEnum.TABLE.EasyStage)]
    public class rtDataEasyStage : rtDataAdventureStage
    {
        public rtDataEasyStage(rtDataEnum.TABLE eTable, int nIndex)
            : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataEasyStage(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The layout is the same as the survival stage's: the adventure stage fields and
            // nothing more.
            base.EncodeDecode(eEncodeDecode, coder);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return strViewName;
        }
    }


    [rtDataAttribute(rtDataEnum.TABLE.QuestStage)]
    public class rtDataQuestStage : rtDataStage
    {
        public rtDataQuestStage(rtDataEnum.TABLE eTable, int nIndex)
            : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataQuestStage(eTable, nIndex);
        }

        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // Quest stages derive directly from rtDataStage, so unlike the adventure-based stages
            // they carry no m_OpenQuestCondition.
            base.EncodeDecode(eEncodeDecode, coder);

            return !coder.HasError();
        }

        protected override string GetDataName()
        {
            return strViewName;
        }
    }
}
