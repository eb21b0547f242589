/*
 * Tracks the particle effects spawned for one unit so they can be looked up by resource name,
 * paused and resumed together, and handed back to the effect pool once they stop playing. Init
 * must supply the owner unit before any update or bone-based spawn, since both read it without a
 * null check. The instance CreateEffect overloads all lead into the two bone-aware versions, which
 * take an object from the EffectMemPoolManager singleton, place it, and register it if it carries
 * a ManagedParticleRes. OnUpdate sweeps finished entries each frame, and the OnDestroyEvent
 * callback drops entries destroyed elsewhere. The static AddEffectInPool and DelEffectInPool
 * helpers spawn and stop pooled effects without tracking them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager
{
    /// <summary>
    /// One tracked effect: its particle controller and the caller's do-not-hide flag, which is
    /// stored here but not read by any code in this class.
    /// </summary>
    protected struct stUseEffectInfo
    {
        public ManagedParticleRes m_res;
        public bool m_bDoNotHide;
    }

    private Unit m_OwnerUnit;
    protected List<stUseEffectInfo> m_listEffect = new List<stUseEffectInfo>();
    /// <summary>
    /// Scratch list reused each frame by OnUpdate to hold finished effects, so they are removed
    /// from m_listEffect after the scan rather than during it.
    /// </summary>
    private List<ManagedParticleRes> m_listDelEffect = new List<ManagedParticleRes>();

	public EffectManager()
    {
	
	}

    public void Init(Unit ownerUnit)
    {
        m_OwnerUnit = ownerUnit;
    }

    public void OnUpdate()
    {
        // AI 가 멈추면 업데이트 중지
        if ( m_OwnerUnit.IsPause() == true )
            return;
        
        // Finished effects are only collected here; deleting inside this loop would shrink
        // m_listEffect while the cached count and index still walk it.
        int nNumEffect = m_listEffect.Count;
        for (int i = 0; i < nNumEffect; )
        {
            stUseEffectInfo effectInfo = m_listEffect[i];
            if ( effectInfo.m_res.IsPlaying() == false )
                m_listDelEffect.Add(effectInfo.m_res);

            i++;
        }

        // Each DeleteEffect call returns the effect to the pool and removes its entry; the scratch
        // list is then cleared so the next frame starts empty.
        nNumEffect = m_listDelEffect.Count;
        for (int i = 0; i < nNumEffect; i++)
        {
            DeleteEffect(m_listDelEffect[i]);
        }
        m_listDelEffect.Clear();
    }

    /// <summary>
    /// The direction becomes a rotation whose forward axis points along vDir, which is passed to
    /// the rotation overload.
    /// </summary>
    public static GameObject AddEffectInPool(string strEffectName, Vector3 vPos, Vector3 vDir)
    {
        return AddEffectInPool(strEffectName, vPos, Quaternion.LookRotation(vDir));
    }

    /// <summary>
    /// Spawns an untracked pooled effect as a child of tranParent, reset to the parent's origin,
    /// orientation and unit scale so it moves with the parent. Returns null for an empty name or
    /// when the pool yields nothing.
    /// </summary>
    public static GameObject AddEffectInPool(string strEffectName, Transform tranParent)
    {
        if (string.IsNullOrEmpty(strEffectName))
            return null;

        GameObject resource = UnitySingleton<EffectMemPoolManager>.Instance.AddResource( strEffectName );
        if (resource == null)
            return null;

        resource.transform.parent = tranParent;
        resource.transform.localPosition = Vector3.zero;
        resource.transform.localRotation = Quaternion.identity;
        resource.transform.localScale = Vector3.one;
        
        return resource;
    }
    
    /// <summary>
    /// Spawns an untracked pooled effect at a world position and rotation with no parent; returns
    /// null for an empty name or when the pool yields nothing.
    /// </summary>
    public static GameObject AddEffectInPool(string strEffectName, Vector3 vPos, Quaternion qRot)
    {
        if (string.IsNullOrEmpty(strEffectName))
            return null;

        GameObject resource = UnitySingleton<EffectMemPoolManager>.Instance.AddResource( strEffectName );
        if (resource == null)
            return null;

        resource.transform.position = vPos;
        resource.transform.rotation = qRot;
        resource.transform.localScale = Vector3.one;
        
        return resource;
    }

    /// <summary>
    /// Objects without a ManagedParticleRes go straight back to the pool; particle effects are only
    /// stopped, and also deactivated when b is true, and are not handed to SubResource here.
    /// </summary>
    public static void DelEffectInPool(GameObject objEffect, bool b = false)
    {
        if (objEffect == null)
            return;

		ManagedParticleRes particleRes = objEffect.GetComponent<ManagedParticleRes>();
		if (particleRes == null) {
			UnitySingleton<EffectMemPoolManager>.Instance.SubResource(objEffect);
			return;
		}
       	particleRes.Stop(true);
		if (b)
			particleRes.Deactivate();
    }

    /// <summary>
    /// Spawns the effect at the owner's position and direction, following the owner.
    /// </summary>
    public void CreateEffect(string strEffectName)
    {
        CreateEffect(strEffectName, true);
    }

    /// <summary>
    /// An empty name or a missing owner does nothing; otherwise the effect is placed at the owner's
    /// current position and facing.
    /// </summary>
    public void CreateEffect(string strEffectName, bool bFollow)
    {
        if (strEffectName.Length == 0 || m_OwnerUnit == null)
            return;

        CreateEffect(strEffectName, m_OwnerUnit.GetPosition(), m_OwnerUnit.GetDirection(), bFollow);
     }

    /// <summary>
    /// No bone is given, so the effect uses vPos and, when following, is parented to the owner's
    /// transform.
    /// </summary>
    public void CreateEffect(string strEffectName, Vector3 vPos, Vector3 vDir, bool bFollow = false, bool bDoNotHide = false)
    {
        CreateEffect(strEffectName, string.Empty, vPos, vDir, bFollow, bDoNotHide);
    }

    public void CreateEffect(string strEffectName, Vector3 vPos, Quaternion qRot, bool bFollow = false, bool bDoNotHide = false)
    {
        CreateEffect(strEffectName, string.Empty, vPos, qRot, bFollow, bDoNotHide);
    }

    public void CreateEffect(string strEffectName, string strEffectBone, Vector3 vPos, Vector3 vDir, bool bFollow = false, bool bDoNotHide = false)
    {
        if (string.IsNullOrEmpty(strEffectName))
            return;

        GameObject resource = UnitySingleton<EffectMemPoolManager>.Instance.AddResource( strEffectName );
        if (resource == null)
            return;

		// Bone lookup: when the named bone exists on the owner's model it replaces vPos as the
		// spawn point and becomes the follow parent; otherwise the owner's own transform is the
		// follow parent and vPos is kept. For example, a bone name the model lacks with bFollow
		// true spawns at vPos but moves with the unit.
		Transform pTransform = null;
        if ( m_OwnerUnit.GetModelControl() != null && strEffectBone != string.Empty )
        {
            pTransform = m_OwnerUnit.GetModelControl().GetUseBone(strEffectBone);
        }

        if ( pTransform != null )
            vPos = pTransform.position;
        else
            pTransform = m_OwnerUnit.GetTrans();    // 뭔가 이팩트가 따라 다녀야 하는게 아니면, 차라리 부모를 해주는게 낫지 싶다.

        resource.transform.position = vPos;
        resource.transform.rotation = Quaternion.LookRotation(vDir);
        // Position and rotation are set before parenting, and assigning Transform.parent keeps
        // world placement, so the effect starts exactly at vPos and only afterwards moves with its
        // parent.
        if (bFollow && pTransform != null)
            resource.transform.parent = pTransform;

        // Only effects with a ManagedParticleRes are tracked; others are left to the pool. The
        // destroy callback lets an effect destroyed elsewhere drop out of m_listEffect.
        ManagedParticleRes particleRes = resource.GetComponent<ManagedParticleRes>();
        if (particleRes != null)
        {
            particleRes.OnDestroyEvent = OnDestructedEffect;
            stUseEffectInfo useEffect;
            useEffect.m_res = particleRes;
            useEffect.m_bDoNotHide = bDoNotHide;
            m_listEffect.Add(useEffect);
        }
    }

    /// <summary>
    /// Same as the direction version except the rotation is applied as given instead of being built
    /// from a direction.
    /// </summary>
    public void CreateEffect(string strEffectName, string strEffectBone, Vector3 vPos, Quaternion qRot, bool bFollow = false, bool bDoNotHide = false)
    {
        if (string.IsNullOrEmpty(strEffectName))
            return;

        GameObject resource = UnitySingleton<EffectMemPoolManager>.Instance.AddResource( strEffectName );
        if (resource == null)
            return;

        Transform pTransform = null;
        if ( m_OwnerUnit.GetModelControl() != null && strEffectBone != string.Empty )
        {
            pTransform = m_OwnerUnit.GetModelControl().GetUseBone(strEffectBone);
        }

        if ( pTransform != null )
            vPos = pTransform.position;
        else
            pTransform = m_OwnerUnit.GetTrans();    // 뭔가 이팩트가 따라 다녀야 하는게 아니면, 차라리 부모를 해주는게 낫지 싶다.

        resource.transform.position = vPos;
        resource.transform.rotation = qRot;
        if (bFollow && pTransform != null)
            resource.transform.parent = pTransform;

        ManagedParticleRes particleRes = resource.GetComponent<ManagedParticleRes>();
        if (particleRes != null)
        {
            particleRes.OnDestroyEvent = OnDestructedEffect;
            stUseEffectInfo useEffect;
            useEffect.m_res = particleRes;
            useEffect.m_bDoNotHide = bDoNotHide;
            m_listEffect.Add(useEffect);
        }
    }

    /// <summary>
    /// Stops only the first tracked effect whose resource name matches; the entry stays in the list
    /// until OnUpdate sees it no longer playing.
    /// </summary>
    public void StopEffect(string strEffectName)
    {
        int nNumEffect = m_listEffect.Count;
        for (int i = 0; i < nNumEffect; i++)
        {
            stUseEffectInfo effectInfo = m_listEffect[i];
            if (effectInfo.m_res.GetResourceName() == strEffectName)
            {
                effectInfo.m_res.Stop(false);
                return;
            }
        }
    }

    /// <summary>
    /// Reports the playing state of the first tracked effect with that name, or false when none is
    /// tracked.
    /// </summary>
    public bool IsEffectPlay(string strEffectName)
    {
        int nNumEffect = m_listEffect.Count;
        for (int i = 0; i < nNumEffect; i++)
        {
            stUseEffectInfo effectInfo = m_listEffect[i];
            if (effectInfo.m_res.GetResourceName() == strEffectName)
            {
                return effectInfo.m_res.IsPlaying();
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the effect to the pool and removes its entry; an effect not in the list is left
    /// alone. Any exception is caught and logged so OnUpdate carries on with the other finished
    /// effects.
    /// </summary>
    private void DeleteEffect(ManagedParticleRes effectRes)
    {
        try {

        int nNumEffect = m_listEffect.Count;
        for ( int i = 0; i < nNumEffect; i++ )
        {
            stUseEffectInfo effectInfo = m_listEffect[i];

            if ( effectInfo.m_res == effectRes ) {
                UnitySingleton<EffectMemPoolManager>.Instance.SubEffectResource(effectInfo.m_res);
                // Remove compares the struct's field values, so it drops the first entry equal to
                // this one.
                m_listEffect.Remove(effectInfo);
                return;
            }
                
        }	// for

        } catch (Exception ex) {
			Debug.LogError("[EffectManager]DeleteEffect({0}) failed. - " + effectRes + ":" + ex.Message);
        }
    }

    /// <summary>
    /// Called by the particle component when it is destroyed; it only unregisters the effect and
    /// does not call the pool.
    /// </summary>
    private void OnDestructedEffect(ManagedParticleRes deletedEffect)
    {
        if (deletedEffect == null)
            return;

        int nNumEffect = m_listEffect.Count;
        for ( int i = 0; i < nNumEffect; i++ )
        {
            stUseEffectInfo effectInfo = m_listEffect[i];
            if ( effectInfo.m_res == deletedEffect ) {
                m_listEffect.Remove(effectInfo);
                return;
            }
        }
    }

    /// <summary>
    /// Pausing applies to every tracked effect; resuming restarts only those that report being
    /// paused, so effects that had already stopped are not replayed.
    /// </summary>
    public void SetPause(bool bPause)
    {
        int nNumEffect = m_listEffect.Count;
        for (int i = 0; i < nNumEffect; i++)
        {
            stUseEffectInfo effectInfo = m_listEffect[i];
            if ( bPause ) {
                effectInfo.m_res.Pause();
            } else {
                if ( effectInfo.m_res.IsPaused() ) {
                    effectInfo.m_res.Play();
                }
            }
        }
    }

    /// 애니메이션 이벤트
    public bool OnEvent_CreateEffect(AniEventInfo eventInfo)
    {
        // Animation event handler; the cast throws if the event is not an AniEvent_Effect. The
        // effect spawns at the owner's position and facing, on the event's bone when one is given,
        // and never with do-not-hide.
        AniEvent_Effect stEffectEvent = (AniEvent_Effect)eventInfo;
        CreateEffect(stEffectEvent.m_strEffectName, stEffectEvent.m_strBoneName, m_OwnerUnit.GetPosition(), m_OwnerUnit.GetDirection(), stEffectEvent.m_bFollow);
        return true;
    }

    public bool OnEvent_DeleteEffect(AniEventInfo eventInfo)
    {
        // The event's string value is the effect name, so this stops the first tracked effect with
        // that name.
        AniEvent_String stEffectEvent = (AniEvent_String)eventInfo;
        StopEffect(stEffectEvent.m_strValue);
        return true;
    }

    public bool OnEvent_PlayCameraEffect(AniEventInfo eventInfo)
    {
        // Camera and sound events are forwarded to their managers; false means no manager instance
        // exists.
        if ( CameraManager.Instance == null )
            return false;

        return CameraManager.Instance.OnEvent_PlayCameraEffect(eventInfo);
    }

    public bool OnEvent_SoundPlay(AniEventInfo eventInfo)
    {
        if ( UnitySingleton<AudioManager>.Instance == null )
            return false;

        return UnitySingleton<AudioManager>.Instance.OnEvent_SoundPlay(eventInfo);
    }

    public bool OnEvent_SoundStop(AniEventInfo eventInfo)
    {
        if ( UnitySingleton<AudioManager>.Instance == null )
            return false;

        return UnitySingleton<AudioManager>.Instance.OnEvent_SoundStop(eventInfo);
    }
}
