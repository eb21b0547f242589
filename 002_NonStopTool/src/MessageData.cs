/*
 * Builds stMessageData values for message popups. CreateMessageData assigns every field because a
 * struct local declared without new must be fully assigned before it is returned.
 * CreateMessageStringData starts from that blank value and sets only the string-message UI id, the
 * text, the auto-close flag and the OK callback.
 */
using UnityEngine;

using static nonstopCommon.CommDefine;
using nonstopCommon.Data.Engine;

public static class MessageData
{
    private static stMessageData CreateMessageData()
    {
        stMessageData messageData;

        messageData.m_eUIID = UI_ID.UI_NONE;
        messageData.m_rtData = null;
        messageData.m_eItemType = ITEM_TYPE.IT_NONE;
        messageData.m_strIconName = string.Empty;
        messageData.m_strMessage = string.Empty;
        messageData.m_strEffectName = string.Empty;
        messageData.m_strSoundName = string.Empty;
        messageData.m_nValue = 0;
        messageData.m_fValue = 0.0f;
        messageData.m_bIconMessageTop = false;
        messageData.m_bAutoClose = false;
        messageData.OnOKEvent = null;
        messageData.OnCancleEvent = null;

        return messageData;
    }

    public static stMessageData CreateMessageStringData(string strDescription, bool bAutoClose = false, NonStopEventListenerUIMessageParam okEvent = null)
    {
        stMessageData messageData = CreateMessageData();

        messageData.m_eUIID = UI_ID.UI_MESSAGE_STRING;
        messageData.m_strMessage = strDescription;
        messageData.m_bAutoClose = bAutoClose;
        messageData.OnOKEvent = okEvent;

        return messageData;
    }

}
