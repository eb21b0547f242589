/*
 * Grid cell for one guardian. SetData shows its icon grayed and unequipped, SetInfo attaches soul
 * stone info and ungrays the icon once the stone level is 1 or more, and OnEquiped toggles the
 * equip marker.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UIGuardianListItem : UIListItemBase
{
    public UISprite m_spriteIcon;
    public UILabel m_labelCount;
    public GameObject m_objEquiped;

    private rtDataGuardian m_guardianData;
    private SoulStoneItemInfo m_soulStoneInfo;

    public void SetData(rtDataGuardian guardianData)
    {
        m_guardianData = guardianData;

        RUITools.SetSprite(m_spriteIcon, guardianData.m_IconName, false);
        m_spriteIcon.GrayScale(true);

        OnEquiped(false);
    }

    public void SetInfo(SoulStoneItemInfo soulStoneInfo)
    {
        m_soulStoneInfo = soulStoneInfo;

        // Only ungrays; graying the icon again needs a new SetData call.
        if (m_soulStoneInfo.GetItemLevel() >= 1)
            m_spriteIcon.GrayScale(false);
    }

    /// <summary>
    /// Returns the guardian table index, the key used to match soul stone info to this cell.
    /// </summary>
    public int GetIndex()
    {
        return m_guardianData.Index;
    }

    public rtDataGuardian GetData()
    {
        return m_guardianData;
    }

    public SoulStoneItemInfo GetInfo()
    {
        return m_soulStoneInfo;
    }

    public string GetStoneCount()
    {
        return m_labelCount.text;
    }
    
    public void OnEquiped(bool bEquip)
    {
        RUITools.SetActive(m_objEquiped, bEquip);
    }
}
