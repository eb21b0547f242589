/*
 * Wraps one pooled unit instance: the prefab is cloned, its shader is reset, and a unit component
 * matching the unit type is added. Active, Deactive and Destroy pass the pool's state changes on
 * to that unit. A pool built through plain Instantiate has no unit, so these steps skip it.
 */
using UnityEngine;

public class UnitPool : ResourcePool
{
	private Unit m_Unit = null;
	
	public UnitPool()
	{
	}
	
	public override void Instantiate( GameObject objPrefabs )
	{
		m_objResource = (GameObject)GameObject.Instantiate( objPrefabs );
		GlobalFuntion.ResetShader( m_objResource );
	}
	
	public void UnitInstantiate( UNIT_TYPE eType, GameObject objPrefabs )
	{
		Instantiate( objPrefabs );
		
		// The unit component is added to the clone just made, so Instantiate must run first.
		m_Unit = CreateUnitByType( eType, m_objResource );
	}
	
	
	private Unit CreateUnitByType( UNIT_TYPE eType, GameObject objUnit )
	{
		switch( eType )
		{
		case UNIT_TYPE.UT_TUTORIAL_PLAYER:
			return objUnit.gameObject.AddComponent<TutorialPlayer>();
		case UNIT_TYPE.UT_PLAYER:
			return objUnit.gameObject.AddComponent<Player>();
		case UNIT_TYPE.UT_GUARDIAN:
			return objUnit.gameObject.AddComponent<Guardian>();
		case UNIT_TYPE.UT_MONSTER:
			return objUnit.gameObject.AddComponent<Monster>();
		case UNIT_TYPE.UT_CLONEONESELF:
			return objUnit.gameObject.AddComponent<CloneOneSelf>();	
		case UNIT_TYPE.UT_PK:
			return objUnit.gameObject.AddComponent<PKPlayer>();
		}
		
		// Any type not listed gets the base Unit component.
		return objUnit.gameObject.AddComponent<Unit>();
	}
	
	public override void Active()
	{
		base.Active();
		
		if( m_Unit != null )
		{
			m_Unit.m_bActive = true;
			m_Unit.InitState();
		}
	}
	
	public override void Deactive()
	{
		base.Deactive();

		if( m_Unit != null )
		{
			// Target lists are cleared before the unit is marked inactive, so a reused unit starts
			// with none.
			if( m_Unit.GetAI() != null )
				m_Unit.GetAI().OnInitTargetList();
			
			m_Unit.m_bActive = false;
			m_Unit.InitState();
		}
	}
	
	public override void Destroy()
	{
		if( m_Unit != null )
		{
			// The unit is torn down before the base class destroys the pool.
			m_Unit.OnDestroy();
		}
		
		base.Destroy();
	}
	
	public Unit GetUnit()
	{
		return m_Unit;
	}
}
