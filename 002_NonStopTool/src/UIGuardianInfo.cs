/*
 * Guardian selection panel. Init stores the selection callback, registers SelectGuardianInfo with
 * the guardian list and blanks the detail area. SetInfo stores player game info, and RefreshInfo
 * feeds the list the soul stones. When a row is selected, the panel shows its icon and name, but
 * equips only guardians whose soul stone level is 1 or more: the old equip mark is cleared, the
 * callback receives the item index and the chosen row is remembered as equipped.
 */
using UnityEngine;
using nonstopCommon.Data;


public class UIGuardianInfo : MonoBehaviour
{
    PlayerGameInfo m_getPlayerGameInfo;

    public UIGuardianList m_GuardianList;

    public UISprite m_spriteIcon;
    public UILabel m_labelGuardianName;
    public UILabel m_labelGuardianDecription;
    public UIProgressBar m_progressStone;
    public UILabel m_labelStoneCount;
    public UILabel[] m_labelGuardianAbilityInfo;
    public GameObject[] m_objStart;
    public UILabel[] m_labelLocalize;

    /// <summary>
    /// Row currently showing the equip mark, or null before any equip; it is used to clear the mark
    /// when another guardian is equipped.
    /// </summary>
    UIGuardianListItem m_EquipGuardian;

    //가디언 선택 이벤트
    private NonStopEventListenerIntParam OnSelectGuardianEvent;
    
    private void Awake()
    {
        SetLocalize();
    }

    protected void SetLocalize()
    {
    }

    public void OnLanguageChange()
    {
        SetLocalize();
    }

    public void Init(NonStopEventListenerIntParam selectGuardianEvent)
    {
        OnSelectGuardianEvent = selectGuardianEvent;
        m_GuardianList.Init(SelectGuardianInfo);

        InitWindow();
    }

    private void InitWindow()
    {
        // Resets the detail area: the icon is hidden, texts are emptied, progress is set to zero,
        // every ability label is emptied and every m_objStart object is hidden.
        RUITools.SetActive(m_spriteIcon, false);

        RUITools.SetLabelText(m_labelGuardianName, string.Empty);
        RUITools.SetLabelText(m_labelGuardianDecription, string.Empty);

        m_progressStone.value = 0.0f;
        RUITools.SetLabelText(m_labelStoneCount, string.Empty);

        int stateCount = m_labelGuardianAbilityInfo.Length;
        for (int i = 0; i < stateCount; i++)
        {
            RUITools.SetLabelText(m_labelGuardianAbilityInfo[i], string.Empty);
        }

        int cntObjStart = m_objStart.Length;
        for (int i = 0; i < cntObjStart; i++)
        {
            RUITools.SetActive(m_objStart[i], false);
        }
    }

    public void SetInfo(PlayerGameInfo gameInfo, PlayerUnitInfo unitInfo)
    {
        m_getPlayerGameInfo = gameInfo;

        RefreshInfo();
    }

    public void RefreshInfo()
    {
        m_GuardianList.SetItemData(m_getPlayerGameInfo.GetSoulStone(), m_getPlayerGameInfo.GetSelectGuardians());
    }

    //가디언 선택.
    private void SelectGuardianInfo(UIGuardianListItem selectGuardianItem)
    {
        rtDataGuardian itemData = selectGuardianItem.GetData();
        SoulStoneItemInfo itemInfo = selectGuardianItem.GetInfo();
        
        // Icon and name update for any selected row, even one that cannot be equipped.
        RUITools.SetActive(m_spriteIcon, true);
        RUITools.SetSprite(m_spriteIcon, itemData.m_IconName, false);
        RUITools.SetLabelText(m_labelGuardianName, NonStopDataManager.ToLocalize(itemData.m_strName));
        
        //소울스톤 레벨이 0보다 크면
        if (itemInfo != null && itemInfo.GetItemLevel() >= 1)
        {
            // The old mark is cleared before the callback fires and the new row is marked
            // afterward, so this panel leaves at most one row marked.
            if (m_EquipGuardian != null)
                m_EquipGuardian.OnEquiped(false);

            if (OnSelectGuardianEvent != null) 
                OnSelectGuardianEvent(itemInfo.GetItemIndex());

            selectGuardianItem.OnEquiped(true);
            m_EquipGuardian = selectGuardianItem;
        }
    }
}
