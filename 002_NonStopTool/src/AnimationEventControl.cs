/*
 * Tracks animation events for two Animator states at once, the current one and the one being
 * transitioned into, using two AniEvent slots that swap roles as the animator moves on. Events are
 * dispatched by name: AddEvents scans this object's non-public delegate fields by reflection and
 * stores each non-null one under its field name, and CallEvent looks up an event's name and
 * invokes the stored delegate with the event info. UnitAnimationEvent fills the effect and sound
 * fields from the owner's effect manager in EventLink before registering them, so fields must be
 * assigned before AddEvents runs. Destroy later unlinks them and clears the table.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;
using System;
using System.Collections.Generic;
using System.Reflection;

///////////////////////////////////////////////////////////////////////////////////////////////////////////
/// Base animation event control 
///////////////////////////////////////////////////////////////////////////////////////////////////////////


public class AnimationEventControl
{
    /// <summary>
    /// Owner unit, set by UnitAnimationEvent.EventLink.
    /// </summary>
    protected Unit              m_unit              = null;

    // 현재 진행중인 애니메이션 이벤트 리스트
    protected AniEvent          m_CurrentAniEvent;
    // 다음 진행중인 애니메이션 이벤트 리스트
    protected AniEvent          m_NextAniEvent;

    // 이벤트 리스트를 갱신하기 위한  현재 애니메이션 정보
    private AnimatorStateInfo   m_CurAnimationStateInfo;


    // 외부 이벤트.
    protected NonStopAniEventListenerEventParam             OnEvent_AttackHit     = null;            // 공격 판정
    protected NonStopAniEventListenerEventParam             OnEvent_ShowEffect     = null;            // 이펙트 생성
    protected NonStopAniEventListenerEventParam             OnEvent_HideEffect     = null;            // 이펙트 삭제
    protected NonStopAniEventListenerEventParam             OnEvent_RuneEffect     = null;            // 무기별 이펙트
    protected NonStopAniEventListenerEventParam             OnEvent_CameraShakking = null;            // 카메라 진동
    protected NonStopAniEventListenerEventParam             OnEvent_SoundPlay         = null;         // 사운드 플레이
    protected NonStopAniEventListenerEventParam             OnEvent_SoundStop         = null;         // 사운드 스톱
    protected NonStopAniEventListenerEventParam             OnEvent_AttackHit_Start= null;            // 공격 판정 시작
    protected NonStopAniEventListenerEventParam             OnEvent_AttackHit_End    = null;         // 공격 판정 끝
    /// <summary>
    /// These two use a different delegate type from the others; DeleteChangeAnimationEvent passes
    /// OnEvent_EndHide the whole AniEventData, while the other handlers receive only its
    /// m_EventInfo.
    /// </summary>
    protected NonStopAniEventDataListenerEventParam         OnEvent_StartHide = null;           // 숨기 시작
    protected NonStopAniEventDataListenerEventParam         OnEvent_EndHide    = null;         // 숨기 끝
    protected NonStopAniEventListenerEventParam             OnEvent_Dash_Start     = null;         // 대쉬 시작(Player Warrior Skill3 용)
    protected NonStopAniEventListenerEventParam             OnEvent_AttackTrail     = null;         // 공격 궤적 생성
    
    /// <summary>
    /// Keyed by delegate field name, which must equal the m_strEventName carried by animation event
    /// data for CallEvent to find it. Holds only delegates that were non-null when registered.
    /// </summary>
    protected Dictionary<string, Delegate>      m_dicAnimationEvent = new Dictionary<string, Delegate>();
    

    /// <summary>
    /// Both slots are created once here and afterwards only swapped and reset, never reallocated.
    /// </summary>
    public AnimationEventControl()
    {
        m_CurrentAniEvent = new AniEvent(this);
        m_NextAniEvent    = new AniEvent(this);
    }
    // Animation 의 이벤트  
    public virtual bool OnUpdate(AnimatorStateInfo aniCurStateInfo, AnimatorStateInfo aniNextStateInfo)
    {
        // 플레이 하고 있는 애니메이션 없음
        if ( m_CurrentAniEvent.m_nFullPathHash == 0 && m_NextAniEvent.m_nFullPathHash == 0 )
            return false;

        // 현재 상태가 현재 지정된 이벤트
        if ( aniCurStateInfo.fullPathHash == m_CurrentAniEvent.m_nFullPathHash )
        {
            // The flag is true only when a next slot is assigned and the animator's next state is
            // that slot's state, i.e. the expected transition is under way.
            m_CurrentAniEvent.OnUpdate( aniCurStateInfo, (m_NextAniEvent.m_nFullPathHash != 0 && aniNextStateInfo.fullPathHash == m_NextAniEvent.m_nFullPathHash)? true : false );
        }
        // 다음 상태가 다음 지정된 이벤트
        else if ( m_NextAniEvent.m_nFullPathHash != 0 )
        {
            // The animator has left the current slot's state. The slot gets one last update with
            // the previous frame's state info, so it ends on its last known timing, and then the
            // slots trade places.
            m_CurrentAniEvent.OnUpdate( m_CurAnimationStateInfo, false );

            // 이벤트 변경
            AniEvent temp           = m_CurrentAniEvent;

            // The old current slot becomes the next slot and is reset below, so it is empty until
            // SetAnimationEvent fills it again.
            m_CurrentAniEvent       = m_NextAniEvent;
            m_NextAniEvent          = temp;

            m_NextAniEvent.EndAnimationEvent();
        }
        // Saved every call so the branch above has the last frame's state info when the current
        // state changes.
        m_CurAnimationStateInfo   = aniCurStateInfo;

        // 다음 다음 상태가 다음 지정된 이벤트
        if ( aniNextStateInfo.fullPathHash == m_NextAniEvent.m_nFullPathHash )
        {
            // Both hashes being zero would pass the equality test above even though neither side
            // has a next state, so this case reports no event.
            if ( aniNextStateInfo.fullPathHash == 0 && m_NextAniEvent.m_nFullPathHash == 0 )
                return false;

            // The next slot advances with its own state info while the transition into it plays.
            m_NextAniEvent.OnUpdate( aniNextStateInfo, false );
        }
        return true;
    }

    protected void AddEvent( string strEventName )
    {
        for ( System.Type type = this.GetType(); type != null; type = type.BaseType )
        {
            AddEvent( strEventName, type );
        }
    }

    protected void AddEvent( string strEventName, System.Type type )
    {
        // GetField on a type does not return private fields declared by its base classes, so the
        // caller walks the type chain and asks each type in turn.
        FieldInfo eventField = type.GetField( strEventName, BindingFlags.NonPublic | BindingFlags.Instance);
        if ( eventField == null)
        {
            return;
        }
        // The delegate found here is stored as is, so a later reassignment of the field does not
        // change what CallEvent invokes until the table is cleared and rebuilt.
        Delegate eventAction = eventField.GetValue( this ) as Delegate;
        if ( eventAction == null )
        {
            return;
        }

        // The most derived type is visited first, so a field found again on a base type is
        // skipped here.
        if ( !m_dicAnimationEvent.ContainsKey( strEventName ) )
        {
            m_dicAnimationEvent.Add( strEventName, eventAction );
        }
    }

    /// <summary>
    /// Registers every non-null delegate field on every type from the most derived class up to
    /// object.
    /// </summary>
    protected void AddEvents()
    {
        for ( System.Type type = this.GetType(); type != null; type = type.BaseType )
        {
            AddEvents(type);
        }
    }

    /// <summary>
    /// Empties the lookup table only; the delegate fields themselves keep their values.
    /// </summary>
    protected void DelEvents()
    {
        m_dicAnimationEvent.Clear();
    }

    protected void AddEvents( System.Type type )
    {
        FieldInfo[]  aPrint = (FieldInfo[])type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
        foreach ( FieldInfo field in aPrint )
        {
            // Fields that do not hold a delegate, such as m_unit or the dictionary itself, give
            // null here and are skipped.
            Delegate eventAction = field.GetValue( this ) as Delegate;
            if ( eventAction == null )
                continue;
            
            // The first type to supply a name wins, and the most derived type is visited first.
            if (!m_dicAnimationEvent.ContainsKey(field.Name))
            {
                m_dicAnimationEvent.Add( field.Name, eventAction );
            }
        }
    }
    
    
    public void CallEvent( AniEventData eventInfo )
    {
        // Event names with no registered delegate are ignored.
        if ( !m_dicAnimationEvent.ContainsKey( eventInfo.m_EventInfo.m_strEventName ) ) return;

        Delegate eventAction = m_dicAnimationEvent[eventInfo.m_EventInfo.m_strEventName];
        // The handler is called by reflection with exactly one argument, the event's m_EventInfo.
        // Its signature must accept that one argument, or Invoke throws.
        eventAction.Method.Invoke( eventAction.Target, new object[] { eventInfo.m_EventInfo } );
    }


    // 애니메이션 다음 (다음 다음)상태가 이벤트 인지 검사하기 위해
    public void SetAnimationEvent( AniInfo aniInfo )
    {
        // Only the next slot is filled, so the event starts when the animator's next state matches
        // it in OnUpdate.
        m_NextAniEvent.SetAnimationEvent( aniInfo );
    }
    
    // 현재 실행중인 강제로 애니메이션 이벤트 인지 검사하기 위해
    public void SetCurAnimationEvent( AniInfo aniInfo )
    {
        // Both slots are reset first, so a next event left over from before cannot be swapped in
        // over the forced current one.
        m_CurrentAniEvent.EndAnimationEvent();
        m_NextAniEvent.EndAnimationEvent();
        m_CurrentAniEvent.SetAnimationEvent( aniInfo );
    }


    // 이벤트 발동 조건이 애니메이션으로부터 오지 아니할 경우 강제로 발동 
    public virtual bool ForceExcuteAnimationEvent(AniEventData eventInfo )
    {
        // In this base class only the dash-start event is fired without animation timing;
        // subclasses may add more.
        if ( eventInfo.m_EventInfo.m_strEventName == "OnEvent_Dash_Start" ) 
                        return true;
        return false;
    }


    /// <summary>
    /// Undoes an event's side effect when the animation changes: a shown effect is hidden by its
    /// effect name, a played sound is stopped with the same info, and a start-hide is closed with
    /// an end-hide. These handlers are null until EventLink assigns them.
    /// </summary>
    public virtual void DeleteChangeAnimationEvent(AniEventData eventInfo )
    {
        if ( eventInfo.m_EventInfo.m_strEventName == "OnEvent_ShowEffect" )
        {
            // The cast requires that show-effect events carry an AniEvent_Effect; any other type
            // throws here.
            AniEvent_Effect effectEvent = (AniEvent_Effect)eventInfo.m_EventInfo;

            // 현재 이벤트 정보로 바껼다
            AniEvent_String delEvent    = new AniEvent_String();
            // The hide handler takes a string event, so the effect's name is copied into a new
            // one.
            delEvent.m_strValue         = effectEvent.m_strEffectName;

            // 파티클을 삭제 한다.
            OnEvent_HideEffect.Invoke(  delEvent );
        }
        else if ( eventInfo.m_EventInfo.m_strEventName == "OnEvent_SoundPlay" )
        {
            OnEvent_SoundStop.Invoke(  eventInfo.m_EventInfo );
        }
        else if ( eventInfo.m_EventInfo.m_strEventName == "OnEvent_StartHide" )
        {
            OnEvent_EndHide.Invoke( eventInfo );
        }
    }
    
    
    /// <summary>
    /// Clears a forced event from the current slot only.
    /// </summary>
    public void DeleteForceCurAnimationEvent()
    {
        m_CurrentAniEvent.DeleteForceAnimationEvent();
    }
    
    public int GetCurNameHash()
    {
        // Zero means no current slot is assigned, as OnUpdate treats it.
        return m_CurrentAniEvent.m_nFullPathHash;
    }

    public int GetNextNameHash()
    {
        // Zero means no next slot is assigned.
        return m_NextAniEvent.m_nFullPathHash;
    }
};

///////////////////////////////////////////////////////////////////////////////////////////////////////////
/// Unit animation event control 
///////////////////////////////////////////////////////////////////////////////////////////////////////////

// 유니티 애니메이션에서 호출할 이벤트 기본적으로 public 으로 선언 할 것
public class UnitAnimationEvent : AnimationEventControl
{
    public UnitAnimationEvent()
    {
    }
    
    /// <summary>
    /// EventLink must run before AddEvents, because AddEvents stores only fields that already hold
    /// a delegate.
    /// </summary>
    public virtual void Init(Unit owner)
    {
        // 이벤트 연결
        EventLink(owner);
        AddEvents();
    }
    
    /// <summary>
    /// Unlinks the fields and then empties the table; the table holds its own references, so
    /// unlinking alone would not stop CallEvent.
    /// </summary>
    public virtual void Destroy( Unit owner )
    {
        EventUnLink(owner);
        DelEvents();
    }

    /// <summary>
    /// Only these five fields are wired here; the other delegate fields stay null unless a subclass
    /// assigns them, and are then not registered.
    /// </summary>
    public virtual void EventLink(Unit owner)
    {
        m_unit = owner;
        OnEvent_ShowEffect      = owner.GetEffectManager().OnEvent_CreateEffect;
        OnEvent_HideEffect      = owner.GetEffectManager().OnEvent_DeleteEffect;
        OnEvent_CameraShakking  = owner.GetEffectManager().OnEvent_PlayCameraEffect;
        OnEvent_SoundPlay       = owner.GetEffectManager().OnEvent_SoundPlay;
        OnEvent_SoundStop       = owner.GetEffectManager().OnEvent_SoundStop;
    }

    /// <summary>
    /// Nulls the same five fields EventLink set.
    /// </summary>
    public virtual void EventUnLink(Unit owner)
    {
        OnEvent_ShowEffect      = null;
        OnEvent_HideEffect      = null;
        OnEvent_CameraShakking  = null;
        OnEvent_SoundPlay       = null;
        OnEvent_SoundStop       = null;
    }
    
};
