/*
 * Defines the byte and int codes the data engine uses for body kinds, encode or decode direction,
 * result errors, table groups and table identifiers. TABLE values fall into three bands: language
 * tables between LanguageBegin and LanguageMax, content tables from ContentsBegin upward, and
 * grouped tables whose value carries a GROUP number in its upper 16 bits.
 */
namespace nonstopCommon.Data.Engine
{
    public enum BODYTYPE : byte
    {
        Body,
        Link,
    }
    public enum ENCODEDECODE : byte
    {
        Encode,
        Decode,
    }
    public static class rtDataEnum
    {
        /// <summary>
        /// Success is 0, so an Error that is default-initialized reads as Success.
        /// </summary>
        public enum Error : byte
        {
            Success,
            LinkNameNotFound,
            InputDataIsNull,
            TableNotFound,
            DuplicatedIndex,
            AllocateDataFailed,
            LinkOneIsOnlyOneLink,
            LinkDictionaryDuplicatedIndex,
            DuplicateFilterKey,
        }
        /// <summary>
        /// Each value except None equals the upper 16 bits of the matching grouped TABLE base: Unit
        /// 1 pairs with 65536 (1 &lt;&lt; 16), and Stage 5 pairs with 327680 (5 &lt;&lt; 16).
        /// </summary>
        public enum GROUP : byte
        {
            None = 0,
            Unit = 1,
            Item = 2,
            Skill = 3,
            Assignment = 4,
            Stage = 5,
        }
        public enum TABLE : int
        {
            None = 0,
            /// <summary>
            /// Implicit numbering gives LanguageEnglish 21 through LanguageVietnam 28 and
            /// LanguageMax 29, so every language table lies strictly between LanguageBegin and
            /// LanguageMax, and a new language inserted before LanguageMax pushes it up by one.
            /// </summary>
            LanguageBegin = 20,
            LanguageEnglish,
            LanguageKorean,
            LanguageJapan,
            LanguageChinaSim,
            LanguageChinaTrad,
            LanguageIndonesia,
            LanguageRussia,
            LanguageVietnam,
            LanguageMax,
            StringFilter = 98,
            KeyValue = 99,

            ContentsBegin = 100,
            Buff = 101,
            EquipEnchant = 103,
            SubAbilityValueRate = 104,
            UnitReward = 105,
            StageReward = 106,
            BossReward = 107,
            AchievementList = 108,
            Roulette = 109,
            RandomBoxItemList = 110,
            PackageItem = 111,
            Attendance = 112,
            Shop = 114,
            TitleValue = 115,
            PvPRank = 116,
            PvPRankingReward = 117,
            MiniGame = 118,
            SurvivalStageMode = 119,
            AccountInfo = 120,
            KillCountReward = 121,
            VAT_Tex = 122,
            PlayerSkill = 123,
            BuffRoulette = 124,
            CardGame = 125,
            SlotGame = 126,
            EquipCompose = 127,

            Unit = 65536,
            Player = 65537,
            Enemy = 65538,
            Guardian = 65539,

            /// <summary>
            /// Grouped members add a small offset to the group base: Equip is 131076, which is 2
            /// &lt;&lt; 16 plus 4, and 131076 &gt;&gt; 16 gives 2, the value of GROUP.Item.
            /// </summary>
            Item = 131072,
            Goods = 131073,
            SoulStone = 131074,
            GameItem = 131075,
            Equip = 131076,
            Artifact = 131077,

            RandomBox = 131078,
            Package = 131079,
            Smithy = 131080,
            SecretReward = 131081,
            TitleName = 131082,
            BuffItem = 131083,

            Skill = 196608,

            Assignment = 262144,
            Challenge = 262145,
            Achievement = 262146,
            Quest = 262147,

            Stage = 327680,
            QuestStage = 327681,
            AdventureStage = 327682,
            EasyStage = 327683,
            PKDungeonStage = 327684,
            SurvivalStage = 327685,
            BossDungeonStage = 327686,
        }
    }
}
