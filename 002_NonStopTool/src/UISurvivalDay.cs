/*
 * Labels a run of days starting two before the current day, so day 10 gives 8, 9, 10 and so on. A
 * day is marked as a boss day when it divides evenly by the configured boss stage count.
 */
using UnityEngine;

public class UISurvivalDay : MonoBehaviour {
    public UIDay[] m_Days;

    public void SetInfo(int nCurDay)
    {
        int nStartDay = nCurDay - 2;

        for (int i = 0; i < m_Days.Length; ++i)
        {
            nonstopCommon.Data.rtDataKeyValue pData = NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeBossStageCount");
            bool bBossDay = ((nStartDay % pData.m_dValue) == 0.0) ? true : false;
            m_Days[i].SetInfo(nStartDay++, bBossDay);
        }
    }
}
