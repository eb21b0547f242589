/*
 * Runs the gem-for-gold exchange entry. SetInfo reads the base value and the maximum count from
 * the key-value table. After that, RefreshInfo runs every frame: it recomputes the gold payout,
 * the name with its used/max counter, and the gem cost, which grows with each exchange already
 * made. Once the exchange count reaches the maximum, the enable and disable objects swap and
 * SetEnable forces the button off. A click counts only if the listener returns true, and it then
 * refreshes the entry and plays the effect.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon;
using nonstopCommon.Data;
using UnityEngine;

public class UIItemGoldExchange : UIItemBuy
{
	public GameObject m_objEnable;

	public GameObject m_objDisable;

	private NonStopEventListeneGoldExchangeParam OnGoldExchangeEvent;

	private PlayerGameInfo m_getPlayerGameInfo;

	private double m_dExchangeBaseValue;

	private double m_dExchangeGold;

	private int m_nExchangeMaxCount;

	protected override void SetLocalize()
	{
		// Base Awake calls this before SetInfo, while m_getPlayerGameInfo is still null, so the
		// name first appears without the counter.
		SetNameAndExchangeCount();
		RUITools.SetLabelText(m_labelDescription, NonStopDataManager.ToLocalize("$strKey_UI_Item_GoldExchangeDescription"));
	}

	public override void OnLanguageChange()
	{
		// The base version is not called, because SetLabelCost rebuilds the cost label with the
		// recomputed cost.
		SetLocalize();
		SetLabelCost();
	}

	public void SetInfo(PlayerGameInfo gameInfo, NonStopEventListeneGoldExchangeParam goldExchangeEvent)
	{
		OnGoldExchangeEvent = goldExchangeEvent;
		m_getPlayerGameInfo = gameInfo;
		m_dExchangeBaseValue = NonStopDataManager.GetMethod().GetKeyValue("IngameGoldExchangeBaseValue").m_dValue;
		m_nExchangeMaxCount = (int)NonStopDataManager.GetMethod().GetKeyValue("IngameGoldExchangeMaxCount").m_dValue;
		SetNameAndExchangeCount();
		SetLabelCost();
		RefreshInfo();
	}

	private void SetLabelCost()
	{
		// Cost = base count + increment × (exchanges done × add rate). For example, with base 10,
		// increment 5, rate 1 and two exchanges done, the cost is 10 + 5 × 2 = 20.
		m_dCost = NonStopDataManager.GetMethod().GetKeyValue("IngameGoldExchangeCount").m_dValue + NonStopDataManager.GetMethod().GetKeyValue("IngameGoldExchangeCountGemIncrement").m_dValue * (m_getPlayerGameInfo.GetGoldExchangeCount() * NonStopDataManager.GetMethod().GetKeyValue("IngameGoldExchangeCountAddRate").m_dValue);
		// The two objects are exact opposites, so one of them is always active.
		RUITools.SetActive(m_objEnable, m_getPlayerGameInfo.GetGoldExchangeCount() < m_nExchangeMaxCount);
		RUITools.SetActive(m_objDisable, m_getPlayerGameInfo.GetGoldExchangeCount() >= m_nExchangeMaxCount);
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(m_dCost);
		GlobalFuntion.strLocal.Append(NonStopDataManager.ToLocalize("$strKey_UI_Count"));
		RUITools.SetLabelText(m_labelCost, GlobalFuntion.strLocal);
	}

	private void SetNameAndExchangeCount()
	{
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(NonStopDataManager.ToLocalize("$strKey_UI_Item_GoldExchange"));
		if (m_getPlayerGameInfo != null)
		{
			GlobalFuntion.strLocal.AppendFormat(" ({0}/{1})", m_getPlayerGameInfo.GetGoldExchangeCount(), m_nExchangeMaxCount);
		}
		RUITools.SetLabelText(m_labelName, GlobalFuntion.strLocal);
	}

	public void RefreshInfo()
	{
		m_CountAnimation.SetMaxCount(m_getPlayerGameInfo.GetGold());
		UpdateGoldExchange();
		SetNameAndExchangeCount();
		SetLabelCost();
	}

	protected override void Update()
	{
		RefreshInfo();
	}

	private void UpdateGoldExchange()
	{
		// Payout is (base value + accrued gold + current gold), cut down to a multiple of 100. For
		// example, 12,345.6 becomes 12,300.
		m_dExchangeGold = System.Math.Truncate((m_dExchangeBaseValue + m_getPlayerGameInfo.GetAccrueGold() + m_getPlayerGameInfo.GetGold()) * 0.01) * 100.0;
		RUITools.SetLabelText(m_labelBuyCount, UIFuntion.GetMeasureString(m_dExchangeGold));
	}

	public override void SetEnable(bool bEnable)
	{
		// Reaching the maximum count overrides the gem check the caller passes in.
		if (m_getPlayerGameInfo.GetGoldExchangeCount() >= m_nExchangeMaxCount)
		{
			bEnable = false;
		}
		base.SetEnable(bEnable);
	}

	public override void OnClickBuy()
	{
		// The && order means the listener is never called while disabled, and the entry refreshes
		// only after a successful exchange.
		if (m_bBuyEnable && OnGoldExchangeEvent != null && OnGoldExchangeEvent(m_dExchangeGold))
		{
			RefreshInfo();
			ShowBuyEffect();
		}
	}
}
