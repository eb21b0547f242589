/*
 * Singleton base that keeps one PoolGroup per resource name. AddResource makes a group through the
 * subclass's CreatePoolGroup the first time a name is used and then takes an instance from it.
 * SubResource returns an instance by offering it to each group in turn until one of them owns it.
 */
using UnityEngine;
using System.Collections.Generic;

// 리소스 이름별 PoolGroup을 가진 메모리 풀 매니져. 프리로딩은 StartPreLoad와 EndPreLoad 사이에서만 한다.
public abstract class MemPoolManager<T> : UnitySingleton<T> where T : MonoBehaviour
{
	protected Dictionary< string, PoolGroup >	m_dicPoolGroup = new Dictionary< string, PoolGroup >();
	protected bool								m_bPreLoadingReadyDone = false;

	protected abstract PoolGroup CreatePoolGroup( string strResourceName, int nMaxCount = 0, bool bOverCreate = true, bool bNonDestroy = false );

	public PoolGroup GetPoolGroup( string strResourceName )
	{
		PoolGroup poolGroup;
		// For an unknown name TryGetValue leaves poolGroup null, so callers receive null.
		m_dicPoolGroup.TryGetValue( strResourceName, out poolGroup );
		return poolGroup;
	}

	public void StartPreLoad()
	{
		m_bPreLoadingReadyDone = true;
	}

	public void EndPreLoad()
	{
		m_bPreLoadingReadyDone = false;
	}

	// 그룹이 없으면 기본 설정(개수 제한 없음)으로 만든다.
	public GameObject AddResource( string strResourceName )
	{
		PoolGroup poolGroup = GetPoolGroup( strResourceName );
		if( poolGroup == null )
			poolGroup = CreatePoolGroup( strResourceName );

		return poolGroup.AddResource( strResourceName );
	}

	public void SubResource( GameObject objResource )
	{
		// This is a linear search over every group. An object that no group owns is silently
		// ignored.
		foreach( PoolGroup poolGroup in m_dicPoolGroup.Values )
		{
			if( poolGroup.SubResource( objResource ) )
				return;
		}
	}
}
