/*
 * Shows the current buffs as a centred row of pooled UIBuff widgets under m_tranBuffList. AddBuff
 * refuses a buff whose index is already shown. Otherwise it reuses the first inactive widget, or
 * makes one from the prefab, then activates and fills it. SubBuff hides the first active widget
 * with the same index. Both calls lay out the active widgets again through SortPosition. Widgets
 * are never destroyed, and a widget's active state is the only record that it is in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBuffManager : MonoBehaviour {
	public Transform		m_tranBuffList = null;
	public GameObject		m_objBuffPrefabs = null;

	/// <summary>
	/// Entries are only ever added. List order is the left-to-right order of the active widgets.
	/// </summary>
	private List<UIBuff>	m_listUIBuff = new List<UIBuff>();

	public bool AddBuff(Buff buff)
	{
		// A duplicate index returns false and leaves every widget as it was.
		if(true == IsActiveUIBuff(buff))
			return false;

		UIBuff uiBuff = GetDeactiveUIBuff();
		if(null == uiBuff)
		{
			GameObject objBuff = Instantiate(m_objBuffPrefabs) as GameObject;
			// Parent the instance under the row, then reset its scale to one so it keeps the
			// prefab's size.
			objBuff.transform.parent = m_tranBuffList;
			objBuff.transform.localScale = Vector3.one;
			uiBuff = objBuff.GetComponent<UIBuff>();
			m_listUIBuff.Add(uiBuff);
		}
		
		// Activating marks the widget as in use, which IsActiveUIBuff, SubBuff and SortPosition
		// all test.
		RUITools.SetActive(uiBuff, true);
		uiBuff.SetInfo(buff);

		SortPosition();

		return true;
	}
	
	public void SubBuff(Buff buff)
	{
		// A null buff returns before any re-layout. An index that matches nothing still falls
		// through to SortPosition.
		if(null == buff)
			return;

		int nSize = m_listUIBuff.Count;
		for(int i=0;i<nSize;++i)
		{
			if(false == RUITools.GetActive(m_listUIBuff[i]))
				continue;

			if(m_listUIBuff[i].GetBuffIndex() != buff.GetBuffIndex())
				continue;

			RUITools.SetActive(m_listUIBuff[i], false);
			// AddBuff keeps indices unique among active widgets, so the first match is the only
			// one.
			break;
		}

		SortPosition();
	}

	void SortPosition()
	{
		// The first pass counts the active widgets so the centring knows the total. The second
		// pass gives them slots 0..n-1 in list order with a spacing of 59. With three active
		// widgets, slots 0, 1 and 2 are each placed for a count of 3.
		int nMaxBuff = 0;
		int nSize = m_listUIBuff.Count;
		for(int i=0;i<nSize;++i)
		{
			if(false == RUITools.GetActive(m_listUIBuff[i]))
				continue;

			nMaxBuff++;
		}

		int nPosIndex = 0;
		nSize = m_listUIBuff.Count;
		for(int i=0;i<nSize;++i)
		{
			if(false == RUITools.GetActive(m_listUIBuff[i]))
				continue;

			float fPosX = TelrariaFuntion.GetPosForCenterSort(nMaxBuff, nPosIndex, 59f);
			m_listUIBuff[i].SetPosition(new Vector3(fPosX, 0f, 0f));
			nPosIndex++;
		}
	}

	bool IsActiveUIBuff(Buff buff)
	{
		int nSize = m_listUIBuff.Count;
		for(int i=0;i<nSize;++i)
		{
			if(false == RUITools.GetActive(m_listUIBuff[i]))
				continue;

			if(m_listUIBuff[i].GetBuffIndex() != buff.GetBuffIndex())
				continue;

			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first inactive widget in list order, or null when every widget is in use.
	/// </summary>
	UIBuff GetDeactiveUIBuff()
	{
		int nSize = m_listUIBuff.Count;
		for(int i=0;i<nSize;++i)
		{
			if(true == RUITools.GetActive(m_listUIBuff[i]))
				continue;

			return m_listUIBuff[i];
		}
		return null;
	}

	/// <summary>
	/// Counts the active widgets the same way the first pass of SortPosition does.
	/// </summary>
	int GetNextIndex()
	{
		int nIndex = 0;
		int nSize = m_listUIBuff.Count;
		for(int i=0;i<nSize;++i)
		{
			if(false == RUITools.GetActive(m_listUIBuff[i]))
				continue;

			nIndex++;
		}
		return nIndex;
	}
}
