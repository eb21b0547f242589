/*
 * League ranking popup. SetInfo stores the league data, re-localizes the name, selects the first
 * tab and fills the player's own rank row. Selecting a tab fills the three top slots and hands the
 * same score list to UILeagueList for the lower ranks. Update redraws the remaining time every
 * frame.
 */
using System.Collections.Generic;

using UnityEngine;


public class UILeague : UIPopUp
{
    private LeagueData m_leagueData = null;

    public UIRankingBaseItem[]      m_Top3;
    public UIRankingBaseItem        m_MyRank;
    public UILeagueList             m_UILeagueList;
    public UITitleNameTab[]         m_UITab;
    private UITitleNameTab          m_SelectTab;
    public UILabel                  m_labelRemainTime;

    /// <summary>
    /// Kept as a localization key so that the name can be translated again on a language change.
    /// </summary>
    private string m_strLeagueName;

    public override UI_ID GetPopUIID()
    {
        return UI_ID.UI_LEAGUE;
    }

    protected override void Awake()
    {
        base.Awake();

        m_UILeagueList.Init();

        RUITools.SetLabelText(m_labelRemainTime, string.Empty);
    }

    protected override void SetLocalize()
    {
    }

    public override void OnLanguageChange()
    {
        base.OnLanguageChange();

        SetLeagueName();
    }

    public void SetInfo(LeagueData leagueData)
    {
        m_leagueData = leagueData;

        m_strLeagueName = leagueData.strLeagueName;
        SetLeagueName();

        // Clearing the selection lets OnClickTab run even when the first tab was already selected
        // from an earlier opening.
        m_SelectTab = null;
        OnClickTab(m_UITab[0]);

        // A zero score is replaced by the player's join points when those are positive. The stored
        // league data is changed as well.
        if (m_leagueData.myLeagueScore.score == 0 && UnitySingleton<PlayerGameInfo>.Instance.GetJoinLeaguePoint() > 0)
        {
            m_leagueData.myLeagueScore.score = UnitySingleton<PlayerGameInfo>.Instance.GetJoinLeaguePoint();
        }

        m_MyRank.SetInfo(m_leagueData.myLeagueScore);
        m_MyRank.SetRank(m_leagueData.myLeagueScore.rank);
        // Rank -1 is shown as "1000+" only when the join points are above 1; rank -99 switches the
        // row to goal display. In every other case the numeric rank set above stays.
        if (m_leagueData.myLeagueScore.rank == -1 && UnitySingleton<PlayerGameInfo>.Instance.GetJoinLeaguePoint() > 1)
        {
            m_MyRank.SetRank("1000+");
        }
        else if (m_leagueData.myLeagueScore.rank == -99)
        {
            m_MyRank.SetGoalInfo(m_leagueData.myLeagueScore);
        }
    }

    void Update()
    {
        if (m_leagueData == null)
            return;

        // Remaining time is the end time minus the current UTC time from TimeManager. A negative
        // span shows the league-ended text.
        System.TimeSpan leaveTime = m_leagueData.endDateTime - UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone();
        if (leaveTime.TotalSeconds < 0)
        {
            RUITools.SetLabelText(m_labelRemainTime, NonStopDataManager.ToLocalize("$strKey_UI_League_End"));
        }
        else
        {
            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.Append(NonStopDataManager.ToLocalize("$strKey_UI_RemainTime"));
            GlobalFuntion.strLocal.Append(" : ");
            GlobalFuntion.strLocal.Append(TelrariaFuntion.FormatRemainTime(leaveTime, true, true, true, true, false, true, false, false, false, true, true));

            RUITools.SetLabelText(m_labelRemainTime, GlobalFuntion.strLocal);
        }
    }

    private void SetLeagueRankingInfo(List<stLeagueScore> listLeagueScore)
    {
        SelectTabTypeLeague selectType = SelectTabTypeLeague.STTL_None;
        // Only the second tab uses goal display; any other tab uses normal score display.
        if (m_SelectTab == m_UITab[1])
        {
            selectType = SelectTabTypeLeague.STTL_Goal;
        }

        int nCount = listLeagueScore.Count;
        // All three top slots are reset first, so a list with two entries leaves the third slot in
        // its reset state.
        for (int i = 0; i < 3; ++i)
        {
            m_Top3[i].SetInit();
        }

        for (int i = 0; i < (nCount >= 3 ? 3 : nCount); ++i)
        {
            m_Top3[i].SetRank(i + 1);
            if (selectType == SelectTabTypeLeague.STTL_Goal)
            {
                m_Top3[i].SetGoalInfo(listLeagueScore[i]);
            }
            else
            {
                m_Top3[i].SetInfo(listLeagueScore[i]);
            }
        }

        // The full list is passed on; UILeagueList starts at index 3, so the top three are not
        // repeated.
        m_UILeagueList.SetInfo(listLeagueScore, m_leagueData.myLeagueScore, selectType);
    }

    private void SetLeagueName()
    {
        RUITools.SetLabelText(m_labelLocalize[0], NonStopDataManager.ToLocalize(m_strLeagueName));
    }

    public void OnClickTab(UITitleNameTab tab)
    {
        // Clicking the selected tab again does nothing.
        if (m_SelectTab == tab)
        {
            return;
        }
        m_SelectTab = tab;

        int nCount = m_UITab.Length;
        for (int i = 0; i < nCount; ++i)
        {
            if (m_UITab[i] == tab)
            {
                m_UITab[i].SetSelect(true);
                // The tab's position in m_UITab is used as the index of its score list.
                SetLeagueRankingInfo(m_leagueData.GetLeagueScore(i));
                continue;
            }

            m_UITab[i].SetSelect(false);
        }
    }
}
