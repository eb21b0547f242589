/*
 * List row for an owned artifact. SetInfo shows its icon, localized name, level and the ability
 * total computed for that level. ShowUpgradeArtifactEffect plays an effect and a sound only on the
 * row whose artifact matches the upgraded one.
 */
using nonstopCommon.Data;

public class UIArtifactItem : UIListItemBase
{
    ArtifactItemInfo m_ArtifactItemInfo;

    public UISprite m_spriteIcon;
    public UILabel m_labelName;
    public UILabel m_labelLevel;
    public UILabel m_labelAbility;

    public void SetInfo(ArtifactItemInfo itemInfo)
    {
        m_ArtifactItemInfo = itemInfo;

        RUITools.SetSprite(m_spriteIcon, itemInfo.GetItemData().m_strIconName, false);
        RUITools.SetLabelText(m_labelName, NonStopDataManager.ToLocalize(itemInfo.GetItemName()));

        GlobalFuntion.strLocal.Clear();
        // Level 3 displays as "Lv. 3"; the shared builder is cleared first because it is reused
        // elsewhere.
        GlobalFuntion.strLocal.AppendFormat("Lv. {0}", itemInfo.GetItemLevel());
        RUITools.SetLabelText(m_labelLevel, GlobalFuntion.strLocal);
        
        stAbilityInfo abilityData = ArtifactItemInfo.CalAbility(itemInfo.GetArtifactData(), itemInfo.GetItemLevel());

        UIFuntion.stUIAbilityString sAbilityString = UIFuntion.GetAbilityStringAndValueString(abilityData.m_eAbilityType, abilityData.m_fValue, true);

        GlobalFuntion.strLocal.Clear();
        // Produces the name, a space and a plus sign, then the value and mark with no separator.
        GlobalFuntion.strLocal.AppendFormat("{0} +{1}{2}", sAbilityString.m_strName, sAbilityString.m_strValue, sAbilityString.m_strMark);
        RUITools.SetLabelText(m_labelAbility, GlobalFuntion.strLocal);
    }

    public void ShowUpgradeArtifactEffect(rtDataArtifact artifactData)
    {
        // Compares references, so only the row holding this exact data object reacts.
        if (m_ArtifactItemInfo.GetArtifactData() != artifactData)
            return;

        EffectManager.AddEffectInPool("FX_UI_artifact", m_spriteIcon.transform);
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_artifact_upgrade");
    }
}
