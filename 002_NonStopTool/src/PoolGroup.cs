/*
 * Pools the instances of one resource. In-use instances sit in a list and idle ones in a stack, so
 * the most recently returned instance is the first one reused. AddResource prefers an idle
 * instance and otherwise creates one through the subclass. SubResource and SetAllUnuseResource
 * deactivate instances and move them under the pool's parent transform. CreatePreResource tops the
 * total up to m_nCreateMaxCount, or trims idle instances when the total is over it.
 */
using UnityEngine;
using System.Collections.Generic;

// 리소스 하나에 대한 풀 : 사용 중인 목록과 쉬는 스택. 쉬는 것을 먼저 다시 쓰고,
// m_bOverCreate가 false면 m_nCreateMaxCount 넘게 만들지 않는다.
public abstract class PoolGroup
{
	protected List< ResourcePool >	m_listUseResource = new List< ResourcePool >();
	protected Stack< ResourcePool >	m_stackUnuseResource = new Stack< ResourcePool >();
	protected int					m_nCreateMaxCount = 0;
	protected bool					m_bOverCreate = true;
	public bool						m_bPreLoadDone = false;
	private Transform				m_tranParent = null;

	public virtual void Init( int nMaxCount, bool bOverCreate, bool bNonDestroy )
	{
		m_nCreateMaxCount = nMaxCount;
		m_bOverCreate = bOverCreate;
	}

	public void CreateParent( Transform tranParent, string strName )
	{
		// Call this before any instance is returned. Until then m_tranParent is null, and returned
		// instances are moved to the scene root.
		m_tranParent = new GameObject( strName ).transform;
		m_tranParent.parent = tranParent;
	}

	protected abstract ResourcePool CreateResourcePool( string strResourceName );

	protected virtual ResourcePool GetUnuseResource()
	{
		if( m_stackUnuseResource.Count == 0 )
			return null;

		return m_stackUnuseResource.Pop();
	}

	protected void MoveMemPoolParent( ResourcePool pool )
	{
		pool.m_objResource.transform.parent = m_tranParent;
	}

	// 쉬게 하면서 풀 부모 밑으로 돌려 놓는다.
	protected void PushUnuseResource( ResourcePool pool )
	{
		pool.Deactive();
		MoveMemPoolParent( pool );
		m_stackUnuseResource.Push( pool );
	}

	// 최대 개수까지 더 만들 수 있는 수. 음수면 그만큼 넘쳐 있다.
	protected int ReadyCreatablePreResource()
	{
		// For example, a maximum of 5 with 2 in use and 1 idle gives 2; a maximum of 0 with 3
		// instances gives -3.
		return m_nCreateMaxCount - ( m_listUseResource.Count + m_stackUnuseResource.Count );
	}

	// 쉬는 인스턴스 하나를 지운다.
	protected void DeleteResourcePool()
	{
		if( m_stackUnuseResource.Count > 0 )
			m_stackUnuseResource.Pop().Destroy();
	}

	public void CreatePreResource( string strResourceName )
	{
		int nCreateCount = ReadyCreatablePreResource();
		for( int i = 0; i < nCreateCount; i++ )
		{
			ResourcePool pool = CreateResourcePool( strResourceName );
			if( pool != null )
				PushUnuseResource( pool );
		}

		// With a negative count the first loop never runs, and this one deletes one idle instance
		// per step. Only idle instances are deleted, so with -3 and only 1 idle, one is deleted
		// and the surplus remains.
		for( int i = nCreateCount; i < 0; i++ )
			DeleteResourcePool();
	}

	public void SetAllUnuseResource()
	{
		// Each instance is pushed onto the idle stack, and the list is cleared only after the
		// loop.
		for( int i = 0, iCount = m_listUseResource.Count; i < iCount; i++ )
			PushUnuseResource( m_listUseResource[ i ] );

		m_listUseResource.Clear();
	}

	public GameObject AddResource( string strResourceName )
	{
		ResourcePool pool = GetUnuseResource();
		if( pool == null )
		{
			// The cap is checked only when no idle instance exists, and it counts in-use instances
			// only. With m_bOverCreate true the pool grows without limit.
			if( m_bOverCreate == false && m_listUseResource.Count >= m_nCreateMaxCount )
				return null;

			pool = CreateResourcePool( strResourceName );
			if( pool == null )
				return null;
		}

		m_listUseResource.Add( pool );
		pool.Active();
		return pool.m_objResource;
	}

	public bool SubResource( GameObject objResource )
	{
		// Removing the entry inside the loop is harmless because the method returns right after.
		for( int i = 0, iCount = m_listUseResource.Count; i < iCount; i++ )
		{
			if( m_listUseResource[ i ].m_objResource == objResource )
			{
				PushUnuseResource( m_listUseResource[ i ] );
				m_listUseResource.RemoveAt( i );
				return true;
			}
		}
		return false;
	}
}
