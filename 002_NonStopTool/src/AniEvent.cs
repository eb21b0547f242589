/*
 * Tracks the events of the current animation and fires each one once when the animation's
 * normalized time passes its time mark. Fired events go to the owning AnimationEventControl
 * through CallEvent. At the end of an animation, EndAnimationEvent fires leftover forced events,
 * asks the owner to delete used ones, and resets state. AniEventData entries are reused across
 * animations: the list only grows, and entries beyond the current animation's events stay
 * inactive.
 */
using System.Collections.Generic;

using UnityEngine;

public class AniEventData
{
    public AniEventInfo m_EventInfo;
    public bool m_bActive;          // 존재하는 이벤트
    public bool m_bUsed;            // 이벤트가 호출되었는지 판단

    public AniEventData()
    {
    }

    public void SetAniEventInfo(AniEventInfo eventInfo)
    {
        m_EventInfo = eventInfo;
        m_bActive = true;
    }
}

public class AniEvent
{
    public string   m_strCurAniName;
    public int      m_nFullPathHash;
    /// <summary>
    /// Fractional normalized time seen on the previous update, used to spot a loop wrap.
    /// </summary>
    protected float    m_fCurTimeScale;

    protected AnimationEventControl m_Owner;

    protected List<AniEventData> m_listAniEvent = new List<AniEventData>();
    
    public AniEvent(AnimationEventControl owner)
    {
        m_Owner = owner;
    }

    private void InitEventActive()
    {
        for (int i = 0, iCount = m_listAniEvent.Count; i < iCount; ++i)
        {
            AniEventData eventData = m_listAniEvent[i];

            eventData.m_bActive = false;
        }
    }

    private void InitEventUsed()
    {
        for (int i = 0, iCount = m_listAniEvent.Count; i < iCount; ++i)
        {
            AniEventData eventData = m_listAniEvent[i];

            eventData.m_bUsed = false;
        }
    }

    public virtual void OnUpdate(AnimatorStateInfo aniStateInfo, bool bBlendEvent)
    {
        // Example: 2.3 gives 2 completed passes and a fraction of 0.3; events compare against the
        // fraction only.
        float fNormalizedTime = aniStateInfo.normalizedTime;
        int nOldTime = (int)fNormalizedTime;                // 애니메이션 진행횟수 기록
        fNormalizedTime -= nOldTime;

        int nCount = 0;

        // 현재 진행도가 이전 시간보다 작아졌다(이전 timeScale > 현재 timeScale) == Loop된 상태
        if (fNormalizedTime < m_fCurTimeScale)
        {
            // 애니메이션 끝부분 이벤트 체크
            nCount = m_listAniEvent.Count;
            // A wrap such as 0.95 then 0.05 means events timed after 0.95 were missed, so unused
            // ones fire here before the new pass; hits skipped for blending stay unused on this
            // path.
            for (int i = 0; i < nCount; ++i)
            {
                AniEventData eventData = m_listAniEvent[i];

                if (eventData.m_bActive && eventData.m_bUsed == false)
                {
                    if (bBlendEvent && CheckDontUseAnimationEventForBlend(eventData) == true)
                    {
                        continue;
                    }

                    eventData.m_bUsed = true;
                    m_Owner.CallEvent(eventData);
                }
            }

            // Loop되면 이벤트를 다시 사용할 수 있도록 해줌
            if (aniStateInfo.loop)
            {
                // A non-looping animation keeps its events used, so a clamped time that reads as a
                // wrap fires nothing again.
                InitEventUsed();
            }
        }

        // 이전시간 갱신
        m_fCurTimeScale = fNormalizedTime;

        // 이벤트 검사
        nCount = m_listAniEvent.Count;
        for (int i = 0; i < nCount; ++i)
        {
            AniEventData eventData = m_listAniEvent[i];

            if (eventData.m_bActive && eventData.m_bUsed == false)
            {
                // Events are marked used before the blend check, so a skipped hit does not fire
                // later in this pass.
                if (m_fCurTimeScale >= eventData.m_EventInfo.m_fEventTimeScale)
                {
                    eventData.m_bUsed = true;
                    if (bBlendEvent && CheckDontUseAnimationEventForBlend(eventData) == true)
                    {
                        continue;
                    }

                    m_Owner.CallEvent(eventData); // 이벤트 호출
                }
            }
        }
    }

    /// <summary>
    /// Resets every entry, records the animation, then activates one entry per event; a null event
    /// list leaves all entries inactive.
    /// </summary>
    public void SetAnimationEvent(AniInfo aniInfo)
    {
        // 애니메이션 이벤트 초기화
        InitEventActive();
        InitEventUsed();

        // 이벤트 설정
        m_strCurAniName = aniInfo.m_strAniName; // 현재 애니메이션 이름
        m_nFullPathHash = aniInfo.m_AniState;
        m_fCurTimeScale = 0f;                     // Normalize Time 계산에 사용

        if (aniInfo.m_listAniEvent == null) // 사용하는 이벤트가 없다면 건너뜀
            return;

        int nCount = aniInfo.m_listAniEvent.Count;
        for (int i = 0; i < nCount; ++i)
        {
            AniEventData eventData = null;

            // 이미 만들어진 객체를 사용한다
            if (m_listAniEvent.Count <= i)
            {
                // New entries are created only when the pool is shorter than this animation's
                // event list.
                eventData = new AniEventData();
                m_listAniEvent.Add(eventData);
            }

            eventData = m_listAniEvent[i];
            eventData.SetAniEventInfo(aniInfo.m_listAniEvent[i]);
        }
    }

    /// <summary>
    /// Order matters: leftover forced events fire while entries still hold this animation's flags,
    /// then used ones are deleted, then everything resets.
    /// </summary>
    public void EndAnimationEvent()
    {
        // 남은 이벤트 체크
        PostAnimationEvent();
        // 삭제예약
        DeleteChangeAnimationEvent();
        // 초기화
        InitEventActive();
        InitEventUsed();

        m_nFullPathHash = 0;
    }

    private void PostAnimationEvent()
    {
        for (int i = 0, iCount = m_listAniEvent.Count; i < iCount; ++i)
        {
            AniEventData eventData = m_listAniEvent[i];

            if (eventData.m_bActive)
            {
                // Fires only events never used, whether forced by their info or by the owner; it
                // does not set m_bUsed.
                if (eventData.m_EventInfo.m_bForceExcute
                    || m_Owner.ForceExcuteAnimationEvent(eventData))
                {
                    if (eventData.m_bUsed == false)
                    {
                        m_Owner.CallEvent(eventData);
                    }
                }
            }
        }
    }

    protected virtual void DeleteChangeAnimationEvent()
    {
        for (int i = 0, iCount = m_listAniEvent.Count; i < iCount; ++i)
        {
            AniEventData eventData = m_listAniEvent[i];

            if (eventData.m_bActive)
            {
                if (eventData.m_bUsed )
                {
                    // Only used events flagged for deletion on change are passed to the owner.
                    if (eventData.m_EventInfo.m_bDelChange)
                        m_Owner.DeleteChangeAnimationEvent(eventData);
                }
            }
        }
    }

    /// <summary>
    /// Unlike the end-of-animation path, passes every used active event to the owner regardless of
    /// the delete flag.
    /// </summary>
    public void DeleteForceAnimationEvent()
    {
        for (int i = 0, iCount = m_listAniEvent.Count; i < iCount; ++i)
        {
            AniEventData eventData = m_listAniEvent[i];

            if (eventData.m_bActive)
            {
                if (eventData.m_bUsed)
                {
                    m_Owner.DeleteChangeAnimationEvent(eventData);
                }
            }
        }
    }

    private bool CheckDontUseAnimationEventForBlend(AniEventData aniEvent)
    {
        // Only the attack-hit event is suppressed while blending.
        if(aniEvent.m_EventInfo.m_strEventName == "OnEvent_AttackHit")
        {
            return true;
        }

        return false;
    }
}
