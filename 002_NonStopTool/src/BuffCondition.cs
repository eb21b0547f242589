/*
 * Two base classes for control-effect buffs, both reporting that they place no hold on the unit.
 * BuffFreezing and BuffStun derive from the second one and override IsHoldCondition to return
 * true.
 */
using UnityEngine;
using nonstopCommon.Data;

public class BuffCondition : Buff
{
    public BuffCondition( Unit ownerUnit ) : base( ownerUnit )
    {

    }
    
    public override bool IsHoldCondition()
    {
        return false;
    }
}

public class BuffConditionInterface : Buff
{
    public BuffConditionInterface(Unit ownerUnit)
        : base(ownerUnit)
    {

    }

    public override bool IsHoldCondition()
    {
        return false;
    }
}
