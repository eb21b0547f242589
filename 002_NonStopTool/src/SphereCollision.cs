/*
 * Describes a sphere by the inherited m_vCenter and its own m_fRadius. It copies itself from
 * another sphere, draws a wire gizmo and tests whether points lie inside.
 */
using UnityEngine;

/// <summary>
/// Sphere Info
/// </summary>
public class SphereCollision : Collision
{
	public float m_fRadius;
	
	public override COLLISION_TYPE GetCollisionType()
	{
		return COLLISION_TYPE.CT_SPHERE;
	}

	public override void Set(Collision col)
	{
		// Other collision types are ignored, so the cast below cannot fail.
		if(col.GetCollisionType() != GetCollisionType())
			return;

		SphereCollision s = (SphereCollision)col;
		m_vCenter = s.m_vCenter;
		m_fRadius = s.m_fRadius;
	}

	public override void DrawGizmos(Color color)
	{
		Gizmos.color = color;
		Gizmos.DrawWireSphere(m_vCenter, m_fRadius);
	}

	public override bool Contains(Vector3 vPos)
	{
		float dist= Vector3.Distance(m_vCenter, vPos);
		// The boundary is inclusive: with radius 2 at the origin, point (2,0,0) is inside.
		if(dist <= m_fRadius)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Same inclusive test without an instance.
	/// </summary>
	public static bool Contains(Vector3 center, float fradius, Vector3 vPos)
	{
		float dist= Vector3.Distance(center, vPos);
		if(dist <= fradius)
			return true;
		else
			return false;
	}
}
