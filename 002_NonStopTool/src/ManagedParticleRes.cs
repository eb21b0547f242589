/*
 * Drives one pooled particle effect: it finds the effect's ParticleSystem, plays it when enabled,
 * and checks each frame whether the effect has finished so it can retire itself. Retiring happens
 * only when m_bAutoDestory is set; it returns the object to the EffectPoolGroup it joined or, with
 * no group, destroys it. Disabling stops and clears the particles so a reused instance starts
 * empty.
 */
using UnityEngine;

public class ManagedParticleRes : MonoBehaviour
{
    private ParticleSystem mParticleSystem;
    private EffectPoolGroup m_resourcePoolGroup;
    private string m_strResourceName;

    private bool        isStarted = false;
    public  bool        m_bAutoDestory = true;
    public  EventDestroy OnDestroyEvent;
    private bool m_bAutoPlay = true;

    public                              ManagedParticleRes()
    {
    }

    //begin Component
    private void                    Awake()
    {
        // Takes the first ParticleSystem on this object or its children; every other method treats
        // a missing one as a no-op.
        mParticleSystem = GetComponentInChildren<ParticleSystem>();

        CFX_AutoDestructShuriken autoDestruct = GetComponentInChildren<CFX_AutoDestructShuriken>();

        if (autoDestruct != null)
        {
            // Stopping the auto-destruct component's coroutines and disabling it leaves the
            // object's lifetime to this class.
            autoDestruct.StopAllCoroutines();
            autoDestruct.enabled = false;
        }
    }

    public void                     JoinPoolGroup(EffectPoolGroup newPool)
    {
        m_resourcePoolGroup = newPool;
    }

    private void                    OnEnable()
    {
        // Before Start has run, enabling does not play; Start sets the flag and calls OnEnable
        // itself, so playback begins there.
        if (!isStarted)
            return;

        if (mParticleSystem == null)
            return;

        if (false == m_bAutoPlay)
            return;

        mParticleSystem.Play();
    }

    private void                    OnDisable()
    {
        if (!isStarted)
            return;

        ClearResource();

        CancelInvoke();
    }

    private void                    Start()
    {
        isStarted = true;

        OnEnable();
    }

    private void Update()
    {
        if (mParticleSystem == null)
        {
            return;
        }

        // Reads as (looping and playing) or paused: a playing looping effect or any paused effect
        // is left alone, and anything else retires once isPlaying is false.
        if (mParticleSystem.main.loop && mParticleSystem.isPlaying || IsPaused())
        {
            return;
        }

        if (mParticleSystem.isPlaying == false)
        {
            Deactivate();
        }

    }

    //end Component

    private bool                    IsAlive()
    {
        if (mParticleSystem == null)
            return false;

        return mParticleSystem.IsAlive(true);
    }

    private void                    ClearResource()
    {
        if (mParticleSystem == null)
            return;

        mParticleSystem.Stop();
        mParticleSystem.Clear();
    }

    public	void					Deactivate()
    {
        // With m_bAutoDestory false nothing happens, so Update calls this again every frame while
        // the effect stays stopped.
        if (m_bAutoDestory)
        {
            if(OnDestroyEvent != null)
            {
                // The event is fired and cleared before the object is pooled or destroyed, so each
                // assigned listener hears it at most once.
                OnDestroyEvent(this);
                OnDestroyEvent = null;
            }            

            if (m_resourcePoolGroup == null)
            {
                Destroy(this.gameObject);
            }
            else
            {
                m_resourcePoolGroup.PopUseResource(this);
            }
        }
    }
    
    public  void                    Play()
    {
        if (mParticleSystem == null)
            return;

        mParticleSystem.Play(true);
    }

    public  void                    Stop(bool bClear = false)
    {
        if (mParticleSystem == null) return;

        mParticleSystem.Stop(true);

        if(bClear == true)
        {
            mParticleSystem.Clear(true);
        }

        // Unlike Deactivate, this returns the instance to its group without firing OnDestroyEvent,
        // and never destroys an ungrouped object.
        if(m_bAutoDestory == true && m_resourcePoolGroup != null)
        {
            m_resourcePoolGroup.PopUseResource(this);
        }
    }

    public  void                    Pause()
    {
        if (mParticleSystem == null) return;

        mParticleSystem.Pause(true);
    }

    public  bool                    IsPlaying()
    {
        if (mParticleSystem == null) return false;

        return mParticleSystem.isPlaying;
    }

    public  bool                    IsStopped()
    {
        if (mParticleSystem == null) return false;

        return mParticleSystem.isStopped;
    }

    public  bool                    IsPaused()
    {
        if (mParticleSystem == null) return false;

        return mParticleSystem.isPaused;
    }

    public  void                    SetResourceName(string strResourceName)
    {
        m_strResourceName = strResourceName;
    }

    public  string                  GetResourceName()
    {
        return m_strResourceName;
    }

    public  void                    SetAutoPlay(bool bAuto)
    {
        m_bAutoPlay = bAuto;
    }
}
