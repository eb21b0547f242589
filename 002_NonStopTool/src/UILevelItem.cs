/*
 * Holds one stage record together with the text shown for it, so that a list row can return that
 * stage when selected.
 */
using UnityEngine;
using nonstopCommon.Data;

public class UILevelItem : UIListItemBase 
{
    private rtDataPKDungeonStage m_rtPKkStageData;
    public UILabel m_label;

    public void SetInfo(rtDataPKDungeonStage pkStage, string strLabel)
    {
        m_rtPKkStageData = pkStage;
        RUITools.SetLabelText(m_label, strLabel);
    }

    public rtDataPKDungeonStage GetData() { return m_rtPKkStageData; }
}
