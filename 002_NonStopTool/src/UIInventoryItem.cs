/*
 * Drives one inventory cell that shows either an owned item, through SetInfo with an ItemInfo, or
 * an unowned equipment entry, through SetData with table data. Both paths set the enchant target,
 * draw a "count/target" label and progress bar, clear the selection and mirror the same state onto
 * the optional top icon. RefreshInfo replays whichever path applies. ShowExist, ShowEquiped and
 * ShowNewGetItem then layer the owned, equipped and new markers on top, so they must run after
 * SetInfo or SetData. Clicks go out only through the two callbacks stored by Init.
 */
using StringBuffer = System.Text.StringBuilder;
using UnityEngine;

public class UIInventoryItem : UIItem
{
    /// <summary>
    /// Table data for an unowned cell, kept so RefreshInfo can fall back to SetData when there is
    /// no ItemInfo; a null argument to SetData leaves the previous value in place.
    /// </summary>
    nonstopCommon.Data.rtDataItem	m_ItemData		= null;

    public GameObject m_objEquiped;
    public GameObject m_objSelectEquiped;
    public GameObject m_objNew;
    public UIProgressBar m_progressCount;
    public UIInventoryItem m_UITopItemIcon;
    public GameObject m_objEquipDisable;
    public GameObject m_objAbilityUp;

    /// <summary>
    /// Enchant count needed at the current grade and level; it is the right side of the count label
    /// and the divisor of the progress bar.
    /// </summary>
    int m_nItemTargetCount;

    NonStopEventListenerUIInventoryItemParam OnEquipItemEvent;
    NonStopEventListenerUIInventoryItemParam OnShowDetailInfoEvent;

    protected override void Awake ()
    {
        base.Awake ();
        
        // Every cell starts in the cleared state before any item or data is assigned.
        EmptySlot ();
    }

    protected override void SetLocalize()
    {
        // 1. 상세보기
        // 2. 장착
        if (m_labelLocalize != null && m_labelLocalize.Length > 0)
        {
            m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_ItemDetailInfo");
            m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_Equip");
            m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Equiped");
            m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_Equiped");
        }
    }

    public void Init(NonStopEventListenerUIInventoryItemParam equipItemEvent, NonStopEventListenerUIInventoryItemParam showDetailInfoEvent)
    {
        OnEquipItemEvent = equipItemEvent;
        OnShowDetailInfoEvent = showDetailInfoEvent;
    }

    public override void SetInfo(ItemInfo itemInfo)
    {
        base.SetInfo(itemInfo);

        // A null item stops right after the base call, leaving counts and markers untouched;
        // RefreshInfo relies on this to fall through to SetData.
        if (itemInfo == null)
        {
            return;
        }

        // Owned items start with the disable overlay off; ShowEquiped turns it back on for an
        // equipped item.
        RUITools.SetActive (m_objEquipDisable, false);
        // The target must be set before SetItemCount, because the label and the bar both use it.
        SetItemTargetCount (itemInfo.GetEquipGrade (), itemInfo.GetItemLevel ());
        SetItemCount (itemInfo.GetItemCount (), false, false);
        CheckAbilityUp ();

        NonSelectItem ();

        if (m_UITopItemIcon != null)
            m_UITopItemIcon.SetInfo (itemInfo);
    }

    public override void SetData(nonstopCommon.Data.rtDataItem itemData)
    {
        base.SetData(itemData);

        RUITools.SetActive(m_objNew, false);

        if (itemData == null)
        {
            return;
        }

        m_ItemData = itemData;

        RUITools.SetActive(m_objEquiped, false);
        RUITools.SetActive(m_objSelectEquiped, false);
        // Unowned entries always show the disable overlay and no equipped markers.
        RUITools.SetActive(m_objEquipDisable, true);

        // Only equipment is cast to rtDataEquip and looked up at level 1; other item types keep
        // whatever target the cell held before.
        if (m_ItemData.m_itemType == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP)
            SetItemTargetCount (((nonstopCommon.Data.rtDataEquip)m_ItemData).m_Grade, 1);

        // Unowned entries show a count of zero, so a target of 5 gives the label "0/5" and an
        // empty bar.
        SetItemCount(0f, false, false);

        NonSelectItem();

        if (m_UITopItemIcon != null)
            m_UITopItemIcon.SetData(itemData);
    }

    public void RefreshInfo()
    {
        // When m_ItemInfo is null, SetInfo returns early and SetData redraws the cell from the
        // stored table data instead.
        SetInfo (m_ItemInfo);

        if (m_ItemInfo == null)
            SetData (m_ItemData);

        ShowExist (m_ItemInfo != null);
        ShowEquiped ();
        ShowNewGetItem ();
    }

    void SetItemTargetCount(nonstopCommon.CommDefine.EQUIP_GRADE eGrade, int nLevel)
    {
        nonstopCommon.Data.rtDataEquipEnchant enchantData = ItemManager.GetEquipEnchantData (eGrade, nLevel);
        // Assumes ItemManager returns an entry for every grade and level pair passed in; the
        // result is dereferenced directly.
        m_nItemTargetCount = enchantData.m_EnchantCount;
    }

    protected override void EmptySlot()
    {
        base.EmptySlot ();

        RUITools.SetActive (m_objEquiped, false);
        RUITools.SetActive (m_objSelectEquiped, false);
        RUITools.SetActive (m_objNew, false);
        RUITools.SetActive(m_objEquipDisable, true);
        SetAbilityUp (false);

        if (m_UITopItemIcon != null)
            m_UITopItemIcon.SetAbilityUp (false);
    }

    public void ShowEquiped()
    {
        // Both markers are cleared first, so empty cells and non-equipment cells cannot keep a
        // stale equipped mark.
        RUITools.SetActive (m_objEquiped, false);
        RUITools.SetActive (m_objSelectEquiped, false);

        if (m_ItemInfo == null || m_ItemInfo.GetItemType () != nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP)
        {
            return;
        }

        bool bShow = m_ItemInfo.GetEquiped ();
        RUITools.SetActive (m_objEquiped, bShow);
        RUITools.SetActive (m_objSelectEquiped, bShow);
        // An equipped item turns on the disable overlay together with the markers; an unequipped
        // one leaves the overlay as SetInfo set it.
        RUITools.SetActive (m_objEquipDisable, bShow);
    }

    public void ShowNewGetItem()
    {
        RUITools.SetActive (m_objNew, m_ItemInfo != null && m_ItemInfo.GetNewItem ());
    }

    public void HideNewGetItem()
    {
        // Clears the flag on the ItemInfo itself, so later ShowNewGetItem calls for the same item
        // keep the marker hidden.
        if (m_ItemInfo != null)
            m_ItemInfo.SetNewGetItem (false);
        RUITools.SetActive (m_objNew, false);
    }

    void CheckAbilityUp()
    {
        bool bAbilityUp = false;

        if (m_ItemInfo != null && m_ItemInfo.GetItemType () == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP)
        {
            EquipItemInfo equipItemInfo = (EquipItemInfo)m_ItemInfo;
            // The marker turns on once the rate reaches 1.0: a rate of 1.0 shows it and 0.8 does
            // not. Empty cells and non-equipment items are always off.
            if (equipItemInfo.GetRateEnchantCount () >= 1.0f)
            {
                bAbilityUp = true;
            }
        }

        SetAbilityUp (bAbilityUp);

        if (m_UITopItemIcon != null)
            m_UITopItemIcon.SetAbilityUp (bAbilityUp);
    }

    public void SetAbilityUp(bool  bActive)
    {
        RUITools.SetActive (m_objAbilityUp, bActive);
    }

    public nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE GetEquipDeatilType()
    {
        // Needs an owned item; m_ItemInfo is dereferenced without a null check.
        if (m_ItemInfo.GetItemType () == nonstopCommon.CommDefine.ITEM_TYPE.IT_EQUIP)
        {
            EquipItemInfo equipItemInfo = (EquipItemInfo)m_ItemInfo;
            return equipItemInfo.GetEquipData().m_equipDetailType;
        }

        return nonstopCommon.CommDefine.EQUIP_DETAIL_TYPE.EDT_NONE;
    }

    public override void SetItemCount(double dCount, bool bMeasure = false, bool bPlus = false)
    {
        RUITools.SetActive(m_labelItemCount, true);

        // The text is built in the shared GlobalFuntion.strLocal buffer, so it is cleared first to
        // drop earlier contents. bMeasure and bPlus are not used here.
        Extentions.Clear (GlobalFuntion.strLocal);
        GlobalFuntion.strLocal.Append (TelrariaFuntion.PositionalNumber (dCount));
        GlobalFuntion.strLocal.Append ("/");
        GlobalFuntion.strLocal.Append (TelrariaFuntion.PositionalNumber (m_nItemTargetCount));
        RUITools.SetLabelText(m_labelItemCount, GlobalFuntion.strLocal);

        if (m_progressCount != null)
            m_progressCount.value = (float)(dCount / m_nItemTargetCount);
    }

    public override void ShowExist(bool bExist)
    {
        base.ShowExist (bExist);

        if (m_UITopItemIcon != null)
            m_UITopItemIcon.ShowExist (bExist);
    }

    public void ShowEnchantEffect()
    {
        // The enchant effect is taken from the pool and parented under the icon's transform.
        EffectManager.AddEffectInPool ("FX_UI_armor_enchant", m_Icon.transform);
    }

    public void OnClickShowDetailInfo()
    {
        // The cell passes itself, so the listener can read its ItemInfo or table data.
        if (OnShowDetailInfoEvent != null)
            OnShowDetailInfoEvent (this);
    }

    public void OnClickEquip()
    {
        if (OnEquipItemEvent != null)
            OnEquipItemEvent (this);
    }

    public nonstopCommon.Data.rtDataItem GetItemData()
    {
        return m_ItemData;
    }
}
