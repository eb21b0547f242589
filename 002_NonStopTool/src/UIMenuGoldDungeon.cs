/*
 * Shows progress toward opening the gold dungeon on a menu button. The gold object appears once
 * the points reach the GoldDungeonOpenPoint table value, which is cached after the first nonzero
 * read.
 */
using nonstopCommon;
using UnityEngine;

public class UIMenuGoldDungeon : UIBaseMenu
{
	public GameObject m_objGold;
	public UIProgressBar m_UIProgressBar;
	public UILabel m_labelCount;

	int m_nGoldDungeonOpenPoint = 0;

	public void SetInfo(int nPoint)
	{
		if (m_nGoldDungeonOpenPoint == 0)
		{
			m_nGoldDungeonOpenPoint = (int)NonStopDataManager.GetMethod().GetKeyValue("GoldDungeonOpenPoint").m_dValue;
		}

		RUITools.SetActive(m_objGold, nPoint >= m_nGoldDungeonOpenPoint);
		
		// The bar covers only the last 10% below the threshold. With 1000, 950 points gives 0.5
		// and "50/100", while 1200 gives "100/100" because the numerator is clamped.
		float fGab = m_nGoldDungeonOpenPoint * 0.9f;
		m_UIProgressBar.value = (nPoint - fGab) / (m_nGoldDungeonOpenPoint - fGab);
		int nPointValue = (int)(nPoint - fGab);
		int nMaxPoint = (int)(m_nGoldDungeonOpenPoint - fGab);
		
		if (nPointValue > nMaxPoint)
		{
			nPointValue = nMaxPoint;
		}
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.AppendFormat("{0}/{1}", nPointValue, nMaxPoint);
		RUITools.SetLabelText(m_labelCount, GlobalFuntion.strLocal);
	}
	
	protected override void Update()
	{
		base.Update();
	}
}
