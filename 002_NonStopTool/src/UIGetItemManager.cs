/*
 * Starts batches of UIGetItem fliers and recycles them. AddGetItem creates nShowCount copies of
 * one stGetItemEffect. Each copy is taken from the idle stack or made from the prefab, gets a
 * jittered start direction and a growing delay, and only the first copy gets the arrival listener.
 * Update runs every flier's delay and moves each one whose IsActive is false onto the idle stack
 * after hiding it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UIGetItemManager : MonoBehaviour {
	Transform						m_tran = null;

	public GameObject				m_prefabs = null;

	List<UIGetItem>					m_listGetItem = new List<UIGetItem>();
	/// <summary>
	/// Idle fliers, popped before any new prefab instance is made.
	/// </summary>
	Stack<UIGetItem>				m_stackGetItem = new Stack<UIGetItem>();

	//=========================================================================================
	// Mono Funtion
	//=========================================================================================
	void Start()
	{
		m_tran = transform;
	}

	// nShowCount : 이펙트로 출력 될 수 있는 갯수
	public void AddGetItem(stGetItemEffect itemEffectData, int nShowCount, bool bDelayTime = true)
	{
		// The base delay is read once, then grows for each later copy.
		float fDelayTime = itemEffectData.fDelayTime;

		for(int i=0;i<nShowCount;++i)
		{
			UIGetItem uiGetItem = GetDeActiveGetItem();
			if(null == uiGetItem)
			{
				GameObject obj = Instantiate(m_prefabs) as GameObject;
				uiGetItem = obj.GetComponent<UIGetItem>();
				// New fliers go under this transform with unit scale and no rotation. They start
				// hidden until their delay runs out.
				uiGetItem.GetTrans().parent = m_tran;
				uiGetItem.GetTrans().localScale = Vector3.one;
				uiGetItem.GetTrans().localRotation = Quaternion.identity;
				uiGetItem.SetActive(false);
			}

			// Each copy's start direction is the normalised offset from vStartDir to the point
			// GetRandomRoundPosition2D returns for radius 0.08. Because vStartDir itself is
			// rewritten, each copy jitters from the previous copy's direction.
			Vector3 vRandStart = TelrariaFuntion.GetRandomRoundPosition2D(itemEffectData.vStartDir, 0.08f);
			itemEffectData.vStartDir = (vRandStart - itemEffectData.vStartDir).normalized;

			itemEffectData.fDelayTime = fDelayTime;

			uiGetItem.SetInfo(itemEffectData);
			// Only the first copy of a call gets the listener, so the event is raised once per
			// call.
			if(0 == i)
				uiGetItem.SetEvent(itemEffectData.OnAddGetItemEvent);

			if(true == bDelayTime)
				fDelayTime += Random.Range(0.04f, 0.2f);
			m_listGetItem.Add(uiGetItem);
		}
	}

	void Update()
	{
		int nSize = m_listGetItem.Count;
		// Walks backwards so that removing an entry doesn't skip the next one.
		for(int i=nSize-1;0<=i;--i)
		{
			UIGetItem uiGetItem = m_listGetItem[i];
			uiGetItem.OnUpdate();
			if(false == uiGetItem.IsActive())
			{
				uiGetItem.SetActive(false);
				m_listGetItem.Remove(uiGetItem);
				m_stackGetItem.Push(uiGetItem);
			}
		}
	}

	UIGetItem GetDeActiveGetItem()
	{
		// An empty stack returns null, and the caller then makes a new instance.
		if(0 == m_stackGetItem.Count)
			return null;

		return m_stackGetItem.Pop();
	}
}
