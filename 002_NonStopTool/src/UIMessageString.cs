/*
 * Message pop-up that, after the base setup, writes the text from the message data into the
 * description label.
 */
using UnityEngine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using static nonstopCommon.CommDefine;

public class UIMessageString : UIMessage
{
    public override UI_ID GetPopUIID() { return UI_ID.UI_MESSAGE_STRING; }
    public override void SetMessageData(stMessageData messageData)
    {
        base.SetMessageData(messageData);
        RUITools.SetLabelText(m_labelDescription, messageData.m_strMessage);
    }
}
