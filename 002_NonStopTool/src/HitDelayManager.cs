/*
 * Holds hits for one unit and delivers each to the owner's OnHit once its delay has run out,
 * counting down by frame time in OnUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitDelayManager
{
    private Unit m_ownerUnit;
    private List<HitInfo> m_listHitDelay = new List<HitInfo>();

    public HitDelayManager()
    {
       
    }
    public void Init(Unit ownerUnit)
    {
        m_ownerUnit = ownerUnit;
    }

    public void OnUpdate()
    {
        // Backwards so removing a delivered hit does not skip the next one; the reduced delay is
        // stored back for hits still waiting.
        for ( int i = m_listHitDelay.Count-1; i >= 0 ; i-- )
        {
            HitInfo hitInfo = m_listHitDelay[i];
            hitInfo.fDelayTime -= Time.deltaTime;
            if (hitInfo.fDelayTime <= 0.0f)
            {
                m_ownerUnit.OnHit(hitInfo);
                m_listHitDelay.Remove(m_listHitDelay[i]);
            }
            else
            {
                m_listHitDelay[i] = hitInfo;
            }
        }
    }


    /// <summary>
    /// A hit with zero or negative delay is delivered on the next OnUpdate.
    /// </summary>
    public void AddHit(HitInfo addHit)
    {
        m_listHitDelay.Add(addHit);
    }
}
