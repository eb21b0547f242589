/*
 * Loads all resources under its path once and indexes those carrying a UIPopUp component by their
 * UI_ID, so GetPopUpUI can fetch a popup by ID.
 */
using UnityEngine;
using System.Collections.Generic;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data.Engine;
using nonstopCommon.Data;
using nonstopCommon;

public class UIGameResource : GameResource<GameObject>
{
    Dictionary<UI_ID, GameObject>    m_dicPopup = new Dictionary<UI_ID, GameObject>();

	public UIGameResource(string pathName, string extension = "") : base(pathName, extension)
    {
    }

    public void Init()
    {
        // A filled dictionary means Init already ran, so later calls do nothing.
        if (m_dicPopup.Count > 0)
            return;

        AllResourceLoad();
        foreach (KeyValuePair<string, GameObject> pair in GetAllResource())
        {
            GameObject popup = pair.Value;
            var popupCom = popup.GetComponent<UIPopUp>();
            if (popupCom != null)
                m_dicPopup.Add(popupCom.GetPopUIID(), popup);
        }
    }

    public GameObject GetPopUpUI(UI_ID eUIID)
    {
        return m_dicPopup[eUIID];
    }
}
