/*
 * Serves as the base for one purchasable entry in the in-game item menu. It holds the shop row,
 * the item, the cost and the buy-enabled flag. SetInfo takes the cost from the shop row's payment
 * count and shows the payment item's icon. Subclasses supply localized text through SetLocalize,
 * which Awake calls, and decide what a buy click does.
 */
using nonstopCommon.Data.Engine;
using nonstopCommon.Data;
using UnityEngine;

public abstract class UIItemBuy : MonoBehaviour
{
	protected rtDataShop m_rtShopData;

	protected ItemInfo m_ItemInfo;

	protected double m_dCost;

	protected bool m_bBuyEnable;

	public UISprite m_spriteIcon;

	private Transform m_tranIcon;

	public UILabel m_labelName;

	public UICountAnimation m_CountAnimation;

	public UILabel m_labelDescription;

	public UILabel m_labelCost;

	public UILabel m_labelBuyCount;

	public UISprite m_spritePaymentIcon;

	public UIButtonEffect m_UIButtonEffect;

	protected virtual void Awake()
	{
		// The icon transform is cached as the spawn point for ShowBuyEffect, so m_spriteIcon must
		// be assigned before Awake.
		m_tranIcon = m_spriteIcon.transform;
		SetLocalize();
	}

	protected abstract void SetLocalize();

	public virtual void OnLanguageChange()
	{
		UpdateLabelCost();
	}

	public void Init()
	{
	}

	public virtual void SetInfo(rtDataShop shopData, ItemInfo itemInfo)
	{
		m_rtShopData = shopData;
		m_ItemInfo = itemInfo;
		m_dCost = shopData.m_PaymentItemCount;
		UpdateLabelCost();
		RUITools.SetSprite(m_spritePaymentIcon, UIFuntion.GetSpriteAtlas(m_spritePaymentIcon.atlas, shopData.linkPaymentItem.GetData()), shopData.linkPaymentItem.GetData().m_strIconName, false);
	}

	private void UpdateLabelCost()
	{
		// strLocal is a shared builder, so it is cleared before each use. The label reads as the
		// cost followed by the localized count word.
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(m_dCost);
		GlobalFuntion.strLocal.Append(NonStopDataManager.ToLocalize("$strKey_UI_Count"));
		RUITools.SetLabelText(m_labelCost, GlobalFuntion.strLocal);
	}

	protected virtual void Update()
	{
	}

	public virtual void OnClickBuy()
	{
	}

	protected void ShowBuyEffect()
	{
		EffectManager.AddEffectInPool("FX_UI_item_buy", m_tranIcon);
	}

	public double GetCost()
	{
		return m_dCost;
	}

	public virtual void SetEnable(bool bEnable)
	{
		// The flag is stored so that OnClickBuy overrides can refuse a purchase while disabled.
		m_bBuyEnable = bEnable;
		m_UIButtonEffect.SetEnable(m_bBuyEnable);
	}
}
