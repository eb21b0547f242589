/*
 * Shows the artifact level-up popup. SetLocalize fills the first two localized labels. SetInfo
 * formats the localized description with the item's localized name and level, then shows the level
 * and the icon.
 */
using UnityEngine;

public class UIArtifactLevelUp : UIPopUp
{
	public UISprite m_spriteIcon;
	public UILabel m_labelDescription;
	public UILabel m_labelLevelCount;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_ARTIFACT_LEVEL_UP;
	}

	protected override void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Atrifact_LevelUp_Name");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Level");
	}

	public void SetInfo(ItemInfo artifactItemInfo)
    {
		GlobalFuntion.strLocal.Clear();
        // The template receives the localized name as argument 0 and the level as argument 1.
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Atrifact_LevelUp_Description"), NonStopDataManager.ToLocalize(artifactItemInfo.GetItemName()), artifactItemInfo.GetItemLevel());

		RUITools.SetLabelText(m_labelDescription, GlobalFuntion.strLocal);
        RUITools.SetLabelText(m_labelLevelCount, artifactItemInfo.GetItemLevel());
		RUITools.SetSprite(m_spriteIcon, artifactItemInfo.GetItemIconName());
    }
}
