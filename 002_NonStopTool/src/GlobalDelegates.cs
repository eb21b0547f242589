/*
 * Declares the delegate types used for events and callbacks, each named after its parameter list.
 * Most return void and only notify. Those returning bool pass a yes/no answer back to whoever
 * invokes them. A few return an object that the handler supplies: a Guardian, an ItemInfo or a
 * UIListItemBase. The using directives bring in the table, engine-data and social-platform types
 * that these signatures refer to.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

/// <summary>
/// Handlers receive the ManagedParticleRes instance that is being destroyed.
/// </summary>
public delegate void EventDestroy(ManagedParticleRes destructedObject);

public delegate void NonStopAniEventDataListenerEventParam(AniEventData info);
/// <summary>
/// When several handlers are combined on a bool-returning delegate, invoking it runs every handler
/// but returns only the last handler's result.
/// </summary>
public delegate bool NonStopAniEventListenerEventParam(AniEventInfo info);
public delegate void NonStopEventListeneEnumTableParam(rtDataEnum.TABLE languageTable);
public delegate void NonStopEventListeneGameItemInfoBoolParam(GameItemInfo itemInfo, bool b);
public delegate void NonStopEventListeneGameItemInfoParam(GameItemInfo itemInfo);
public delegate bool NonStopEventListeneGoldExchangeParam(double d);
public delegate bool NonStopEventListeneGuardianDataParam(rtDataGuardian g);
/// <summary>
/// Unlike the bool check on the same data type above it, this one returns a Guardian to the caller.
/// </summary>
public delegate Guardian NonStopEventListeneGuardianSpawn(rtDataGuardian g);
public delegate void NonStopEventListeneItemBuyCountParam(GAMEITEM_TYPE e, int n);
public delegate void NonStopEventListeneItemDataDoubleParam(rtDataItem itemData, double d);
/// <summary>
/// Takes the same parameters as the void item-and-double listener above it, but the handler hands
/// an ItemInfo back to the caller.
/// </summary>
public delegate ItemInfo NonStopEventListeneItemDataDoubleParamItemInfo(rtDataItem itemData, double d);
public delegate void NonStopEventListeneItemDataIntParam(rtDataItem itemData, int n);
public delegate ItemInfo NonStopEventListeneSmithyDataParam(rtDataSmithy itemData);
public delegate void NonStopEventListeneTrainingPhaseParam(TutorialPhase type);
public delegate void NonStopEventListeneUIRadioButtonParam(UIRadioButton radio);
public delegate void NonStopEventListeneUISkillItemParam(UISkillItem skillItem);
/// <summary>
/// Parameterless notification; the parameterless variant that returns bool is
/// NonStopEventListenerboolReturn further down.
/// </summary>
public delegate void NonStopEventListener();
public delegate void NonStopEventListenerBoolParam(bool b);
public delegate void NonStopEventListenerBuffParam(Buff buff);
public delegate void NonStopEventListenerCItemBaseInfoParam(CItemBaseInfo info);
public delegate bool NonStopEventListenerCheckGoods(GOODS_TYPE type, double d, bool b);
public delegate void NonStopEventListenerDamageParam(Unit unit, double dDamage, DAMAGE_TYPE eDmgType);
public delegate void NonStopEventListenerDateTimeParam(DateTime timezone);
public delegate void NonStopEventListenerGAME_MODE_TYPEParam(GAME_MODE_TYPE eMode);
public delegate void NonStopEventListenerHPGageParam(Unit unit, double dCurGage, double dMaxGage);
public delegate void NonStopEventListenerHealParam(Unit unit, double dHeal);
public delegate void NonStopEventListenerIntBoolParam(int n, bool b);
public delegate void NonStopEventListenerIntDoubleParam(int n, double d);
public delegate void NonStopEventListenerIntIntParam(int n1, int n2);
public delegate void NonStopEventListenerIntParam(int n);
public delegate void NonStopEventListenerItemInfoAndBoolParam(ItemInfo itemInfo, bool b);
public delegate void NonStopEventListenerItemInfoDoubleParam(ItemInfo itemInfo, double d);
public delegate void NonStopEventListenerItemInfoParam(ItemInfo itemInfo);
public delegate bool NonStopEventListenerMainAbilityTypeDoubleParam(MainAbilityType type, double d);
public delegate void NonStopEventListenerMenuInGameTypeBoolParam(MENU_INGAME_TYPE type, bool b);
public delegate void NonStopEventListenerMiniGameDataIntParam(rtDataMiniGame data, int nBatting);
public delegate void NonStopEventListenerMiniGameDataParam(rtDataMiniGame data);
public delegate void NonStopEventListenerObjectParam(object o);
public delegate void NonStopEventListenerPopUpUIParam(UIPopUp popup);
public delegate void NonStopEventListenerQuestInfoQuestTypeParam(QuestInfo questInfo, QuestKindType eType);
public delegate void NonStopEventListenerRewardItemInfoParam(List<CItemBaseInfo> list);
public delegate void NonStopEventListenerShopItemDataIntParam(rtDataShop shotData, int n);
public delegate void NonStopEventListenerShortParam(short w);
/// <summary>
/// MapToolUISoundBGMList declares its OnSelectBGM event with this type and passes it the selected
/// list item's label text.
/// </summary>
public delegate void NonStopEventListenerStringParam(string str);
public delegate void NonStopEventListenerUIAlramParam(UIAlram alram);
public delegate bool NonStopEventListenerUIArtifactBuyItemParam(UIArtifactBuyItem buyItem);
public delegate void NonStopEventListenerUICardItemParam(UICardItem card);
public delegate bool NonStopEventListenerUIEnchantParam(UIEnchant ui);
public delegate void NonStopEventListenerUIGuardianListItemParam(UIGuardianListItem guardian);
public delegate void NonStopEventListenerUIInventoryDetailInfoParam(UIInventoryDetailInfo item);
public delegate void NonStopEventListenerUIInventoryItemParam(UIInventoryItem item);
public delegate void NonStopEventListenerUIItemParam(UIItem item);
/// <summary>
/// Returns a UIListItemBase for an int argument instead of receiving one, unlike the list-item
/// listener that follows.
/// </summary>
public delegate UIListItemBase NonStopEventListenerUIListItemBase(int n);
public delegate void NonStopEventListenerUIListItemBaseParam(UIListItemBase itemBase);
public delegate void NonStopEventListenerUIMessageBoxParam(UIMessageBox box);
public delegate void NonStopEventListenerUIMessageParam(UIMessage box);
public delegate void NonStopEventListenerUIMiniGameDartPinParam(UIMiniGameDartPin uiPin);
public delegate void NonStopEventListenerUISecretRewardIntParam(UISecretReward sr, int n);
public delegate void NonStopEventListenerUITitleNameItemParam(UITitleNameItem ui);
public delegate void NonStopEventListenerUnitHitInfoParam(Unit unit, HitInfo hitInfo);
public delegate void NonStopEventListenerUnitParam(Unit unit);
public delegate bool NonStopEventListenerboolReturn();
public delegate void NonStopEventListenerfloatParam(float f);
/// <summary>
/// These three take arrays of the UnityEngine.SocialPlatforms achievement, score and user-profile
/// interfaces, which is why that namespace is imported.
/// </summary>
public delegate void NonStopEventListenerstIAchievementParam(IAchievement[] a);
public delegate void NonStopEventListenerstIScoresParam(IScore[] s);
public delegate void NonStopEventListenerstIUserProfilesParam(IUserProfile[] p);
public delegate void NonStopEventListenerstResultCloudDataParam(stResultCloudData r);
public delegate void NonStopEventListenertQuestInfoParam(QuestInfo questInfo);
