/*
 * Shows hit effects and a knockback push from a hit through OnFakeStart, without calling OnStart
 * or changing the hit animation.
 */
using UnityEngine;

public class StateFakeHit : StateDmg 
{
	public StateFakeHit( StateManager owner, Unit ownerUnit ) : base( owner, ownerUnit )
	{
	}

	public override STATES_TYPE GetStateType()
	{
		return STATES_TYPE.UST_FAKE_HIT;
	}

	public void OnFakeStart( HitInfo hitInfo )
	{
		SetHitInfo( hitInfo );

		OnHit();

		if( m_getHitInfo.skill.GetKnockBackDistance() > 0 )
		{
			m_bMoveBack = true;
		}
		
		SetMoveBack( false );
	}
}
