/*
 * Drives one unit's Unity Animator by name. Most Play helpers reset a few animator parameters,
 * look the name up in the unit's CharacterModelInfo animation list, and start the entry by
 * cross-fade or by a hard play. A request that arrives while layer 0 is mid-transition is kept in
 * m_ReserveAniInfo, and OnUpdate plays it once the transition ends. OnUpdate runs each frame after
 * Init and keeps the UnitAnimationEvent object pointed at the AniInfo of the current or upcoming
 * state. State checks read layer 0 only and match AniInfo.m_AniState against fullPathHash.
 */
using UnityEngine;

/// <summary>
/// 캐릭터의 애니메이션들 관리.
/// </summary>
public class AnimationManager
{
    protected Animator m_Animator;

    protected Unit m_OwnerUnit;

    protected UnitAnimationEvent m_AnimationEvent;

    /// <summary>
    /// Every AniInfo lookup searches this object. Init puts an empty new one here when the unit has
    /// none, so the lookups always have an object to search.
    /// </summary>
    protected CharacterModelInfo m_ClientCharacter;

    /// <summary>
    /// Holds a request made during a transition, which OnUpdate plays after the transition. A newer
    /// request replaces it, and a forced no-blend play clears it.
    /// </summary>
    protected AniInfo m_ReserveAniInfo;

    /// <summary>
    /// Set only at the end of Init. Until then OnUpdate does nothing and PlaySpeed only logs a
    /// warning.
    /// </summary>
    protected bool m_bInit = false;

    public AnimationManager()
    {
    }

    /// <summary>
    /// Must run before OnUpdate or any Play call. If the model has no Animator component,
    /// m_Animator stays null, and the getters below report that with a warning.
    /// </summary>
    public virtual void Init(Unit owner, Transform transModel, UnitAnimationEvent aniEvent)
    {
        m_OwnerUnit = owner;
        m_Animator = transModel.GetComponent<Animator>();
        m_AnimationEvent = aniEvent;
        if (m_AnimationEvent != null)
            m_AnimationEvent.Init(m_OwnerUnit);

        m_ClientCharacter = m_OwnerUnit.GetUnitInfo().GetCharacterModelInfo();
        if (m_ClientCharacter == null)
            m_ClientCharacter = new CharacterModelInfo();

        m_bInit = true;
    }

    public virtual void InitAnimatorParameter()
    {
        // An inactive unit keeps its parameters as they are. Otherwise root motion is turned on
        // and bCombo and bDead are cleared before each new animation.
        if (m_OwnerUnit.GetGameObject().activeSelf == false)
            return;

        m_Animator.applyRootMotion = true;
        SetCombo(false);
        SetDoNotPlayDead(false);
    }

    public virtual void OnDestroy()
    {
        if (m_AnimationEvent != null)
            m_AnimationEvent.Destroy(m_OwnerUnit);
    }

    public virtual void OnUpdate()
    {
        if (m_bInit == false)
            return;

        var animCurState = m_Animator.GetCurrentAnimatorStateInfo(0);
        var animNextState = m_Animator.GetNextAnimatorStateInfo(0);

        // 블랜드 중이 아닐 때 이벤트 초기 세팅
        if (m_AnimationEvent != null && m_AnimationEvent.OnUpdate(animCurState, animNextState) == false)
        {
            // When the event object's update returns false, it is re-seeded with the entry for the
            // current state. A hash that is not in the model list is logged as an error instead.
            AniInfo aniInfo = GetAniInfo(animCurState.fullPathHash);
            if (aniInfo != null)
                m_AnimationEvent.SetAnimationEvent(aniInfo);
            else
                Debug.LogError(string.Format("[AnimationManager] m_AnimationEvent.SetAnimationEvent failed - {0} not found.", animCurState.fullPathHash));
        }

        // The reservation waits until no transition is running. It is then started through
        // Play(AniInfo) and the slot is emptied, so it plays only once.
        if (m_Animator.IsInTransition(0) == false && m_ReserveAniInfo != null)
        {
            Play(m_ReserveAniInfo);
            m_ReserveAniInfo = null;
        }

        UpdateAnimatinoState(animCurState, animNextState);
    }

    /// <summary>
    /// When a transition is heading into a state the event object is not tracking yet, the event
    /// object switches to that state's entry. A fullPathHash of 0 means there is no next state and
    /// is skipped. Unknown hashes are ignored without a log.
    /// </summary>
    private void UpdateAnimatinoState(AnimatorStateInfo aniCurStateInfo, AnimatorStateInfo aniNextStateInfo)
    {
        // 블럭트리 이벤트에 사용
        if (m_AnimationEvent != null
            && aniNextStateInfo.fullPathHash != 0
            && m_AnimationEvent.GetNextNameHash() != aniNextStateInfo.fullPathHash)
        {
            AniInfo aniInfo = GetAniInfo(aniNextStateInfo.fullPathHash);
            if(aniInfo != null)
                m_AnimationEvent.SetAnimationEvent(aniInfo);
        }
    }

    /// <summary>
    /// Returns the entry's m_AniState hash, even when the play was only reserved. Returns 0 when no
    /// entry matches the name, and the death helpers use that 0 to fall back to Death.
    /// </summary>
    public virtual int Play(string strAniName, bool bCheckIsPlaying = true, bool bForceNoBlend = false)
    {
        AniInfo aniInfo = GetAniInfo(strAniName);
        if (aniInfo != null)
        {
            bool bInTransition = m_Animator.IsInTransition(0);

            // 현재 스테이트와 플레이 하려고 하는 에니메이션이 일치한다면 처음부터 다시 재생합니다.
            if (IsPlaying(aniInfo) == true)
            {
                // With bCheckIsPlaying true, a state that is already playing, as judged by
                // IsPlaying, is left alone. With false, it restarts at time 0 without blending.
                if (bCheckIsPlaying == true)
                {
                    return aniInfo.m_AniState;
                }
                else
                {
                    m_Animator.Play(aniInfo.m_strAniPlayName, 0, 0.0f);
                    return aniInfo.m_AniState;
                }
                
            }

            // During a transition the request only overwrites the reservation. bForceNoBlend is
            // not kept with it, so the reserved play later blends as the entry specifies.
            if (bInTransition == true)
            {
                m_ReserveAniInfo = aniInfo;
            }
            else
            {
                Play(aniInfo, bForceNoBlend);
                m_ReserveAniInfo = null;
            }

            return aniInfo.m_AniState;
        }
        else
        {
            return 0;
        }
    }

    protected void Play(AniInfo playAniInfo, bool bForceNoBlend = false)
    {
        if (playAniInfo == null)
            return;

        // A forced hard play also drops any reservation so that OnUpdate cannot override it. A
        // cross-fade happens only when the entry wants a blend with a positive time and the caller
        // did not force a hard play. For example, a blend time of 0 falls through to a hard play.
        if (bForceNoBlend == true)
            m_ReserveAniInfo = null;

        // 블랜드
        if (playAniInfo.m_bBlend == true && playAniInfo.m_fBlendTime > 0.0f && bForceNoBlend == false)
        {
            m_Animator.CrossFade(playAniInfo.m_strAniPlayName, playAniInfo.m_fBlendTime);
            // m_AnimationEvent is checked for null here, as in OnUpdate.
            if (m_AnimationEvent != null)
                m_AnimationEvent.SetAnimationEvent(playAniInfo);
        }
        else
        {
            // On this path the event object is told through SetCurAnimationEvent, whereas the
            // blend path uses SetAnimationEvent.
            m_Animator.Play(playAniInfo.m_strAniPlayName, 0, 0.0f);
            if (m_AnimationEvent != null)
                m_AnimationEvent.SetCurAnimationEvent(playAniInfo);
        }
    }

    public virtual int PlaySpawn()
    {
        InitAnimatorParameter();
        return Play("Spawn");
    }

    public virtual int PlayDespawn()
    {
        InitAnimatorParameter();
        return Play("DeSpawn");
    }

    public virtual void PlayIdle()
    {
        InitAnimatorParameter();
        Play("Idle");
    }

    /// <summary>
    /// Like PlayIdle, but outside a transition Idle starts at once without a cross-fade. An Idle
    /// that is already playing is still left alone.
    /// </summary>
    public virtual void PlayForceIdle()
    {
        InitAnimatorParameter();        
        Play("Idle", true, true);
    }

    /// <summary>
    /// Goes through the direct overload, so it ignores running transitions and restarts Move even
    /// if Move is already playing. A model with no Move entry does nothing.
    /// </summary>
    public virtual void PlayRun()
    {
        InitAnimatorParameter();
        AniInfo moveAniInfo = GetAniInfo("Move");
        Play(moveAniInfo);        
    }

    /// <summary>
    /// bBlend picks the route, not the fade. False plays the entry at once through Play(AniInfo),
    /// which can still cross-fade if the entry is set to blend. True uses Play(string), with its
    /// already-playing check and its reservation.
    /// </summary>
    public virtual int PlayAttack(string strAttackName, bool bBlend)
    {
        InitAnimatorParameter();

        if (!bBlend)
        {
            AniInfo attackAniInfo = GetAniInfo(strAttackName);
            Play(attackAniInfo);
            return (attackAniInfo != null) ? attackAniInfo.m_AniState : 0;
        }

        return Play(strAttackName);        
    }

    public virtual int PlayHit(int nIndex = 0)
    {
        InitAnimatorParameter();

        // Dmg plays without a cross-fade. An already playing Dmg is not restarted, and a request
        // made during a transition is reserved.
        return Play("Dmg", true, true);
    }

    public virtual int PlayKnock()
    {
        InitAnimatorParameter();

        AniInfo knockAniInfo = GetAniInfo("Knockout");
        Play(knockAniInfo);
        return (knockAniInfo != null) ? knockAniInfo.m_AniState : 0;
    }

    public virtual int PlayDead()
    {
        InitAnimatorParameter();
        return Play("Death");        
    }

    public virtual int PlayBossDead()
    {
        InitAnimatorParameter();

        // Prefers Death2. It falls back to Death when the model has no Death2 entry, because Play
        // returns 0 only for an unknown name.
        int nAni = Play("Death2");
        if (nAni == 0)
            nAni = Play("Death");

        return nAni;
    }

    public virtual int PlayDeadStart()
    {
        InitAnimatorParameter();

        int nAni = Play("Death_start");
        if (nAni == 0)
            nAni = Play("Death");

        return nAni;
    }

    public virtual int PlayDeadEnd()
    {
        InitAnimatorParameter();

        int nAni = Play("Death_end");
        if (nAni == 0)
            nAni = Play("Death");

        return nAni;
    }

    public virtual void PlayWin()
    {
        // Sets only the bWin parameter. It neither resets parameters nor looks up an entry.
        m_Animator.SetBool("bWin", true);
    }

    public virtual void PlayRevival()
    {
        InitAnimatorParameter();
        Play("Revival");
    }

    public virtual void PlayRebirth()
    {
        InitAnimatorParameter();
        Play("Rebirth");
    }

    public virtual void PlaySpeed(float fSpeed = 1.0f)
    {

        if (IsInit())
            m_Animator.speed = fSpeed;
        else
            Debug.LogWarning("[AnimationManager] PlaySpeed failed - Not initialized AnimationManager.");
    }

    public virtual void DeleteForceAnimationEvent()
    {
        m_AnimationEvent.DeleteForceCurAnimationEvent();
    }

    public virtual float GetPlaySpeed()
    {
        return m_Animator.speed;
    }

    public virtual void SetDoNotPlayDead(bool bDead)
    {
        m_Animator.SetBool("bDead", bDead);
    }

    public virtual void SetCombo(bool bCombo)
    {
        m_Animator.SetBool("bCombo", bCombo);
    }

    public virtual void SetSkillEnd(bool bEnd)
    {
        m_Animator.SetBool("bSkillEnd", bEnd);
    }

    public virtual void SetKnockoutEnd(bool bEnd)
    {
        m_Animator.SetBool("bKnockEnd", bEnd);
    }

    /// <summary>
    /// Maps the current layer-0 state back to its logical name by hash. Returns "none" when there
    /// is no Animator or no entry matches. During a transition it names the source state, not the
    /// target.
    /// </summary>
    public virtual string GetCurPlayAnimationName()
    {
        if (m_Animator == null)
        {
            Debug.LogWarning("[AnimationManager] No Animator - " + m_OwnerUnit.gameObject.name);
            return "none";
        }

        AnimatorStateInfo animState = m_Animator.GetCurrentAnimatorStateInfo(0);

        int count = m_ClientCharacter.m_listAniInfo.Count;
        for (int i = 0; i < count; ++i)
        {
            AniInfo aniInfo = m_ClientCharacter.m_listAniInfo[i];
            if (aniInfo.m_AniState == animState.fullPathHash)
                return aniInfo.m_strAniName;
        }

        return "none";
    }

    public virtual float GetAniNormalizedTime()
    {
        if (m_Animator == null)
        {
            Debug.LogWarning("[AnimationManager] No Animator - " + m_OwnerUnit.gameObject.name);
            return 0.0f;
        }

        var animCurState = m_Animator.GetCurrentAnimatorStateInfo(0);
        var animNextState = m_Animator.GetNextAnimatorStateInfo(0);

        // During a transition this reports the target state's progress, as IsPlaying and
        // IsStartedPlay do.
        if (m_Animator.IsInTransition(0) == true)
        {
            return animNextState.normalizedTime;
        }

        return animCurState.normalizedTime;
    }

    /// <summary>
    /// Counts the entry's events named OnEvent_AttackHit. An unknown name gives 0.
    /// </summary>
    public int GetAnimationHitCount(string strAniName)
    {
        AniInfo aniInfo = GetAniInfo(strAniName);

        if (aniInfo == null)
            return 0;

        int nCount = 0;

        int nCountAniEvent = aniInfo.m_listAniEvent.Count;
        for (int i = 0; i < nCountAniEvent; ++i)
        {
            AniEventInfo aniEventInfo = aniInfo.m_listAniEvent[i];
            if (aniEventInfo.m_strEventName == "OnEvent_AttackHit")
                ++nCount;
        }

        return nCount;
    }

    /// <summary>
    /// Matches either the logical name or the Animator play name and returns the first match in
    /// list order, or null.
    /// </summary>
    protected AniInfo GetAniInfo(string strAniName)
    {
        int count = m_ClientCharacter.m_listAniInfo.Count;
        for (int i = 0; i < count; ++i)
        {
            AniInfo aniInfo = m_ClientCharacter.m_listAniInfo[i];

            if (aniInfo.m_strAniName == strAniName || aniInfo.m_strAniPlayName == strAniName)
                return aniInfo;
        }

        return null;
    }

    protected AniInfo GetAniInfo(int nNameHash)
    {
        int count = m_ClientCharacter.m_listAniInfo.Count;
        for (int i = 0; i < count; ++i)
        {
            AniInfo aniInfo = m_ClientCharacter.m_listAniInfo[i];

            if (aniInfo.m_AniState == nNameHash)
                return aniInfo;
        }
        
        return null;
    }

    /// <summary>
    /// Matches the logical name only, and returns 0 when no entry has that name.
    /// </summary>
    public int GetAniNameHash(string strAniName)
    {
        int count = m_ClientCharacter.m_listAniInfo.Count;
        for (int i = 0; i < count; ++i)
        {
            AniInfo aniInfo = m_ClientCharacter.m_listAniInfo[i];

            if (aniInfo.m_strAniName == strAniName)
                return aniInfo.m_AniState;
        }

        return 0;
    }

    public bool IsInit()
    {
        return m_bInit;
    }

    /// <summary>
    /// True as soon as the state is the transition target, or the current state when no transition
    /// is running, even if a non-looping clip has already finished.
    /// </summary>
    public virtual bool IsStartedPlay(int nState)
    {
        if (m_Animator == null)
        {
            Debug.LogWarning("[AnimationManager] No Animator - " + m_OwnerUnit.gameObject.name);
            return false;
        }

        var animCurState = m_Animator.GetCurrentAnimatorStateInfo(0);
        var animNextState = m_Animator.GetNextAnimatorStateInfo(0);

        if (m_Animator.IsInTransition(0) == true)
        {
            if (animNextState.fullPathHash == nState)
                return true;
        }
        else
        {
            if (animCurState.fullPathHash == nState)
                return true;
        }

        return false;
    }

    public virtual bool IsPlaying(int nState)
    {
        if (m_Animator == null)
        {
            Debug.LogWarning("[AnimationManager] No Animator - " + m_OwnerUnit.gameObject.name);
            return false;
        }

        var animCurState = m_Animator.GetCurrentAnimatorStateInfo(0);
        var animNextState = m_Animator.GetNextAnimatorStateInfo(0);

        if (m_Animator.IsInTransition(0) == true)
        {
            if (animNextState.fullPathHash == nState)
                return true;
        }
        else
        {
            if (animCurState.fullPathHash == nState)
            {
                // A non-looping state whose normalized time has reached 1 counts as finished. At
                // 1.2 this returns false, while a looping state at 3.4 still counts as playing.
                if (animCurState.loop == false && animCurState.normalizedTime >= 1.0f)
                    return false;

                return true;
            }
        }

        return false;
    }

    public virtual bool IsPlaying(string strAniName)
    {
        AniInfo aniInfo = GetAniInfo(strAniName);
        return IsPlaying(aniInfo);
    }

    public virtual bool IsPlaying(AniInfo aniInfo)
    {
        if (aniInfo == null)
            return false;

        return IsPlaying(aniInfo.m_AniState);
    }

    public virtual bool IsIdlePlaying()
    {
        return IsPlaying("Idle");
    }

    public virtual bool IsDeahPlaying()
    {
        return IsPlaying("Death");
    }

    public virtual bool IsDeathStartPlaying()
    {
        return IsPlaying("Death_start");
    }

    public virtual bool IsDeathIdlePlaying()
    {
        return IsPlaying("Death_idle");
    }

    public virtual bool IsDeathEndPlaying()
    {
        return IsPlaying("Death_end");
    }
}
