/*
 * Pool group for effects: it creates EffectPool entries from effect prefabs, tags each instance
 * with its resource name and this group so the instance can hand itself back, and moves instances
 * from the used list to the unused list on request.
 */
using UnityEngine;

public class EffectPoolGroup : PoolGroup
{
    public                      EffectPoolGroup()
    {

    }

    public  override void       Init(int nMaxCount, bool bOverCreate, bool bNonDestroy)
    {
        // Base never receives a count below the current m_nCreateMaxCount, so a later, smaller
        // request leaves the size as it was.
        if(m_nCreateMaxCount > nMaxCount)
        {
            nMaxCount = m_nCreateMaxCount;
        }

        base.Init(nMaxCount, bOverCreate, bNonDestroy);
    }

    protected override ResourcePool CreateResourcePool(string strResourceName)
    {
        GameObject Prefab = ResourceManager.Instance.GetEffectPrefab(strResourceName);

        if (Prefab == null)
        {
            Debug.LogError("ResourcePool.DoLoadFailed() - failed. name = " + strResourceName);
            return null;
        }

        EffectPool newResourcePool = new EffectPool();
                
        newResourcePool.Instantiate(Prefab);

        ManagedParticleRes particleRes = newResourcePool.GetParticleRes();

        if(particleRes != null)
        {
            particleRes.SetResourceName(strResourceName);
            particleRes.JoinPoolGroup(this);
        }

        MoveMemPoolParent(newResourcePool);

        return newResourcePool;
    }

    public  void    PopUseResource(ManagedParticleRes res)
    {
        int nSize = m_listUseResource.Count;
        for (int i = 0; i < nSize; ++i)
        {
            EffectPool pool = m_listUseResource[i] as EffectPool;

            if (pool.GetParticleRes() == res)
            {
                PushUnuseResource(m_listUseResource[i]);
                // Returning right after Remove keeps the cached nSize from being used against the
                // shortened list; if no entry matches, nothing changes.
                m_listUseResource.Remove(m_listUseResource[i]);
                return;
            }
        }
    }
}
