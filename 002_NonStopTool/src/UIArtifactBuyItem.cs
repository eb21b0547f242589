/*
 * One purchasable artifact slot. SetInfo looks up the artifact's table row by data index, shows
 * its icon, the ability it would have at the next level and the price for the current level, then
 * enables the button only if the given tokens cover that price. A click calls the buy callback
 * with this slot and plays a purchase effect only when the callback returns true.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIArtifactBuyItem : MonoBehaviour
{
    public UISprite m_spriteIcon;
    public UILabel m_labelAbility;
    public UILabel m_labelPrice;
    public UIButtonEffect m_UIButtonEffect;

    private rtDataArtifact m_artifactData;
    private CItemBaseInfo m_ItemInfo;
    private NonStopEventListenerUIArtifactBuyItemParam OnArtifactBuyItemEvent;

    public void Init(NonStopEventListenerUIArtifactBuyItemParam artifactBuyItemEvent)
    {
        OnArtifactBuyItemEvent = artifactBuyItemEvent;
    }

    public void SetInfo(CItemBaseInfo itemInfo, double dToken)
    {
        m_ItemInfo = itemInfo;

        // The item's m_nLevel indexes m_BuyPrice here and in UpdateEnable, while the ability text
        // uses level + 1.
        m_artifactData = (rtDataArtifact)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Artifact, m_ItemInfo.m_nDataIndex);
               
        RUITools.SetSprite(m_spriteIcon, m_artifactData.m_strIconName, false);

        stAbilityInfo abilityData = CalNextAbility(m_artifactData, m_ItemInfo.m_nLevel + 1);
        UIFuntion.stUIAbilityString sAbilityString = UIFuntion.GetAbilityStringAndValueString(abilityData.m_eAbilityType, abilityData.m_fValue, true);

        // strLocal is a shared static builder, so it is cleared before use and its text handed to
        // the label before it is reused.
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.Append(sAbilityString.m_strName);
        GlobalFuntion.strLocal.Append("\n+");
        GlobalFuntion.strLocal.Append(sAbilityString.m_strValue);
        GlobalFuntion.strLocal.Append(sAbilityString.m_strMark);

        RUITools.SetLabelText(m_labelAbility, GlobalFuntion.strLocal);
        RUITools.SetLabelText(m_labelPrice, m_artifactData.m_BuyPrice[m_ItemInfo.m_nLevel].PositionalNumber());

        UpdateEnable(dToken);
    }

    /// <summary>
    /// Returns the ability value for a level by reading m_AbilityValue[level - 1], clamped to the
    /// last entry; with five values, level 3 reads index 2 and level 7 reads index 4.
    /// </summary>
    stAbilityInfo CalNextAbility(rtDataArtifact artifactData, int nLevel)
    {
        stAbilityInfo abilityData;
        abilityData.m_eAbilityType = artifactData.m_AbilityType;
        abilityData.m_fValue = 0.0f;

            int index = nLevel;
            if (artifactData.m_AbilityValue.Length <= index)
                index = artifactData.m_AbilityValue.Length;

            abilityData.m_fValue += artifactData.m_AbilityValue[index - 1];

        return abilityData;
    }

    public rtDataArtifact GetData()
    {
        return m_artifactData;
    }

    public CItemBaseInfo GetInfo()
    {
        return m_ItemInfo;
    }

    public void OnClickBuyItem()
    {
        if (!m_UIButtonEffect.IsEnable())
            return;

        if (OnArtifactBuyItemEvent != null && OnArtifactBuyItemEvent(this))
        {
            EffectManager.AddEffectInPool("FX_UI_artifact_buy", m_spriteIcon.transform);
        }
    }

    public void UpdateEnable(double dToken)
    {
        // Enabled when tokens are at least the current-level price; e.g. with a price of 500, 500
        // tokens enable the button and 499 disable it.
        m_UIButtonEffect.SetEnable(dToken >= m_artifactData.m_BuyPrice[m_ItemInfo.m_nLevel] ? true : false);
    }
}
