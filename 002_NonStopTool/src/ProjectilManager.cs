/*
 * Keeps track of the projectiles one unit has fired and returns their pooled effect objects to
 * EffectMemPoolManager. AddProjectile takes an object from the pool, sets up its Projectile
 * component, places it, and adds it to the list. OnUpdate removes inactive ones each frame, and
 * the other methods apply pause or layer changes to every tracked projectile, or release them all.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProjectilManager
{
    public List<Projectile> m_listProjectil;

    protected Unit m_OwnerUnit;
    protected Hit m_getHit;

    public ProjectilManager(Unit owner, Hit hit)
    {
        m_listProjectil = new List<Projectile>();
        m_OwnerUnit = owner;
        m_getHit = hit;
    }

    public void OnUpdate()
    {
        // Iterates backward so that removing an entry does not skip the one after it.
        for (int i = m_listProjectil.Count - 1; i >= 0; --i)
        {
            Projectile projectile = m_listProjectil[i];
            if (projectile.IsActive() == false)
            {
                m_listProjectil.Remove(projectile);
                // Each removed projectile gives its resource back to the pool, once per removal.
                UnitySingleton<EffectMemPoolManager>.Instance.SubEffectResource(projectile.GetProjectilRes());
            }
        }
    }

    public void OnDestroy()
    {
        int nSize = m_listProjectil.Count;
        for (int i = 0; i < nSize; ++i)
        {
            Projectile projectile = m_listProjectil[i];
            // Only entries whose object still exists are returned to the pool; the list is cleared
            // either way.
            if (projectile != null && projectile.gameObject != null)
            {
                UnitySingleton<EffectMemPoolManager>.Instance.SubEffectResource(projectile.GetProjectilRes());
            }
        }

        m_listProjectil.Clear();
    }

    /// <summary>
    /// Does nothing if the pool returns no object for the effect name. A Projectile component is
    /// added when the pooled object lacks one.
    /// </summary>
    virtual public void AddProjectile(Skill skill, Unit unitTarget, AniEvent_AttackHit eventInfo, int nHitCount)
    {
        GameObject projectilObj = UnitySingleton<EffectMemPoolManager>.Instance.AddResource(eventInfo.m_strEffectName);
        if (projectilObj == null)
        {
            return;
        }

        Projectile projectilControl = projectilObj.GetComponent<Projectile>();
        if (projectilControl == null)
        {
            projectilControl = projectilObj.AddComponent<Projectile>();
        }
       
        projectilControl.Init(skill, m_OwnerUnit, unitTarget, string.Empty, nHitCount, m_getHit);

        Vector3 vStartPos = m_OwnerUnit.GetPosition();
        // The offset is rotated into the unit's facing. If the named bone exists, the start point
        // and the rotation come from the bone instead. For example, an offset of (0, 0, 1) puts
        // the spawn point one unit in front of the bone along its forward axis.
        Vector3 vOffset = m_OwnerUnit.GetRotation() * new Vector3(eventInfo.m_vOffsetPosX, eventInfo.m_vOffsetPosY, eventInfo.m_vOffsetPosZ);

        if (m_OwnerUnit.GetModelControl() != null)
        {
            Transform bone = m_OwnerUnit.GetModelControl().GetUseBone(eventInfo.m_strBoneName);
            if (bone != null)
            {
                vStartPos = bone.position;
                vOffset = bone.rotation * new Vector3(eventInfo.m_vOffsetPosX, eventInfo.m_vOffsetPosY, eventInfo.m_vOffsetPosZ);
            }
        }

        vStartPos = vStartPos + vOffset;

        projectilControl.StartPos(vStartPos);
        m_listProjectil.Add(projectilControl);
    }

    /// <summary>
    /// Releases every tracked projectile, whether it is still active or not.
    /// </summary>
    public void ForceDelProjectile()
    {
        for (int i = m_listProjectil.Count - 1; i >= 0; --i)
        {
            Projectile projectile = m_listProjectil[i];
            m_listProjectil.Remove(projectile);
            UnitySingleton<EffectMemPoolManager>.Instance.SubEffectResource(projectile.GetProjectilRes());
        }
    }

    public void SetPause(bool bPause)
    {
        int nSize = m_listProjectil.Count;
        for (int i = 0; i < nSize; ++i)
        {
            Projectile projectile = m_listProjectil[i];
            projectile.SetPause(bPause);
        }
    }

    public void ChangeLayer(int nLayerMask)
    {
        int nSize = m_listProjectil.Count;
        for (int i = 0; i < nSize; ++i)
        {
            Projectile projectile = m_listProjectil[i];
            RUITools.ChangeLayers(projectile.transform, nLayerMask);
        }
    }
}
