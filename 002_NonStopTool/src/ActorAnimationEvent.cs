/*
 * Connects a unit's animation event hooks to its skill manager, so that hit, rune effect, dash
 * start and trail events in animations run skill handlers.
 */
using UnityEngine;

// 액터 유닛에서 해주어야하는 추가 이벤트 처리
public class ActorAnimationEvent : UnitAnimationEvent
{
    private SkillManager m_getSkillManager;

    public ActorAnimationEvent()
    {
    }

    public override void Init(Unit owner)
    {
        // Must come before EventLink, which reads the skill manager to bind the hooks.
        m_getSkillManager = owner.GetSkillManager();
        EventLink(owner);

        AddEvents();
    }
    
    public override void EventLink(Unit owner)
    {
        base.EventLink(owner);

        OnEvent_AttackHit = m_getSkillManager.OnAttack_Hit;
        OnEvent_RuneEffect = m_getSkillManager.OnAttack_RuneEffect;
        OnEvent_Dash_Start = m_getSkillManager.OnAttack_MoveStart;
        OnEvent_AttackTrail = m_getSkillManager.OnAttack_AttackTrail;
    }

    public override void EventUnLink(Unit owner)
    {
        base.EventUnLink(owner);

        OnEvent_AttackHit = null;
        OnEvent_Dash_Start = null;
        OnEvent_AttackTrail = null;
    }
}
