/*
 * Scrolling list of league ranks below the top three, reusing a fixed set of rows. SetInfo stores
 * the scores, resets the scroll view and fills rows from the top. When the list is dragged,
 * UpdateDragList refills the same rows from a new start index.
 */
using System.Collections.Generic;

using UnityEngine;

using static nonstopCommon.CommDefine;

public class UILeagueList : UIListBase
{
    private List<stLeagueScore>       m_listLeagueScore = null;
    private stLeagueScore             m_myLeagueScore = new stLeagueScore();

    private UIScrollViewOptimize                          m_ScrollViewOptimize;

    private SelectTabTypeLeague       m_eSelectType = SelectTabTypeLeague.STTL_None;

    public override void Init()
    {
        base.Init();

        // The base scroll view must be a UIScrollViewOptimize for this cast to succeed.
        m_ScrollViewOptimize = (UIScrollViewOptimize)m_ScrollView;
    }

    void Start()
    {
        SetScrollViewBounds(m_ScrollViewOptimize, 97);
    }

    public void SetInfo(List<stLeagueScore> listLeagueScore, stLeagueScore myScore, SelectTabTypeLeague eSelectType)
    {
        m_listLeagueScore = listLeagueScore;
        m_myLeagueScore = myScore;
        m_eSelectType = eSelectType;

        InitScrollView();
        CreateRankingItem(0, 0.0f, 0.0f);
    }

    protected override void UpdateDragList(int nStartIndex)
    {
        // Rows are placed below the start row: start index 5 with item height 80 puts the first
        // row at y -400.
        CreateRankingItem(nStartIndex, 0.0f, nStartIndex * m_nItemHeight * -1);
    }

    private void CreateRankingItem(int nStartIndex, float fPosGab_X, float fPosGab_Y)
    {
        int nLoopCount = m_listLeagueScore.Count;
        int nTabIndex = 0;
        // Counting starts at 3 to skip the top three. With start index 0, the first row is index 3
        // and shows rank 4. Indices 100 and above stop the loop, so the last rank shown is 100.
        for (int i = 3; i < m_nShowFullCount + 3; ++i)
        {
            int first_index = nStartIndex + i;
            if(first_index >= 100)
            {
                break;
            }

            UIRankingItem item = (UIRankingItem)GetItem(nTabIndex);
            if (item == null)
            {
                item = (UIRankingItem)CreateItem(nTabIndex.ToString(), ref nTabIndex, ref fPosGab_X, ref fPosGab_Y);
            }
            else
            {
                RUITools.SetActive(item, true);
                RePosition(item, ref fPosGab_X, ref fPosGab_Y);
                nTabIndex++;
            }

            // Each row gets its rank even when no score exists for it. Rows past the end of the
            // list show only the rank after SetInit.
            item.SetRank(first_index + 1);
            item.SetInit();
            if (nLoopCount > first_index)
            {
                if (m_eSelectType == SelectTabTypeLeague.STTL_Goal)
                {
                    item.SetGoalInfo(m_listLeagueScore[first_index]);
                }
                else
                {
                    item.SetInfo(m_listLeagueScore[first_index]);
                }

                // The player's own row is found by comparing player names.
                item.SetMyRank(m_listLeagueScore[first_index].playerName == m_myLeagueScore.playerName);
            }
        }

        // Pooled rows not used in this pass are hidden.
        for (int i = nTabIndex; i < m_nShowFullCount; ++i)
        {
            UIListItemBase item = GetItem(i);
            RUITools.SetActive(item, false);
        }
    }
}
