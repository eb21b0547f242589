/*
 * Gathers the shared enumerations for database and server kinds, buffs and skills, items and
 * goods, quests, shop, mini-games, stages, world and server status, string filter categories and
 * abilities. Most are plain value lists, and WorldStatus is a bit flag set. Several enums rely on
 * implicit numbering, so inserting a member in the middle renumbers every later member.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;

namespace nonstopCommon
{
    public static class CommDefine
    {
        /// <summary>
        /// With None at 0, Max comes after the last real kind and equals 4, one more than Config.
        /// </summary>
        public enum DatabaseType : byte
        { 
            None,
            Auth,
            Game,
            Config,
            Max,
        }

        /// <summary>
        /// Max is 5 here, one above Relay, and a server kind added before it raises Max to match.
        /// </summary>
        public enum ServerType : Byte
        {
            None,
            Auth,
            Game,
            Manager,
            Relay,
            Max,
        }

        /// <summary>
        /// No member is 0, so a default-initialized field of this type holds a value that matches
        /// neither ADT_SHORT nor ADT_LONG. BUFF_KIND and BUFF_TARGET_TYPE also start at 1.
        /// </summary>
        public enum ATTCK_DISTANCE_TYPE
        {
            ADT_SHORT = 1,
            ADT_LONG = 2,
        }

        /// <summary>
        /// These numbers do not line up with AbilityType members of similar name: BT_HIT_GET_HP is
        /// 5 while AT_HIT_GET_HP is 11. Converting between the two types therefore needs an
        /// explicit mapping, not a cast.
        /// </summary>
        public enum BUFF_TYPE
        {
            BT_NONE = 0,
            BT_BLEEDING = 1,
            BT_FREEZING = 2,
            BT_STUN = 3,
            BT_DEFENCE_UP = 4,
            BT_HIT_GET_HP = 5,
            BT_MOVE_SPEED = 6,
            BT_ATTACK_SPEED = 7,
            BT_SKILL_COOLTIME_DOWN = 8,
            BT_CLONE_ONESELF = 9,
            BT_DEAD_GET_HP = 10,
            BT_RECOVERY_PER_SECOND = 11,
            BT_AGGRO = 12, //도발
            BT_SPAWN = 13, //소환
            BT_ATTACK = 14, //공격력
            BT_SKILLATTACK = 15, //스킬 공격력
            BT_GOLD_GAIN_UP = 16,
            BT_HOLLYBULLET = 17,
        }

        public enum BUFF_KIND
        {
            BK_Buff = 1,
            BK_Debuff = 2,
        }

        public enum BUFF_TARGET_TYPE
        {
            BTT_ENEMY = 1,
            BTT_ALLY = 2,
            BTT_MINE = 3,
        }

        public enum CardGameItemType : Byte
        {
            CGIT_Pick = 1,
            CGIT_Item = 2,
        }

        public enum EQUIP_DETAIL_TYPE
        {
            EDT_NONE = 0,
            EDT_HELMET = 1,
            EDT_ARMOR = 2,
            EDT_GLOVES = 3,
            EDT_SHOES = 4,
            EDT_WINGS =5,
            EDT_WEAPON = 6,
        }

        public enum EQUIP_GRADE
        {
            EG_NORMAL = 1,
            EG_HIGH = 2, //레어
            EG_UNIQUE = 3, //유니크
            EG_HERO = 4, //히어로
            EG_LEGEND =5, //전설
        }

        public enum GAMEITEM_TYPE
        {
            GAT_POTION = 1,     // 포션
            GAT_REVIVAL = 2,    // 부활권
            GAT_HOLYBULLET = 3, // 성속성
            GAT_GAMESPEED = 4,  // 게임 가속
            GAT_AUTOSKILL = 5,  // 자동 스킬
        }

        /// <summary>
        /// The gacha tickets come in three runs. Values 7 to 10 cover weapon, armor, accessory and
        /// wing, while 11 to 13 and 14 to 16 each cover only weapon, armor and accessory.
        /// </summary>
        public enum GOODS_TYPE
        {
            GT_NONE = 0,
            GT_EXP = 1,
            GT_GOLD = 2,
            GT_GEM = 3,
            GT_TOKEN = 4,
            GT_MEDAL = 5,
            GT_ENCHANTSTONE = 6,

            GT_LEGEND_WEAPON_GACHA_TICKET = 7,
            GT_LEGEND_ARMOR_GACHA_TICKET = 8,
            GT_LEGEND_ACCESSORY_GACHA_TICKET = 9,
            GT_LEGEND_WING_GACHA_TICKET = 10,

            GT_HERO_LEGEND_WEAPON_GACHA_TICKET = 11,
            GT_HERO_LEGEND_ARMOR_GACHA_TICKET = 12,
            GT_HERO_LEGEND_ACCESSORY_GACHA_TICKET = 13,
            
            GT_NORMAL_LEGEND_WEAPON_GACHA_TICKET = 14,
            GT_NORMAL_LEGEND_ARMOR_GACHA_TICKET = 15,
            GT_NORMAL_LEGEND_ACCESSORY_GACHA_TICKET = 16,
        }

        /// <summary>
        /// The byte backing limits values to 0 through 255, and IT_NONE at 0 is what a
        /// default-initialized item type reads as.
        /// </summary>
        public enum ITEM_TYPE : Byte
        {
            IT_NONE = 0, // no item type
            IT_NORMAL = 1,
            IT_EQUIP = 2, //착용아이템
            IT_ARTIFACT = 3, //유물
            IT_GOODS = 4, //재화
            IT_SOULSTONE = 5, //영혼석
            IT_GAMEITEM = 6, //게임내 아이템
            IT_SHOP = 7, //상점 구매 아이템
            IT_ADS = 8, //광고 종류
            IT_CASH = 9, //실제 돈을 내고 구매하는 아이템..
            IT_RANDOMBOX = 10, //랜덤 박스
            IT_PACKAGE = 11,       // 180306 cash, shop 이 달라서 패키지 아이템을 새로 만든다ㅏ 
            IT_SMITHY = 12,
            IT_SECRETREWARD = 13, // 비밀 보상
            IT_TITLENAME = 14, // 칭호
        }

        public enum MONSTER_TYPE : int
        {
            MT_Normal = 0,
            MT_Big = 1,
            MT_Metal = 2,
        }

        /// <summary>
        /// MAT_SkillAttack and MAT_Defence take 2 and 3 through implicit numbering after MAT_HP.
        /// </summary>
        public enum MainAbilityType : Byte
        {
            MAT_Attack = 0,
            MAT_HP = 1,
            MAT_SkillAttack,
            MAT_Defence,
        };

        public enum MiniGameType : Byte
        {
            MGT_Roulette = 1, // 룰렛
            MGT_Slot = 2,
            MGT_CardGame = 3, 
            MGT_Dart = 4, // 다트
        }

        /// <summary>
        /// QST_GroupID is 1 and QST_Grade is 2 through implicit numbering.
        /// </summary>
        public enum QuestSubType : Byte
        {
            QST_Index = 0,
            QST_GroupID,
            QST_Grade,
        };

        // 교차되는 항목이 있으므로 조심
        public enum QuestType : Byte
        {
            /// <summary>
            /// Every member after QT_NONE is numbered implicitly. QT_UserLevel is 1, QT_StageClear
            /// is 5, QT_SkillUse is 6, QT_ItemGet is 11 and QT_ItemCollection is 13, so inserting a
            /// member anywhere shifts the values of all members after it.
            /// </summary>
            QT_NONE = 0,
            QT_UserLevel,
            QT_Rebirth,
            QT_Revival,
            QT_StageGoal,
            QT_StageClear,
            // 도전과제는 여기까지.

            // 일일과제
            QT_SkillUse,
            QT_ShopUse,
            QT_MonsterKill,
            QT_ItemAccrue,
            QT_ItemUse,
            QT_ItemGet,

            // 계속 진행과제
            QT_ItemEnchant,
            QT_ItemCollection,
        };

        public enum SHOP_CATEGORY_TYPE : int
        {            
            SCT_SpecialPriceGoods = 1, //환상의 ** 카테고리
            SCT_EquipGacha = 2, // eout gacha
            SCT_Gem = 3,
            SCT_InGame = 4, // in game event
            SCT_ADS = 5,
        };

        /// <summary>
        /// SMI_All at 0 is the default value, and each store-specific market starts at 1.
        /// </summary>
        public enum SHOP_MARKET_ID : int
        {
            SMI_All = 0,
            SMI_Aos = 1, 
            SMI_Ios = 2,
            SMI_OneStore = 3,
        };

        /// <summary>
        /// Marked as flags, so members combine with bitwise or: Enable | Open is 3. A test such as
        /// (status &amp; WorldStatus.MaxCcu) != 0 checks a single bit. The literals are written
        /// wide, but each fits in the byte backing.
        /// </summary>
        [Flags]
        public enum WorldStatus : byte
        {            
            None = 0x00000000,
            Enable = 0x00000001,
            Open = 0x000000002,
            MaxCcu = 0x000000004, // 최대 CCU 가 지났는지
            NoMoreCreate = 0x00000008, // 캐릭 생성이 안되는
        };
        /// <summary>
        /// OPEN and CLOSE take 1 and 2 implicitly, and NONE at 0 is the default.
        /// </summary>
        public enum ServerStatus : byte
        {
            NONE = 0,
            OPEN,
            CLOSE
        };
        /// <summary>
        /// SCT_Achieve and SCT_Dont take 1 and 2 implicitly.
        /// </summary>
        public enum ShowConditionType : byte
        { 
            SCT_None = 0,
            SCT_Achieve,
            SCT_Dont,
        }
        /// <summary>
        /// SADT_NORMAL is 1 and SADT_KNOCKBACK is 2 through implicit numbering after SADT_NONE.
        /// </summary>
        public enum SKILL_ATTACK_DAMAGE_TYPE
        {
            SADT_NONE = 0,
            SADT_NORMAL,
            SADT_KNOCKBACK,
        }

        public enum SKILL_ATTACK_TARGET_RANGE_TYPE
        {
            SATRT_TARGET = 1,
            SATRT_ALL = 2,
        }

        public enum SKILL_ATTACK_TARGET_TYPE
        {
            SATT_ENEMY = 1,
            SATT_ALLY = 2,
            SATT_MINE = 3,
        }

        public enum SKILL_DETAIL_TYPE : Byte
        {
            SDT_NONE = 0,
            SDT_PASSIVE = 1,
            SDT_ATTACK = 2,
            SDT_PROJECTILE = 3,
            SDT_CLEAVE = 4,
            SDT_DASH = 5,
            SDT_SLASH = 6,
            SDT_JUMP_ATTACK = 7,
            SDT_ONESELF = 8,
            SDT_BLOW = 9,
            SDT_AUTHORITY = 10,
            SDT_WIDE_ATTACK = 11,
            SDT_METEOR = 12,
        }

        public enum SKILL_TYPE
        {
            ST_NORMAL = 1,
            ST_ACTIVE = 2,
            ST_PASSIVE = 3,
        }

        /// <summary>
        /// GST_Tutorial at 0 is what a default-initialized stage type reads as, and the other stage
        /// types are numbered explicitly from 1 to 9.
        /// </summary>
        public enum GameStageType : int
        {
            GST_Tutorial = 0,
            GST_Bar = 1, // 주점 던전.
            GST_Quest = 2,
            GST_Adventure = 3, // 놀이터 스테이지.
            GST_PK = 4,
            GST_PVPReady = 5,
            GST_PVP = 6,
            GST_Survival = 7,
            GST_GoldDungeon = 8,
            GST_BossDungeon = 9,
        }

        /// <summary>
        /// GSL_Easy at 0 is the default level.
        /// </summary>
        public enum GameStageLevel : int
        {
            GSL_Easy = 0,
            GSL_Normal = 1,
            GSL_Hard = 2,
        }

        public enum GameStageSurvivalChoiceType : int
        {
            GSSCT_Normal = 0,
            GSSCT_Random = 1,
        };

        /// <summary>
        /// SlangWord, BanWord and SpecialWord take 1, 2 and 3. This is a separate type from
        /// rtDataEnum.TABLE.StringFilter, which is a table identifier and not a filter category.
        /// </summary>
        public enum StringFilter : byte
        {
            None = 0,
            SlangWord,
            BanWord,
            SpecialWord,
        }

        /// <summary>
        /// Each combination value equals its number suffix, so SGCT_3 is 3.
        /// </summary>
        public enum SlotGameCombinationType : Byte
        {
            SGCT_None = 0,
            SGCT_1 = 1,
            SGCT_2 = 2,
            SGCT_3 = 3,
            SGCT_4 = 4,
            SGCT_5 = 5,
            SGCT_6 = 6,
        }

        /// <summary>
        /// Values are fixed explicitly from 0 to 22, and AT_MAX takes 23 implicitly, which is the
        /// count of all members including AT_NONE. A new ability placed just before AT_MAX with
        /// value 23 pushes AT_MAX to 24 automatically.
        /// </summary>
        public enum AbilityType : Byte
        {
            AT_NONE = 0,

            AT_CRITICAL_DAMAGE_RATE_UP = 1, // 치명타가 발동 했을때(치명타 퍼센트가 리턴을 true) 결과 데미지가 배로 되게 해주는 증폭값
            AT_CRITICAL_DAMAGE_USABLE_RATE_UP = 2, // 현재는 결정된 치명타 확률을 조정하는데 쓰임, 치명타 허용 확률을 증가 시킴
            AT_LONG_DISTANCE_DAMAGE_DOWN = 3,  //예) 10%면 원거리 데미지 - 10%
            AT_SHORT_DISTANCE_DAMAGE_DOWN = 4, //예) 10%면 근거리 데미지 - 10%

            AT_BLEEDING_RESIST = 5, //출혈 저항
            AT_FREEZING_RESIST = 6,
            AT_STUN_RESIST = 7,
            AT_KNOCK_BACK_RESIST = 8, //넉백 저항


            AT_MOVE_SPEED_UP = 9, //백분율로 즉 5% 이면 5 가 들어옴. 모든 백분율이 들어옴.
            AT_ATTACK_SPEED_UP = 10,

            AT_HIT_GET_HP = 11,
            AT_DEAD_GET_HP = 12,
            AT_RECOVERY_PER_SECOND = 13,

            AT_BOSS_DAMAGE_UP = 14,
            AT_HOLY_BULLET_DAMAGE_UP = 15, //성속성 고물을 들고 있을때 증폭된 데미지가 들어감(치명타 적용 이전)

            AT_ATTACK_ABILITY_UP = 16, // 기본 공격력
            AT_SKILL_ATTACK_DAMAGE_UP = 17, // 스킬로 나간 공격력

            AT_DEFENCE_UP = 18, //방어력
            AT_HP_UP = 19, // 체력
            AT_SKILL_COOLTIME_DOWN = 20, // 스킬 쿨타임 감소.

            AT_GOLD_GAIN_UP = 21,
            AT_TOKEN_GAIN_UP = 22,
            
            AT_MAX, // 마지막.
        }

    }
}
