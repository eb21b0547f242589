/*
 * Box shape for the collision base: it reports the box type, copies center and size from another
 * box, and draws as a wire cube of m_vSize around m_vCenter.
 */
using UnityEngine;

public class BoxCollision : Collision
{
	public Vector3	m_vSize			= Vector3.zero;

	public override COLLISION_TYPE GetCollisionType()
	{
		return COLLISION_TYPE.CT_BOX;
	}

	public override void	Set( Collision col )
	{
		// The type check guards the cast below, so other shapes leave this box unchanged.
		if( col.GetCollisionType() != GetCollisionType() )
			return;

		BoxCollision box = ( BoxCollision )col;

		m_vCenter	= box.m_vCenter;
		m_vSize		= box.m_vSize;
	}

	public override void DrawGizmos( Color color )
	{
		Gizmos.color = color;
		Gizmos.DrawWireCube( m_vCenter, m_vSize );
	}

	public override bool Contains( Vector3 vPos )
	{
		return false;
	}

	public static bool Contains( Vector3 center, Vector3 size, Vector3 vPos )
	{
		return false;
	}
}
