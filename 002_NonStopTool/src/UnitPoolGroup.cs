/*
 * Pool group for units. Idle pools sit on a stack and handed-out pools on a list. AddUnitResource
 * reuses the most recent idle pool, or builds a new one from the prefab named in the group's data
 * row, subject to the max-count rule. Units come back to the idle stack through PopUseResource or
 * are destroyed through DeleteUseUnitResource. Subclasses call these, then fill in the unit's info
 * with the cached row and the model info manager.
 */
using UnityEngine;
using System.Collections.Generic;

// unit pool group
public class UnitPoolGroup : PoolGroup
{
	/// <summary>
	/// Table row for the group's unit, loaded once and reused for every unit the group builds.
	/// </summary>
	protected nonstopCommon.Data.rtDataUnit m_UnitData = null;
	/// <summary>
	/// Set through Init by the manager; subclasses use it to find the model for the prefab name.
	/// </summary>
	protected CharacterModelInfoManager m_getModelInfoManager;
	
	public UnitPoolGroup()
	{
	}
	
	public void Init( CharacterModelInfoManager modelInfoMgr )
	{
		m_getModelInfoManager = modelInfoMgr;
	}
	
	// resource loader에서 리소스를 읽어옴.
	protected override ResourcePool CreateResourcePool( string strResourceName )
	{
		// Builds a pool with no unit component; CreateUnitResourcePool is the variant that adds
		// one.
		GameObject objResource = UnitySingleton< ResourceManager >.Instance.GetUnitPrefab( strResourceName );
		if( objResource == null )
		{
			Debug.LogError( "ResourcePool.DoLoadFailed() - failed. name = " + strResourceName );
			return null;
		}
		UnitPool unitPool = new UnitPool();
		unitPool.Instantiate( objResource );
		MoveMemPoolParent( unitPool );
		return unitPool;
	}
	
	protected ResourcePool CreateUnitResourcePool( UNIT_TYPE eType, string strResourceName )
	{
		GameObject objResource = UnitySingleton< ResourceManager >.Instance.GetUnitPrefab( strResourceName );
		if( objResource == null )
		{
			Debug.LogError( "ResourcePool.DoLoadFailed() - failed. name = " + strResourceName );
			return null;
		}
		UnitPool unitPool = new UnitPool();
		unitPool.UnitInstantiate( eType, objResource );
		MoveMemPoolParent( unitPool );
		return unitPool;
	}
	
	// 생성된 ResourcePool에 대한 초기화 작업
	protected Unit AddUnitResource( int nIndex, UNIT_TYPE eType )
	{
		// The last pool pushed onto the idle stack is handed out first.
		UnitPool unitPool = (UnitPool)GetUnuseResource();
		if( unitPool != null )
		{
			m_listUseResource.Add( unitPool );
			unitPool.Active();
			return unitPool.GetUnit();
		}
	
	
		// A cap applies only when over-creation is off; with a max of 3 and 2 in use plus 1 idle,
		// no new unit is made and null is returned.
		if( m_bOverCreate == false && 
			(m_listUseResource.Count + m_stackUnuseResource.Count) >= m_nCreateMaxCount )
		{
			return null;
		}
		

		// The row is read only once, so every later call builds from the same prefab.
		if( m_UnitData == null )
			m_UnitData = GetUnitData( nIndex, eType );
			
		unitPool = (UnitPool)CreateUnitResourcePool( eType, m_UnitData.m_strPrefab );
		if( unitPool != null )
		{
			m_listUseResource.Add( unitPool );
			unitPool.Active();
			return unitPool.GetUnit();
		}
		
		return null;
	}
	
	public void PopUseResource( Unit unit )
	{
		for( int i = 0, iCount = m_listUseResource.Count; i < iCount; i++ )
		{
			UnitPool pool = (UnitPool)m_listUseResource[ i ];
			if( pool.GetUnit() == unit )
			{
				// The loop stops right after the removal, so the shifted list indices are never
				// used.
				PushUnuseResource( m_listUseResource[ i ] );
				m_listUseResource.Remove( m_listUseResource[ i ] );
				break;
			}
		}
	}
	
	public void DeleteUseUnitResource( Unit unit ) 
	{
		for( int i = 0, iCount = m_listUseResource.Count; i < iCount; i++ )
		{
			UnitPool pool = (UnitPool)m_listUseResource[ i ];
			if( pool.GetUnit() == unit )
			{
				// The pool is destroyed, not moved to the idle stack, so the group shrinks by one.
				pool.Destroy();
				pool = null;
				m_listUseResource.Remove( m_listUseResource[ i ] );
				break;
			}
		}
	}

	protected override ResourcePool GetUnuseResource()
	{
		if( m_stackUnuseResource.Count == 0 )
			return null;
				
		return m_stackUnuseResource.Pop();
	}
	
	protected nonstopCommon.Data.rtDataUnit GetUnitData( int nIndex, UNIT_TYPE eType )
	{
		// Player, PK and tutorial player read the Player table; monsters read Enemy, guardians
		// Guardian, and clones the Unit table; any other type gets null.
		if( eType == UNIT_TYPE.UT_PLAYER || eType == UNIT_TYPE.UT_PK || eType == UNIT_TYPE.UT_TUTORIAL_PLAYER ) {
			return NonStopDataManager.GetMethod().GetData( nonstopCommon.Data.Engine.rtDataEnum.TABLE.Player, nIndex ) as nonstopCommon.Data.rtDataPlayer;
		}
		else if( eType == UNIT_TYPE.UT_MONSTER ) {
			return NonStopDataManager.GetMethod().GetData( nonstopCommon.Data.Engine.rtDataEnum.TABLE.Enemy, nIndex ) as nonstopCommon.Data.rtDataEnemy;	
		}
		else if( eType == UNIT_TYPE.UT_GUARDIAN ) {
			return NonStopDataManager.GetMethod().GetData( nonstopCommon.Data.Engine.rtDataEnum.TABLE.Guardian, nIndex ) as nonstopCommon.Data.rtDataGuardian;
		} else if( eType == UNIT_TYPE.UT_CLONEONESELF ) {
			return NonStopDataManager.GetMethod().GetData( nonstopCommon.Data.Engine.rtDataEnum.TABLE.Unit, nIndex ) as nonstopCommon.Data.rtDataUnit;
		}
		
		return null;
	}
	
	public nonstopCommon.Data.rtDataUnit GetUnitData()
	{
		return m_UnitData;
	}
	
	public Unit GetFirstUnit()
	{
		// Prefers the top idle unit, then the first unit in use, and returns null when the group
		// holds no units.
		if( m_stackUnuseResource.Count == 0 )
		{
			if( m_listUseResource.Count > 0 )
			{
				UnitPool unitPool = (UnitPool)m_listUseResource[ 0 ];
				return unitPool.GetUnit();
			}
			return null;
		}
		
		UnitPool pool = (UnitPool)m_stackUnuseResource.Peek();
		return pool.GetUnit();
	}
}
