/*
 * Revival state for a unit. On entry it restores health by the unit's maximum HP and plays the
 * revival animation, adding a revival effect only for active units. After one second of updates it
 * marks the unit revived and hands control to the wait state.
 */
using nonstopCommon.Data;
using UnityEngine;

public class StateRevival : State
{
    private float m_fWaitTime;

    public StateRevival(StateManager owner, Unit ownerUnit) : base(owner, ownerUnit)
    {
    }

    public override STATES_TYPE GetStateType() { return STATES_TYPE.UST_REVIVAL; }

    public override void OnStart()
    {
        base.OnStart();

        UnitInfo playerInfo = m_OwnerUnit.GetUnitInfo();
        playerInfo.AddHp(playerInfo.GetMaxHp());

        m_getAnimationManager.PlayRevival();

        if (m_OwnerUnit.m_bActive) {
            EffectManager.AddEffectInPool("hero_revival", m_OwnerUnit.GetPosition(), m_OwnerUnit.GetDirection());
        }

        m_fWaitTime = 1.0f;
    }

    public override bool OnUpdate()
    {
        if (!base.OnUpdate())
        {
            return false;
        }

        // The countdown only advances while base.OnUpdate succeeds, and OnEnd runs within the same
        // update that takes the timer to zero or below.
        m_fWaitTime -= Time.deltaTime;
        if(m_fWaitTime <= 0.0f)
        {
            OnEnd();
        }

        return true;
    }

    public override void OnEnd() {
        base.OnEnd();

        // SetRevival runs before the switch, so the unit is already flagged revived when the wait
        // state begins.
        m_OwnerUnit.SetRevival();
        m_Owner.StateWait();
    }
}
