/*
 * Sorts every row of the TitleName table into owned titles, titles whose show condition is met,
 * and titles still hidden, plus one map that holds all of them. Init clears the maps and starts a
 * coroutine that handles one row per frame, so the lists fill over several frames.
 * AddTitleNameItem later moves a title into the owned group. The getters return the live
 * dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using nonstopCommon;

public class TitleNameManager : UnitySingleton<TitleNameManager>
{
    //타이틀리스트 모두
    private Dictionary<int, stTitleNameInfo> m_dicTitleNameData = new Dictionary<int, stTitleNameInfo>();

    //타이틀리스트 획득
    private Dictionary<int, stTitleNameInfo> m_dicTitleNameGet = new Dictionary<int, stTitleNameInfo>();

    //타이틀리스트 조건확인
    private Dictionary<int, stTitleNameInfo> m_dicTitleNameConfirm = new Dictionary<int, stTitleNameInfo>();

    //타이틀리스트 미확인
    private Dictionary<int, stTitleNameInfo> m_dicTitleNameUnConfirm = new Dictionary<int, stTitleNameInfo>();

    public void Init(PlayerGameInfo gameInfo)
    {
        // Clearing first lets a second call rebuild from scratch.
        m_dicTitleNameData.Clear();

        m_dicTitleNameGet.Clear();
        m_dicTitleNameConfirm.Clear();
        m_dicTitleNameUnConfirm.Clear();

        StartCoroutine(SetTitleNameList(gameInfo));
    }

    IEnumerator SetTitleNameList(PlayerGameInfo gameInfo)
    {
        Dictionary<int, nonstopCommon.Data.Engine.rtData> dic = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.TitleName);

        foreach (KeyValuePair<int, nonstopCommon.Data.Engine.rtData> kvp in dic)
        {
            nonstopCommon.Data.rtDataTitleName titleNameData = kvp.Value as nonstopCommon.Data.rtDataTitleName;

            // stTitleNameInfo is a struct, so each dictionary holds its own copy, and a change
            // must be written to every dictionary that has it.
            stTitleNameInfo setInfo;

            setInfo.m_TitleNameData = titleNameData;
            setInfo.m_eTitleNameStateType = TitleNameStateType.TNST_CONFIRM;

            //이미보유하고 있는가 우선 체크.
            if (IsHaveTitleName(gameInfo, titleNameData.Index) == true)
            {
                setInfo.m_eTitleNameStateType = TitleNameStateType.TNST_GET;
                m_dicTitleNameGet.Add(titleNameData.Index, setInfo);
            }
            else
            {
                //조건이 있는지 확인.
                bool bCondition = true;

                //업적인가.
                if (titleNameData.m_ShowConditionType == CommDefine.ShowConditionType.SCT_Achieve)
                {
                    //업적완료가 되었나 확인.
                    if (UnitySingleton<QuestManager>.Instance.CheckAchievementDone(titleNameData.m_ShowConditionValue) == false)
                    {
                        bCondition = false;
                    }
                }
                //깃발이면, 활성화가 되면 보이기 떄문에 무조건 UNCONFIRM으로.
                else if (titleNameData.m_ShowConditionType == CommDefine.ShowConditionType.SCT_Dont)
                {
                    bCondition = false;
                }

                // Any show condition other than achievement or SCT_Dont counts as met.
                if (bCondition == true)
                {
                    setInfo.m_eTitleNameStateType = TitleNameStateType.TNST_CONFIRM;
                    m_dicTitleNameConfirm.Add(titleNameData.Index, setInfo);
                }
                else
                {
                    setInfo.m_eTitleNameStateType = TitleNameStateType.TNST_UNCONFIRM;
                    m_dicTitleNameUnConfirm.Add(titleNameData.Index, setInfo);
                }
            }

            // Dictionary.Add throws on a duplicate key, so row indexes must be unique.
            m_dicTitleNameData.Add(titleNameData.Index, setInfo);

            // One row per frame, so a table of 50 rows takes 50 frames to load.
            yield return null;
        }
    }

    public void AddTitleNameItem( int nIndex )
    {
        stTitleNameInfo info;
        // Unknown indexes are ignored.
        if (m_dicTitleNameData.TryGetValue(nIndex, out info) == false)
            return;

        info.m_eTitleNameStateType = TitleNameStateType.TNST_GET;
        // The copy is updated and then written back, because changing the local struct alone
        // changes no dictionary.
        m_dicTitleNameData[nIndex] = info;

        // Assigning by key overwrites a title that is already owned, so adding the same title
        // twice is harmless.
        m_dicTitleNameGet[nIndex] = info;

        // Removed from both pending maps, so the title sits only in the owned one.
        if (m_dicTitleNameConfirm.ContainsKey(nIndex) == true)
            m_dicTitleNameConfirm.Remove(nIndex);

        if (m_dicTitleNameUnConfirm.ContainsKey(nIndex) == true)
            m_dicTitleNameUnConfirm.Remove(nIndex);
    }

    private bool IsHaveTitleName( PlayerGameInfo gameInfo, int nIndex )
    {
        TitleNameItemInfo item;
        // Ownership is simply the key's presence in the player's title map.
        if (gameInfo.m_dicTitleName.TryGetValue(nIndex, out item) == true)
        {
            return true;
        }
        return false;
    }

    public Dictionary<int, stTitleNameInfo> GetTitleNameDataList()
    {
        // Returns a live reference, so callers see later changes.
        return m_dicTitleNameData;
    }

    public Dictionary<int, stTitleNameInfo> GetTitleNameGetList()
    {
        return m_dicTitleNameGet;
    }

    public Dictionary<int, stTitleNameInfo> GetTitleNameConfirmList()
    {
        return m_dicTitleNameConfirm;
    }

    public Dictionary<int, stTitleNameInfo> GetTitleNameUnConfirmList()
    {
        return m_dicTitleNameUnConfirm;
    }
}
