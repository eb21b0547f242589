using UnityEngine;

// 풀에 담기는 인스턴스 하나 : 하위 클래스가 Instantiate에서 m_objResource를 만든다.
public abstract class ResourcePool
{
	public GameObject m_objResource = null;

	public abstract void Instantiate( GameObject objPrefabs );

	public virtual void Active()
	{
		m_objResource.SetActive( true );
	}

	public virtual void Deactive()
	{
		m_objResource.SetActive( false );
	}

	public virtual void Destroy()
	{
		Object.Destroy( m_objResource );
		m_objResource = null;
	}
}
