/*
 * Detail popup for one title name that shows its name, ability and description, or question marks
 * of the same length when bConfirm is false.
 */
using System.Text;
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class UITitleNameDetailInfo : UIPopUp
{
    public UILabel m_labelTitleName = null;
    public UILabel m_labelTitleNameAbility = null;
    public UILabel m_labelTitleNameTip = null;

    public override UI_ID GetPopUIID() { return UI_ID.UI_TITLENAME_DETAIL_INFO; }

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_TitleName_DetailInfo_Name");
    }

    public void SetInfo(rtDataTitleName titlenameData , string strAbility , bool bConfirm)
    {
        RUITools.SetLabelText(m_labelTitleName, GetChangeStringUnConfirm(NonStopDataManager.ToLocalize(titlenameData.m_strName), bConfirm));
        RUITools.SetLabelText(m_labelTitleNameAbility, GetChangeStringUnConfirm(strAbility, bConfirm));    
        RUITools.SetLabelText(m_labelTitleNameTip, GetChangeStringUnConfirm(NonStopDataManager.ToLocalize(titlenameData.m_strDescription), bConfirm));
    }

    /// <summary>
    /// Returns str unchanged when confirmed; otherwise it returns one '?' per character, e.g. a
    /// 5-character localized name becomes '?????'.
    /// </summary>
    private string GetChangeStringUnConfirm(string str , bool bConfirm)
    {
        if (bConfirm)
            return str;

        StringBuilder strConvert = new StringBuilder(1024);
        for (int i = 0; i < str.Length; i++)
        {
            strConvert.Append("?");
        }

        return strConvert.ToString();
    }
}
