/*
 * Spawn state that reports UST_SPAWN but otherwise behaves as StateAttack, since it overrides only
 * the type and a pass-through OnStart.
 */
using nonstopCommon.Data;
using UnityEngine;

public class StateSpawn : StateAttack
{
    public StateSpawn(StateManager owner, Unit ownerUnit) : base(owner, ownerUnit)
    {
    }
    public override STATES_TYPE GetStateType() { return STATES_TYPE.UST_SPAWN; }
    public override void OnStart() { base.OnStart(); }

}
