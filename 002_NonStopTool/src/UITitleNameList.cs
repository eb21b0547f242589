/*
 * A scrolling list of titles that reuses a fixed pool of row items. UpdateList fetches the title
 * dictionary for the chosen filter from TitleNameManager and sorts it by order. It then fills the
 * rows from index 0, sizes the scroll bounds to the title count and resets the view. While
 * dragging, UpdateDragList refills the same rows from a new start index. A row click opens the
 * detail popup with that row's data.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class UITitleNameList : UIListBase
{
    List<stTitleNameInfo> m_listShowTitleName = null;

    UIScrollViewOptimize m_ScrollViewOptimize = null;



    public override void Init()
    {
        base.Init();

        // m_ScrollView must actually be a UIScrollViewOptimize.
        m_ScrollViewOptimize = (UIScrollViewOptimize)(m_ScrollView);
    }

    public void UpdateList(PlayerGameInfo gameInfo, TitleNameStateType eSortType)
    {
        GetTitleNameList(gameInfo, eSortType);

        CreateTitleNameItem(0, 0.0f, 0.0f);
        SetScrollViewBounds(m_ScrollViewOptimize, m_listShowTitleName.Count);
        InitScrollView();
    }

    //칭호리스트 를 구한다 타입별
    void GetTitleNameList(PlayerGameInfo gameInfo, TitleNameStateType eSortType)
    {

		Dictionary<int, stTitleNameInfo> dicTitleNameInfo = null;

        // TNST_ALL and any other unlisted value fall through to the full title list.
        if (eSortType == TitleNameStateType.TNST_GET)
        {   dicTitleNameInfo = UnitySingleton<TitleNameManager>.Instance.GetTitleNameGetList(); }
        else if(eSortType == TitleNameStateType.TNST_CONFIRM)
        { dicTitleNameInfo = UnitySingleton<TitleNameManager>.Instance.GetTitleNameConfirmList(); }
        else if (eSortType == TitleNameStateType.TNST_UNCONFIRM)
        { dicTitleNameInfo = UnitySingleton<TitleNameManager>.Instance.GetTitleNameUnConfirmList(); }
        else
        { dicTitleNameInfo = UnitySingleton<TitleNameManager>.Instance.GetTitleNameDataList(); }


        m_listShowTitleName = dicTitleNameInfo.Values.ToList();

        // Ascending by order; List.Sort is not stable, so titles with equal order can come out in
        // any order.
        m_listShowTitleName.Sort(delegate (stTitleNameInfo x, stTitleNameInfo y)
        {
            if (x.m_TitleNameData.m_Order < y.m_TitleNameData.m_Order) return -1;
            else if (x.m_TitleNameData.m_Order > y.m_TitleNameData.m_Order) return 1;
            else return 0;
        });

    }

    protected override void UpdateDragList(int nStartIndex)
    {
        // Worked example: start index 5 with an item height of 80 gives a y offset of -400.
        CreateTitleNameItem(nStartIndex, 0.0f, (nStartIndex * m_nItemHeight) * -1);
    }

    /// <summary>
    /// Fills at most m_nShowFullCount rows. A row is reused if one exists at nCreateIndex;
    /// otherwise it is created, and CreateItem receives the index by ref while the reuse branch
    /// advances it itself. The click listener is attached only on creation, so reused rows keep it.
    /// </summary>
    private void CreateTitleNameItem(int nStartIndex, float fPosGab_X, float fPosGab_Y)
    {
        int nCreateIndex = 0;
        int nMaxRewardCount = m_listShowTitleName.Count;
        for (int i = 0; i < m_nShowFullCount; ++i)
        {
            int nRewardIndex = nStartIndex + i;
            if (nRewardIndex >= nMaxRewardCount)
                break;

            UITitleNameItem kTitleNameItem = null;
            kTitleNameItem = (UITitleNameItem)GetItem(nCreateIndex);
            if (kTitleNameItem == null)
            {
                kTitleNameItem = (UITitleNameItem)CreateItem(nCreateIndex.ToString(), ref nCreateIndex, ref fPosGab_X, ref fPosGab_Y);
                kTitleNameItem.SetEvent(OnTitleNameDetailInfo);
            }
            else
            {
                RUITools.SetActive(kTitleNameItem, true);
                RePosition(kTitleNameItem, ref fPosGab_X, ref fPosGab_Y);
                ++nCreateIndex;
            }
            

            // Obtained means the state is TNST_GET; confirmed means any state other than
            // TNST_UNCONFIRM.
            kTitleNameItem.SetData(m_listShowTitleName[nRewardIndex].m_TitleNameData, m_listShowTitleName[nRewardIndex].m_eTitleNameStateType == TitleNameStateType.TNST_GET, m_listShowTitleName[nRewardIndex].m_eTitleNameStateType != TitleNameStateType.TNST_UNCONFIRM);
        }

        // Rows past the data are hidden: with 3 titles left and 8 slots, rows 3 to 7 are
        // deactivated.
        for (int i = nCreateIndex; i < m_nShowFullCount; ++i)
        {
            UIListItemBase kItem = GetItem(i);
            RUITools.SetActive(kItem, false);
        }
    }

    private void OnTitleNameDetailInfo(UITitleNameItem uiItem)
    {
        UITitleNameDetailInfo kTitleNameDetailInfo = (UITitleNameDetailInfo)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_TITLENAME_DETAIL_INFO);

        // Passing the row's built ability text makes the popup show the same string as the list.
        kTitleNameDetailInfo.SetInfo(uiItem.GetTitleNameData(), uiItem.GetTitleNameAbilityString(), uiItem.GetConfirm());
    }
}
