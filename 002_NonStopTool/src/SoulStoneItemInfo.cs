/*
 * Soul stone item linked to a guardian unit row. It tracks when that guardian may next be spawned
 * by comparing the next spawn time in its base info against the local DateTime.Now.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon;

public class SoulStoneItemInfo : ItemInfo
{
    protected CSoulStoneItemInfo m_SoulStoneItemInfo = null;
    protected nonstopCommon.Data.rtDataSoulStone m_SoulStoneItemData = null;
    //-----------------------------------------------------------------
    //--- 함수
    //-----------------------------------------------------------------
    public SoulStoneItemInfo()
        : base()
    {

    }

    public void SetSoulStoneData(nonstopCommon.Data.rtDataSoulStone itemData, CSoulStoneItemInfo baseInfo)
    {
        // Base data is set first; the typed references kept here are the same objects that were
        // passed in.
        SetData(itemData, baseInfo);

        m_SoulStoneItemInfo = baseInfo;
        m_SoulStoneItemData = itemData;
    }
    //-----------------------------------------------------------------
    //--- Get
    //-----------------------------------------------------------------
    public int GetGuardianIndex()
    {
        return m_SoulStoneItemData.linkGuardianUnit.GetData().Index;
    }

    public nonstopCommon.Data.rtDataGuardian GetGuardianData()
    {
        return m_SoulStoneItemData.linkGuardianUnit.GetData();
    }

    public double GetRemainSpawnCoolTime()
    {
        // Seconds until the next spawn, negative once that time has passed. IsUsable turns true at
        // the moment this reaches 0 or below.
        return (m_SoulStoneItemInfo.m_nextSpawnDateTime - System.DateTime.Now).TotalSeconds;
    }

    public bool IsUsable()
    {
        return m_SoulStoneItemInfo.m_nextSpawnDateTime <= System.DateTime.Now;
    }
}
