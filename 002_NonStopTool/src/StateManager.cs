/*
 * Drives one unit's state machine. Init binds the hit rule to the owner and creates one instance
 * of each state; OnUpdate then ticks every state in the list, not only the current one. Each
 * transition method gets the target state by type and lets the outgoing state run OnPostEnd unless
 * it is the same type. It then starts the target and records it as current. Hits go through the
 * hit rule first, which picks a damage type.
 */
using nonstopCommon;
using System.Collections.Generic;
using UnityEngine;

public class StateManager
{
    /// <summary>
    /// Null before the first transition, and GetCurStateType reports UST_UNKNOWN then.
    /// </summary>
    protected State m_CurState;

    protected Unit m_OwnerUnit;

    protected bool m_bInit;

    /// <summary>
    /// Decides the damage type of each incoming hit in StateHit.
    /// </summary>
    private HitRule m_HitRule = new HitRule();

    protected List<State> m_listState = new List<State>();

    public StateManager()
    {
    }

    public void Init(Unit owner)
    {
        m_OwnerUnit = owner;
        m_HitRule.Init(m_OwnerUnit);
        CreateState();
    }

    public void CreateState()
    {
        m_listState.Add(new StateMove(this, m_OwnerUnit));
        m_listState.Add(new StateWait(this, m_OwnerUnit));
        m_listState.Add(new StateAttack(this, m_OwnerUnit));
        m_listState.Add(new StateHit(this, m_OwnerUnit));
        m_listState.Add(new StateFakeHit(this, m_OwnerUnit));
        m_listState.Add(new StateDead(this, m_OwnerUnit));
        m_listState.Add(new StateSpawn(this, m_OwnerUnit));
        m_listState.Add(new StateDespawn(this, m_OwnerUnit));
        m_listState.Add(new StateRevival(this, m_OwnerUnit));
    }

    public void OnUpdate()
    {
        // States that are not current still receive OnUpdate each frame.
        for (int i = m_listState.Count, num = 0; num < i; num++)
        {
            m_listState[num].OnUpdate();
        }
    }

    public void StateSpawn(SkillInfo skillInfo)
    {
        StateSpawn stateSpawn = (StateSpawn)GetState(STATES_TYPE.UST_SPAWN);
        // Spawn, attack and despawn store their info before the previous state ends, and only then
        // call OnStart.
        stateSpawn.SetAttackInfo(null, skillInfo);
        CurStatePostEnd(STATES_TYPE.UST_SPAWN);
        stateSpawn.OnStart();
        m_CurState = stateSpawn;
    }

    public void StateWait()
    {
        // When the unit is already waiting, no OnPostEnd runs and Wait() restarts the same state.
        CurStatePostEnd(STATES_TYPE.UST_WAIT);
        StateWait stateWait = (StateWait)GetState(STATES_TYPE.UST_WAIT);
        if (stateWait == null)
        {
            return;
        }
        stateWait.Wait();
        m_CurState = stateWait;
    }

    public void StateMove(Vector3 vTargetPos, float fSpeed = 0)
    {
        CurStatePostEnd(STATES_TYPE.UST_MOVE);
        StateMove stateMove = (StateMove)GetState(STATES_TYPE.UST_MOVE);
        stateMove.MoveStart(vTargetPos, fSpeed);
        m_CurState = stateMove;
    }

    public void StateMove(Unit unitTarget)
    {
        StateMove stateMove = (StateMove)GetState(STATES_TYPE.UST_MOVE);
        // If the unit is already moving toward this same unit, it returns without restarting, so
        // repeated calls keep the current move going.
        if (m_CurState.GetStateType() == STATES_TYPE.UST_MOVE && stateMove.m_unitMoveTarget == unitTarget)
        {
            return;
        }
        CurStatePostEnd(STATES_TYPE.UST_MOVE);
        stateMove.MoveStart(unitTarget);
        m_CurState = stateMove;
    }

    public void StateAttack(Unit unitTarget, SkillInfo skillInfo)
    {
        StateAttack stateAttack = (StateAttack)GetState(STATES_TYPE.UST_ATTACK);
        stateAttack.SetAttackInfo(unitTarget, skillInfo);
        CurStatePostEnd(STATES_TYPE.UST_ATTACK);
        stateAttack.OnStart();
        m_CurState = stateAttack;
    }

    public void StateHit(HitInfo hitInfo)
    {
        // A hit with no skill is ignored and the state is unchanged.
        if (hitInfo.skill == null)
        {
            return;
        }
        // SADT_NONE means the hit deals no real damage; the unit then plays a fake hit and keeps its
        // current state.
        CommDefine.SKILL_ATTACK_DAMAGE_TYPE sKILL_ATTACK_DAMAGE_TYPE = m_HitRule.OnHitDefaultRule(hitInfo);
        if (sKILL_ATTACK_DAMAGE_TYPE == CommDefine.SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE)
        {
            FakeHit(hitInfo);
            return;
        }
        StateHit stateHit = (StateHit)GetState(STATES_TYPE.UST_HIT);
        CurStatePostEnd(STATES_TYPE.UST_HIT);
        // The damage type from the hit rule is passed on so the hit state can react to it.
        stateHit.OnHitStart(hitInfo, sKILL_ATTACK_DAMAGE_TYPE);
        m_CurState = stateHit;
    }

    public void FakeHit(HitInfo hitInfo)
    {
        // Neither ends nor replaces m_CurState, so the fake hit plays alongside the current state.
        StateFakeHit stateFakeHit = (StateFakeHit)GetState(STATES_TYPE.UST_FAKE_HIT);
        stateFakeHit.OnFakeStart(hitInfo);
    }

    public void StateDead(HitInfo hitInfo, bool bUseHide)
    {
        CurStatePostEnd(STATES_TYPE.UST_DEAD);
        StateDead stateDead = (StateDead)GetState(STATES_TYPE.UST_DEAD);
        // The current type is read after OnPostEnd but before m_CurState is replaced, so it tells
        // whether the unit was in UST_KNOCK when it died.
        stateDead.OnStartDead(hitInfo, m_CurState.GetStateType() == STATES_TYPE.UST_KNOCK, bUseHide);
        m_CurState = stateDead;
    }

    public void StateDespawn(SkillInfo skillInfo)
    {
        StateDespawn stateDespawn = (StateDespawn)GetState(STATES_TYPE.UST_DESPAWN);
        stateDespawn.SetAttackInfo(null, skillInfo);
        CurStatePostEnd(STATES_TYPE.UST_DESPAWN);
        stateDespawn.OnStart();
        m_CurState = stateDespawn;
    }

    public void StateRevival()
    {
        CurStatePostEnd(STATES_TYPE.UST_REVIVAL);
        StateRevival stateRevival = (StateRevival)GetState(STATES_TYPE.UST_REVIVAL);
        stateRevival.OnStart();
        m_CurState = stateRevival;
    }

    /// <summary>
    /// If the current state is Move and Move is requested, nothing happens; if Hit is requested,
    /// Move.OnPostEnd runs. Nothing runs when there is no current state.
    /// </summary>
    protected void CurStatePostEnd(STATES_TYPE eStateType)
    {
        if (m_CurState != null && eStateType != m_CurState.GetStateType())
        {
            m_CurState.OnPostEnd();
        }
    }

    public State GetState(STATES_TYPE eState)
    {
        // Linear scan that returns the first state of that type, or null.
        for (int i = m_listState.Count, num = 0; num < i; num++)
        {
            State state = m_listState[num];
            if (state.GetStateType() == eState)
            {
                return state;
            }
        }
        return null;
    }

    public STATES_TYPE GetCurStateType()
    {
        if (m_CurState == null)
        {
            return STATES_TYPE.UST_UNKNOWN;
        }
        return m_CurState.GetStateType();
    }

    public State GetCurState()
    {
        return m_CurState;
    }
}
