/*
 * One main-ability row on the hero equipment screen, extending UIEnchant. It adds a next-level
 * label, a hover comparison label and its own success effect and sound.
 */
using UnityEngine;

public class UIHeroEquipMainAbility : UIEnchant
{
    public GameObject m_objNext;
    public UILabel    m_labelNextLevel;
    public UILabel    m_labelCompareAbility;

    public override void SetInfo(int nLevel, int nFixedLevel, double dAbilityValue, double dNextAbilityValue, double dCost)
    {
        base.SetInfo(nLevel, nFixedLevel, dAbilityValue, dNextAbilityValue, dCost);

        GlobalFuntion.strLocal.Clear();
        // Shows the level with the next fixed level, in the colour markup used by the label. For
        // example, nLevel 5 and nFixedLevel 2 give "Lv.5 [e5513d](+3)[-]".
        GlobalFuntion.strLocal.AppendFormat("Lv.{0} [e5513d](+{1})[-]", nLevel, nFixedLevel+1);

        RUITools.SetLabelText(m_labelNextLevel, TelrariaFuntion.SettingLabelStringDefaultColor(GlobalFuntion.strLocal.ToString(), GetDefaultLevelColor()));
        // Any earlier comparison is hidden whenever the row is refilled.
        RUITools.SetActive(m_labelCompareAbility, false);
    }

    protected override Color GetDefaultLevelColor()
    {
        return TelrariaMath.GetColor(255.0f, 242.0f, 201.0f);
    }

    public void SetNextActive(bool bActive)
    {
        RUITools.SetActive(m_objNext, bActive);
    }

    protected override void SuccessEnchant()
    {
        EffectManager.AddEffectInPool("FX_UI_token_stat_enchant", m_spriteIcon.transform);
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_stat_upgrade");
    }

    public void SetCompareAbilityValue(double dAbilityValue)
    {
        // A zero difference hides the label instead of showing "+0".
        if (dAbilityValue == 0.0d)
        {
            RUITools.SetActive(m_labelCompareAbility, false);
            return;
        }

        m_labelCompareAbility.color = TelrariaMath.GetColor(229.0f, 81.0f, 61.0f);

        string strCompareAbility = "▲+";
        // A negative difference switches to the second colour and the "▼-" prefix. The value is
        // flipped so the formatter gets a positive number: -150 shows as "▼-" plus the text for
        // 150.
        if (dAbilityValue < 0.0d)
        {
            m_labelCompareAbility.color = TelrariaMath.GetColor(98.0f, 149.0f, 179.0f);
            dAbilityValue *= -1;
            strCompareAbility = "▼-";
        }

        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.AppendFormat("{0}{1}", strCompareAbility, UIFuntion.GetMeasureString(dAbilityValue));

        RUITools.SetLabelText(m_labelCompareAbility, GlobalFuntion.strLocal.ToString());
        RUITools.SetActive(m_labelCompareAbility, true);
    }
}
