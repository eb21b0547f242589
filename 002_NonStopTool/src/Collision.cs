/*
 * Abstract shape base keyed by COLLISION_TYPE; subclasses report their type, copy a same-typed
 * shape, draw gizmos and test points.
 */
using UnityEngine;

public enum COLLISION_TYPE
{
	CT_SPHERE,
	CT_BOX,
	CT_CAPSULE,
}

public abstract class Collision
{
	public Vector3			m_vCenter 				= Vector3.zero;

	public abstract COLLISION_TYPE		GetCollisionType();
	public abstract void				Set( Collision col );
	public abstract void				DrawGizmos( Color color );

	public abstract bool				Contains( Vector3 vPos );
}
