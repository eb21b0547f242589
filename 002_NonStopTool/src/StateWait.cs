/*
 * Idle state. Wait stops the unit's movement, plays the idle animation when the animation manager
 * is ready, and restarts the state; each update resets animation speed to normal.
 */
using UnityEngine;
using nonstopCommon.Data;

public class StateWait : State
{
    MoveManager m_getMoveManager;

    public StateWait(StateManager owner, Unit ownerUnit) : base(owner, ownerUnit)
    {
        m_getMoveManager = ownerUnit.GetMoveManager();
    }

    public override STATES_TYPE GetStateType() { return STATES_TYPE.UST_WAIT; }

    public void Wait()
    {
        // Idle is skipped while the animation manager is not initialized, but movement is still
        // stopped.
        if (m_getAnimationManager.IsInit())
        {
            m_getAnimationManager.PlayIdle();
        }

        m_getMoveManager.ForceMoveStop();
        OnStart();
    }

    public override bool OnUpdate()
    {
        if (!base.OnUpdate())
        {
            return false;
        }

        m_getAnimationManager.PlaySpeed(1.0f);

        return true;
    }
}
