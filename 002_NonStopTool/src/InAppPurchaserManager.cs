/*
 * InAppPurchaser is the base for a store backend, holding the buy success and failure callbacks
 * and an in-progress flag. InAppPurchaserManager is a singleton that creates a
 * CommonInAppPurchaser and forwards every call to it. InitializePurchasing must run first, because
 * the forwarding methods use m_InAppPurchaser, which is null until then. The manager's own
 * m_bUseInAppPurchaser is set by BuyProductID and cleared only by SetUseInAppPurchaserDone.
 */
using UnityEngine;
using Telraria;

public abstract class InAppPurchaser
{
    protected NonStopEventListenerShopItemDataIntParam OnBuySuccessEvent;
    protected NonStopEventListener OnBuyFailEvent;
    protected bool m_bInAppPurchaserProcess = false;
	public abstract void InitializePurchasing();
	public abstract stProduct GetInAppPurchaserData(string strProductID);
	public abstract void BuyProductID(string productId);
    /// <summary>
    /// The base reports not initialized, and subclasses override this.
    /// </summary>
    protected virtual bool IsInitialized()
    {
        return false;
    }

    public virtual void SetEvent(NonStopEventListenerShopItemDataIntParam buySuccessEvent, NonStopEventListener buyFailEvent)
    {
        OnBuySuccessEvent = buySuccessEvent;
        OnBuyFailEvent = buyFailEvent;
    }

    public bool IsInAppPurchaserProcess() { return m_bInAppPurchaserProcess; }
}

public class InAppPurchaserManager : UnitySingleton<InAppPurchaserManager>
{
    InAppPurchaser m_InAppPurchaser;
    bool m_bUseInAppPurchaser = false;

    public void InitializePurchasing()
	{
        // Each call replaces the purchaser with a new instance, so SetEvent must be called after
        // this; callbacks given to an earlier instance are not carried over.
        m_InAppPurchaser = new CommonInAppPurchaser();

        m_InAppPurchaser.InitializePurchasing();
	}

    public bool IsInAppPurchaserProcess()
    {
        return m_InAppPurchaser.IsInAppPurchaserProcess();
    }

    public stProduct GetInAppPurchaserData(string strProductID)
    {
        return m_InAppPurchaser.GetInAppPurchaserData(strProductID);
    }

    public void BuyProductID(string productId)
    {
        // The flag is set before the purchase call and stays set until a caller invokes
        // SetUseInAppPurchaserDone.
        m_bUseInAppPurchaser = true;
        m_InAppPurchaser.BuyProductID(productId);
    }

    public void SetEvent(NonStopEventListenerShopItemDataIntParam buySuccessEvent, NonStopEventListener buyFailEvent)
    {
        m_InAppPurchaser.SetEvent(buySuccessEvent, buyFailEvent);
    }

    public void SetUseInAppPurchaserDone()
    {
        m_bUseInAppPurchaser = false;
    }

    public bool IsUseInAppPurchaser()
    {
        return m_bUseInAppPurchaser;
    }
}
