/*
 * Wraps an item's table data row and its per-instance base info (count, level) behind getters,
 * with subclasses for goods, equipment and game items. SetData must run before any getter, since
 * each getter reads one of those two objects. AddCount changes the stored count with a floor of
 * zero and reports the change to the QuestManager. The base class returns neutral equip values
 * (not equipped, no detail type, normal grade, 1.0 rates), so callers can read them from any item.
 * EquipItemInfo replaces them with rates worked out from its equip row and an enchant row chosen
 * by grade and level.
 */
using System;

using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class ItemInfo
{
	/// <summary>
	/// Table row for the item kind; type, index, icon, name, sell gold and group IDs are all read
	/// from it.
	/// </summary>
	protected nonstopCommon.Data.rtDataItem				m_ItemData;
	/// <summary>
	/// Per-instance data; GetItemLevel and GetItemCount read it, and AddCount changes its m_dCount
	/// in place.
	/// </summary>
	protected CItemBaseInfo			m_ItemBaseInfo;

	/// <summary>
	/// Set through SetNewGetItem and returned by GetNewItem; nothing else in these classes changes
	/// it.
	/// </summary>
	protected bool					m_bNewGetItem;

	public ItemInfo()
	{

	}

	//------------------------------------------------------------------------------------------------
	public void SetData( nonstopCommon.Data.rtDataItem itemData, CItemBaseInfo baseInfo )
	{
		m_ItemData = itemData;
		m_ItemBaseInfo = baseInfo;
	}
	//------------------------------------------------------------------------------------------------
	public virtual void AddCount( double dAddCount )
	{
		m_ItemBaseInfo.m_dCount += dAddCount;
		if( m_ItemBaseInfo.m_dCount < 0 )
		{
			m_ItemBaseInfo.m_dCount = 0;
		}

		if( dAddCount < 0 )
		{
			UnitySingleton<QuestManager>.Instance.SetQuestFullFill( this, dAddCount * -1, QuestType.QT_ItemUse );
		}
		else
		{
			UnitySingleton<QuestManager>.Instance.SetQuestFullFill( this, dAddCount, QuestType.QT_ItemGet );
		}

		UnitySingleton<QuestManager>.Instance.SetQuestFullFill( this, dAddCount, QuestType.QT_ItemAccrue );
	}
	//------------------------------------------------------------------------------------------------
	public virtual void SetEquiped( bool bEquiped )
	{
	}
	//------------------------------------------------------------------------------------------------
	public void SetNewGetItem( bool bNew )
	{
		m_bNewGetItem = bNew;
	}
	//------------------------------------------------------------------------------------------------
	public ITEM_TYPE GetItemType()
	{
		return m_ItemData.m_itemType;
	}
	//------------------------------------------------------------------------------------------------
	public nonstopCommon.Data.rtDataItem GetItemData()
	{
		return m_ItemData;
	}
	//------------------------------------------------------------------------------------------------
	public int GetItemIndex()
	{
		return m_ItemData.Index;
	}
	//------------------------------------------------------------------------------------------------
	public string GetItemIconName()
	{
		return m_ItemData.m_strIconName;
	}
	//------------------------------------------------------------------------------------------------
	public string GetItemName()
	{
		return m_ItemData.m_strName;
	}
	//------------------------------------------------------------------------------------------------
	public int GetItemSellValue()
	{
		return m_ItemData.m_nSellGold;
	}
	//------------------------------------------------------------------------------------------------
	public int GetItemLevel()
	{
		return m_ItemBaseInfo.m_nLevel;
	}
	//------------------------------------------------------------------------------------------------
	public double GetItemCount()
	{
		return m_ItemBaseInfo.m_dCount;
	}
	//------------------------------------------------------------------------------------------------
	public int[] GetItemGroup()
	{
		return m_ItemData.m_ItemGroupID;
	}
	//------------------------------------------------------------------------------------------------
	public virtual bool GetEquiped()
	{
		return false;
	}
	//------------------------------------------------------------------------------------------------
	public virtual EQUIP_DETAIL_TYPE GetEquipDeatilType()
	{
		return EQUIP_DETAIL_TYPE.EDT_NONE;
	}
	//------------------------------------------------------------------------------------------------
	public virtual EQUIP_GRADE GetEquipGrade()
	{
		return EQUIP_GRADE.EG_NORMAL;
	}
	//------------------------------------------------------------------------------------------------
	public virtual float GetAttackRateValue()
	{
		return 1.0f;
	}
	//------------------------------------------------------------------------------------------------
	public virtual float GetDefenceRateValue()
	{
		return 1.0f;
	}
	//------------------------------------------------------------------------------------------------
	public virtual float GetSkillAttackRateValue()
	{
		return 1.0f;
	}
	//------------------------------------------------------------------------------------------------
	public virtual float GetHPRateValue()
	{
		return 1.0f;
	}
	//------------------------------------------------------------------------------------------------
	public bool GetNewItem()
	{
		return m_bNewGetItem;
	}
}

public class GoodsItemInfo : ItemInfo
{	
	/// <summary>
	/// This is the same row that SetGoodsData passes to SetData, kept with its goods-specific type
	/// so GetGoodsType can read it.
	/// </summary>
	protected rtDataGoods				m_GoodsItemData;

	public GoodsItemInfo()
	{

	}
	//------------------------------------------------------------------------------------------------
	public void SetGoodsData( rtDataGoods itemData, CItemBaseInfo baseInfo )
	{
		SetData( itemData, baseInfo );
		m_GoodsItemData = itemData;
	}
	//------------------------------------------------------------------------------------------------
	public override void AddCount( double dAddCount )
	{
		// The amount is truncated toward zero before it is added and before quests are told about
		// it. For example, 2.9 adds 2 and -2.9 removes 2, which keeps goods counts as whole
		// numbers.
		base.AddCount( Math.Truncate( dAddCount ) );
	}
	//------------------------------------------------------------------------------------------------
	public GOODS_TYPE GetGoodsType()
	{
		return m_GoodsItemData.m_GoodsType;
	}
}

public class EquipItemInfo : ItemInfo
{
	/// <summary>
	/// SetEquipInfo replaces only this field. GetItemLevel and GetItemCount keep reading the base
	/// info that was given to SetEquipData.
	/// </summary>
	protected CEquipItemInfo				m_EquipItemInfo;
	protected nonstopCommon.Data.rtDataEquip				m_EquipItemData;
	/// <summary>
	/// Looked up by the equip grade and the current item level. It supplies the enchant rates, the
	/// enchant count and the weapon effect name.
	/// </summary>
	protected rtDataEquipEnchant		m_EquipEnchantData;

	protected float						m_fAttackRateValue;					// 선천적(기본 아이템 어빌리티)으로 가지고 있는 공격력 배율
	protected float						m_fDefenceRateValue;				// 선천적(기본 아이템 어빌리티)으로 가지고 있는 방어력 배율
	protected float						m_fSkillAttackRateValue;			// 선천적(기본 아이템 어빌리티)으로 가지고 있는 스킬 공격력 배율
	protected float						m_fHPRateValue;						// 선천적(기본 아이템 어빌리티)으로 가지고 있는 HP 배율

	protected bool						m_bEquiped;

	/// <summary>
	/// Rebuilt from scratch on each SetEquipInfo call.
	/// </summary>
	protected AbilityInfo				m_AbilityInfo = new AbilityInfo();	// 인첸트, 서브 어빌리티 까지 합한 어빌리티 합산 데이터

	//------------------------------------------------------------------------------------------------
	public EquipItemInfo()
	{

	}
	//------------------------------------------------------------------------------------------------
	public void SetEquipData( rtDataEquip itemData, CEquipItemInfo baseInfo )
	{
		SetData( itemData, baseInfo );

		m_EquipItemData = itemData;

		m_EquipEnchantData = ItemManager.GetEquipEnchantData( itemData.m_Grade, baseInfo.m_nLevel );

		// This must come after m_EquipItemData is set, because SetEquipInfo reads its grade.
		SetEquipInfo( baseInfo );
	}
	//------------------------------------------------------------------------------------------------
	public void SetEquipInfo( CEquipItemInfo baseInfo )
	{
		m_EquipItemInfo = baseInfo;

		// The lookup uses the new base info's level, so passing info with a higher level picks up
		// that level's enchant row.
		m_EquipEnchantData = ItemManager.GetEquipEnchantData( m_EquipItemData.m_Grade, baseInfo.m_nLevel );

		SetAbility();
	}
	//------------------------------------------------------------------------------------------------
	private void SetAbility()
	{
		// The totals are cleared first, so calling this again does not add the sub-abilities a
		// second time.
		m_AbilityInfo.Init();
		
		int nSubAbilityCount = m_EquipItemInfo.m_listSubAbility.Count;
		for( int i = 0; i < nSubAbilityCount; ++i )
		{
			stAbilityInfo info = m_EquipItemInfo.m_listSubAbility[i];			
			m_AbilityInfo.AddAbilityInfo( info );
		}

		// Each rate is the equip row's apply rate times the enchant rate. For example, 1.2 × 1.5
		// gives 1.8. A negative product is clamped to 0, and there is no upper limit.
		m_fAttackRateValue = m_EquipItemData.m_AttackApplyRate * m_EquipEnchantData.m_AttackRate;
		if( m_fAttackRateValue < 0.0f )
		{
			m_fAttackRateValue = 0.0f;
		}
		
		m_fDefenceRateValue = m_EquipItemData.m_DefenceApplyRate * m_EquipEnchantData.m_DefenceRate;
		if( m_fDefenceRateValue < 0.0f )
		{
			m_fDefenceRateValue = 0.0f;
		}

		m_fSkillAttackRateValue = m_EquipItemData.m_SkillAttackApplyRate * m_EquipEnchantData.m_SkillAttackRate;
		if( m_fSkillAttackRateValue < 0.0f )
		{
			m_fSkillAttackRateValue = 0.0f;
		}

		m_fHPRateValue = m_EquipItemData.m_HPApplyRate * m_EquipEnchantData.m_HPRate;
		if( m_fHPRateValue < 0.0f )
		{
			m_fHPRateValue = 0.0f;
		}
	}

	//------------------------------------------------------------------------------------------------
	public override void SetEquiped( bool bEquiped )
	{
		m_bEquiped = bEquiped;
	}

	//------------------------------------------------------------------------------------------------
	public rtDataEquip GetEquipData()
	{
		return m_EquipItemData;
	}
	//------------------------------------------------------------------------------------------------
	public rtDataEquipEnchant GetEquipEnchantData()
	{
		return m_EquipEnchantData;
	}
	//------------------------------------------------------------------------------------------------
	public CEquipItemInfo GetEquipItemInfo()
	{
		return m_EquipItemInfo;
	}
	//------------------------------------------------------------------------------------------------
	public AbilityInfo GetAbilityInfo()
	{
		return m_AbilityInfo;
	}

	//------------------------------------------------------------------------------------------------
	public override float GetAttackRateValue()
	{
		return m_fAttackRateValue;
	}
	//------------------------------------------------------------------------------------------------
	public override float GetDefenceRateValue()
	{
		return m_fDefenceRateValue;
	}
	//------------------------------------------------------------------------------------------------
	public override float GetSkillAttackRateValue()
	{
		return m_fSkillAttackRateValue;
	}
	//------------------------------------------------------------------------------------------------
	public override float GetHPRateValue()
	{
		return m_fHPRateValue;
	}

	//------------------------------------------------------------------------------------------------
	public override bool GetEquiped()
	{
		return m_bEquiped;
	}
	//------------------------------------------------------------------------------------------------
	public override EQUIP_DETAIL_TYPE GetEquipDeatilType()
	{
		return m_EquipItemData.m_equipDetailType;
	}
	//------------------------------------------------------------------------------------------------
	public override EQUIP_GRADE GetEquipGrade()
	{
		return m_EquipItemData.m_Grade;
	}

	//------------------------------------------------------------------------------------------------
	public string GetEquipPrefabsName()
	{
		return m_EquipItemData.m_strPrefab;
	}

	//------------------------------------------------------------------------------------------------
	public float GetRateEnchantCount()
	{
		// Current count divided by the count the enchant row asks for. For example, 5 held against
		// 20 needed gives 0.25, and the result can go above 1. The division is done in double, so
		// an enchant count of zero gives infinity or NaN instead of an exception.
		return (float)( GetItemCount() / m_EquipEnchantData.m_EnchantCount );
	}
	//------------------------------------------------------------------------------------------------
	public string GetWeaponEnchantEffect()
	{
		return m_EquipEnchantData.m_EnchantWeaponEffect;
	}
}

public class GameItemInfo : ItemInfo
{
	protected nonstopCommon.Data.rtDataGameItem			m_GameItemData;

	/// <summary>
	/// Stays null unless the linked skill resolves to data in SetGameItemData.
	/// </summary>
	protected SkillInfo					m_SkillInfo;

	public GameItemInfo()
	{

	}

	//------------------------------------------------------------------------------------------------
	public void SetGameItemData( nonstopCommon.Data.rtDataGameItem itemData, CItemBaseInfo baseInfo )
	{
		SetData( itemData, baseInfo );
		
		m_GameItemData = itemData;

		// A SkillInfo is made only when both the link and its data exist; otherwise GetSkillInfo
		// returns the field's current value.
		if( m_GameItemData.linkSkill != null && m_GameItemData.linkSkill.GetData() != null )
		{
			m_SkillInfo = new SkillInfo();
			m_SkillInfo.SetInfo( m_GameItemData.linkSkill.GetData() );
		}
	}

	//------------------------------------------------------------------------------------------------
	public GAMEITEM_TYPE GetGameItemType()
	{
		return m_GameItemData.m_GameItemType;
	}
	//------------------------------------------------------------------------------------------------
	public float GetItemValue()
	{
		return m_GameItemData.m_ItemValue;
	}
	//------------------------------------------------------------------------------------------------
	public SkillInfo GetSkillInfo()
	{
		return m_SkillInfo;
	}
}
