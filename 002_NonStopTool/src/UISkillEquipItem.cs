/*
 * Holds the skill equipped in one slot and shows its icon; UnEquip plays a sound only if a skill
 * was held, then clears the slot.
 */
using UnityEngine;

public class UISkillEquipItem : MonoBehaviour
{
    PlayerSkillInfo m_SkillInfo;

    public UISprite m_spriteIcon;
    public int m_nSlotIndex;

    public void Equip(PlayerSkillInfo skillInfo)
    {
        m_SkillInfo = skillInfo;
        RUITools.SetSprite(m_spriteIcon, skillInfo.GetPlayerSkillIconName());
        RUITools.SetActive(m_spriteIcon, true);
    }

    public void UnEquip()
    {
        if (m_SkillInfo != null)
            UnitySingleton<AudioManager>.Instance.SoundPlay("FX_skill_unequip");

        m_SkillInfo = null;
        RUITools.SetActive(m_spriteIcon, false);
    }

    public PlayerSkillInfo GetSkillInfo()
    {
        return m_SkillInfo;
    }
}
