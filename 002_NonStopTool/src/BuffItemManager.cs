/*
 * Keeps a countdown for each collected buff item. AddBuffItem(rtDataBuffItem) records the item's
 * table index and a duration. OnUpdate subtracts each frame's deltaTime and drops expired entries.
 * AddBuffItem(Actor) reapplies each remaining item to an actor with the time it has left.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class BuffItemManager
{
    private struct stBuffItem
    {
        public int m_nBuffIndex;
        public float m_fBuffRemainTime;
    }

    List<stBuffItem> m_listBuffItem = new List<stBuffItem>();

    public BuffItemManager()
    {

    }

    public void AddBuffItem(rtDataBuffItem buffItem)
    {
        stBuffItem stBuff;
        stBuff.m_nBuffIndex = buffItem.Index;
        stBuff.m_fBuffRemainTime = 0.0f;

        int nBuffCount = buffItem.linkBuff.GetCount();
        for (int i = 0; i < nBuffCount; ++i)
        {
            rtDataBuff buffData = (rtDataBuff)buffItem.linkBuff.GetLinkData(i);

            // The entry keeps the last linked buff's duration. An item with no linked buffs keeps
            // 0 and is removed by the next OnUpdate.
            stBuff.m_fBuffRemainTime = buffData.m_buffTime;
        }

        m_listBuffItem.Add(stBuff);
    }

    public void OnUpdate()
    {
        // Walking backwards lets RemoveAt run without skipping entries. The struct is a copy, so a
        // surviving entry must be written back.
        for (int i = m_listBuffItem.Count - 1; i >= 0; --i)
        {
            stBuffItem stBuff = m_listBuffItem[i];
            stBuff.m_fBuffRemainTime -= Time.deltaTime;

            if (stBuff.m_fBuffRemainTime <= 0.0f)
            {
                m_listBuffItem.RemoveAt(i);
            }
            else
            {
                m_listBuffItem[i] = stBuff;
            }
        }        
    }

    public void AddBuffItem(Actor actor)
    {
        int nBuffCount = m_listBuffItem.Count;
        for (int i = 0; i < nBuffCount; ++i)
        {
            stBuffItem stBuff = m_listBuffItem[i];

            rtDataBuffItem buffItem = (rtDataBuffItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.BuffItem, stBuff.m_nBuffIndex);
            actor.AddBuffItem(buffItem, stBuff.m_fBuffRemainTime);            
        }        
    }

    public void Clear()
    {
        m_listBuffItem.Clear();
    }
}
