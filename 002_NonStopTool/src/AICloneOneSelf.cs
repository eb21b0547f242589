/*
 * Clone unit AI that behaves exactly like a guardian following its master.
 */
using UnityEngine;

public class AICloneOneSelf : AIGuardian
{
    public AICloneOneSelf(Unit ownerUnit) : base(ownerUnit)
    {

    }
}
