/*
 * Popup listing title names, with tabs that choose the list's sort type and a count of owned
 * titles over all titles. Awake binds each tab to the state type equal to its array position.
 * SetInfo stores the player info and selects the first tab, which fills the list. A language
 * change rebuilds the count and the list with the current tab, so SetInfo must have run first.
 */
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;

public class UITitleName: UIPopUp
{
    private PlayerGameInfo m_getPlayerGameInfo = null;

    public UITitleNameList m_TitleNameList;
    public UILabel m_labelTitleNameCount;

    public UITitleNameTab[] m_UITab;
    private UITitleNameTab m_SelectTab;

    public override UI_ID GetPopUIID() { return UI_ID.UI_TITLENAME; }

    protected override void Awake()
    {
        base.Awake();

        for(int i = 0; i<m_UITab.Length; i++)
            m_UITab[i].SetInfo((TitleNameStateType)i);

        m_TitleNameList.Init();
    }

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_TitleName_Name");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_TitleName_Information");
        // Labels 2 and 5 get fixed text that is not localized.
        m_labelLocalize[2].text = "All";
        m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_TitleName_Tab_Get");
        m_labelLocalize[4].text = NonStopDataManager.ToLocalize("$strKey_UI_TitleName_Tab_Unidentified");
        m_labelLocalize[5].text = "???";
    }

    public override void OnLanguageChange()
    {
        base.OnLanguageChange();

        SetTitleNameCount();
        m_TitleNameList.UpdateList(m_getPlayerGameInfo, m_SelectTab.GetSortType());
    }

    public void SetInfo(PlayerGameInfo gameInfo)
    {
        m_getPlayerGameInfo = gameInfo;

        OnClickTab(m_UITab[0]);

        SetTitleNameCount();
    }

    private void SetTitleNameCount()
    {
        GlobalFuntion.strLocal.Clear();
        // Shows owned titles over total titles, e.g. [3/20].
        GlobalFuntion.strLocal.AppendFormat("[{0}/{1}]", UnitySingleton<TitleNameManager>.Instance.GetTitleNameGetList().Count, UnitySingleton<TitleNameManager>.Instance.GetTitleNameDataList().Count);
        RUITools.SetLabelText(m_labelTitleNameCount, GlobalFuntion.strLocal);
    }

    public void OnClickTab(UITitleNameTab tab)
    {
        // m_SelectTab starts null, so the first call from SetInfo passes this check; clicking the
        // tab that is already selected does nothing.
        if(m_SelectTab == tab)
            return;

        m_SelectTab = tab;

        int count = m_UITab.Length;
        for (int i = 0; i < count; i++)
        {
            if (m_UITab[i] == tab)
            {
                m_UITab[i].SetSelect(true);
            }
            else
            {
                m_UITab[i].SetSelect(false);
            }
        }

        m_TitleNameList.UpdateList(m_getPlayerGameInfo, m_SelectTab.GetSortType());
    }
}
