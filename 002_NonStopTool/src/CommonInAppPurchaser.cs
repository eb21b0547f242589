using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener: builds the catalog from the shop list, starts purchases, checks receipts and
/// raises the success or fail events.
/// </summary>
public class CommonInAppPurchaser : InAppPurchaser, IStoreListener
{
    /// <summary>
    /// Static, so all instances share one store connection, and a second InitializePurchasing call
    /// returns early once it is set.
    /// </summary>
    private static IStoreController  storeController;          // The Unity Purchasing system.
    private static IExtensionProvider extensionProvider;       // The store-specific Purchasing subsystems.

    protected override bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return storeController != null && extensionProvider != null;
    }

    public override void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        // Each shop entry registers under the same ID for both Apple and Google, so the product ID
        // must be identical in both stores.
        var productList	= UnitySingleton<ShopManager>.Instance.GetInAppPurchaserList();

        int nCount		= productList.Count;
        for( int i = 0 ; i < nCount ; i++ )
        {
            // m_ShopMarketProductType is cast straight to ProductType, so its numbering must
            // follow that enum.
            builder.AddProduct(
                productList[i].m_ShopMarketProductID, 
                (ProductType)productList[i].m_ShopMarketProductType, 
                new IDs()
                {
                    { productList[i].m_ShopMarketProductID, AppleAppStore.Name },
                    { productList[i].m_ShopMarketProductID, GooglePlay.Name },
                }
            );
        }

        // Asynchronous: OnInitialized or OnInitializeFailed comes later. Until then IsInitialized
        // is false and purchases are refused.
        UnityPurchasing.Initialize(this, builder);
    }

    public Product[] GetInAppPurchaserData()
    {
        // Returns null, not an empty array, before initialization.
        if (!IsInitialized()) return null;

        return storeController.products.all;
    }

    public override stProduct GetInAppPurchaserData(string strProductID)
    {
        if (IsInitialized())
        {
            // Linear scan by definition id. Entries without a definition are skipped.
            for (int i = 0; i < storeController.products.all.Length; ++i)
            {
                if (storeController.products.all[i].definition != null && storeController.products.all[i].definition.id == strProductID)
                {
                    stProduct product;

                    product.isoCurrencyCode			= storeController.products.all[i].metadata.isoCurrencyCode;
                    product.localizedPrice			= storeController.products.all[i].metadata.localizedPrice;
                    product.localizedPriceString	= storeController.products.all[i].metadata.localizedPriceString;
                    product.hasReceipt				= storeController.products.all[i].hasReceipt;

                    return product;
                }
            }
        }

        // Not initialized or not found: empty strings, zero price and no receipt.
        stProduct productFail;

        productFail.isoCurrencyCode         = string.Empty;
        productFail.localizedPrice          = 0;
        productFail.localizedPriceString    = string.Empty;
        productFail.hasReceipt              = false;
        
        return productFail;
    }

    public override void BuyProductID(string productId)
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = storeController.products.
WithID(productId);


                // If the look up found a product for this device's store and that product is ready to be sold
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // The flag is set only after InitiatePurchase returns, so it stays false if
                    // that call throws.
                    storeController.InitiatePurchase(product);

                    // ProcessPurchase or OnPurchaseFailed clears this flag.
                    m_bInAppPurchaserProcess = true;
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succesfully initialised
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }

    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchase()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    
    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized : PASS");

        // Overall Purchasing system, configured with products for this application.
        storeController = sc;

        // Store specific subsystem, for accessing device-specific store features.
        extensionProvider = ep;
    }

    /// <summary>
    /// No retry here. IsInitialized stays false, so purchases and restores are refused until
    /// InitializePurchasing is called again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason reason )
    {
        // Purchasing set-up has not succeeded. Check inError for reason. 
        // Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
    }
    

    /// <summary>
    /// Called for new and restored purchases. It always returns Complete, so the store treats the
    /// transaction as finished even when validation fails or no shop entry matches.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Analytics에 Transaction을 로그로 남긴다.

        // A consumable product has been purchased by this user.
        var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(), UnityEngine.Purchasing.Security.AppleTangle.Data(), Application.bundleIdentifier);
        bool bVaildate = false;

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }

            bVaildate = true;
        }
        catch (UnityEngine.Purchasing.Security.IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");

            bVaildate = false;
        }

        // Cleared before any analytics or callbacks, so handlers already see no purchase in
        // progress.
        m_bInAppPurchaserProcess = false;

        // Every receipt is logged as a transaction, valid or not. The purchase log below records
        // only valid ones.
        UnitySingleton<AnalyticsManager>.Instance.Transaction(	args.purchasedProduct.definition.id,
                                                                args.purchasedProduct.metadata.localizedPrice,
                                                                args.purchasedProduct.metadata.isoCurrencyCode,
                                                                args.purchasedProduct.receipt,
                                                                null );

        if (bVaildate == true)
        {
            UnitySingleton<AnalyticsManager>.Instance.InAppPurchaserLog(args.purchasedProduct.definition.id,
                                                                        args.purchasedProduct.metadata.localizedPrice,
                                                                        args.purchasedProduct.metadata.isoCurrencyCode );
        }
        if (bVaildate == true)
		{
			Debug.Log( string.Format( "ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id) );

			var productList	= UnitySingleton<ShopManager>.Instance.GetInAppPurchaserList();
			int nCount		= productList.Count;

			// Only the first matching shop entry fires. A valid receipt with no matching entry
			// raises neither the success nor the fail event.
			for( int i = 0 ; i < nCount ; i++ )
			{
				if( args.purchasedProduct.definition.id == productList[i].m_ShopMarketProductID )
				{
                    if (OnBuySuccessEvent != null)
                    {
                        // Passes the shop entry and its m_BuyItemCount to the handler.
                        OnBuySuccessEvent(productList[i], productList[i].m_BuyItemCount);
                    }

                    return PurchaseProcessingResult.Complete;
				}
			}
		}
		else
		{
            // Invalid receipt: shows the localized failure message first, then fires the fail
            // event.
            stMessageData messageData = MessageData.CreateMessageStringData(NonStopDataManager.ToLocalize("$strKey_UI_Message_InAppPurchaser"), false);
            PopUpManager.Instance.OpenMessageBox(messageData);

            if (OnBuyFailEvent != null)
            {
                OnBuyFailEvent();
            }
		}

		return PurchaseProcessingResult.Complete;
	}
	
	/// <summary>
	/// Fires the same fail event as an invalid receipt, so handlers cannot tell the two apart.
	/// </summary>
	public void OnPurchaseFailed( Product product, PurchaseFailureReason failureReason )
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log( string.Format("OnPurchaseFailed: FAIL. Product: '{0}'({2}), PurchaseFailureReason: {1}", 
			product.definition.storeSpecificId, 
			failureReason,
            product.definition.id));

        m_bInAppPurchaserProcess = false;

        if (OnBuyFailEvent != null)
        {
            OnBuyFailEvent();
        }
    }
}
