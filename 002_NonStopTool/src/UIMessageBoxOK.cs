/*
 * Single-button form of the yes/no box: it reports its own pop-up id and localizes only the first
 * button label.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class UIMessageBoxOK : UIMessageBox
{
    public override UI_ID GetPopUIID() { return UI_ID.UI_MESSAGEBOX_YSE; }
    protected override void SetLocalize()
    {
        RUITools.SetLabelText(m_labelLocalize[0], NonStopDataManager.ToLocalize("$strKey_UI_YES"));
    }
}
