using UnityEngine;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// Singleton listener for Unity IAP. It sells one non-consumable product, which is registered under
/// a general ID and mapped to the Apple and Google store IDs.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager instance;
    private IStoreController storeController;          // The Unity Purchasing system.
    private IExtensionProvider storeExtensionProvider; // The store-specific Purchasing subsystems.
    /// <summary>
    /// These are serialized public fields, so values set in the Inspector replace these defaults.
    /// Each one must match the product ID configured in its store.
    /// </summary>
    public string appleRemoveAdsProduct = "pl.examplestudio.Missiles.RemoveAds";
    public string googleRemoveAdsProduct = "missiles_remove_ads";
    /// <summary>
    /// The general ID is the key for AddProduct, WithID and the check in ProcessPurchase. All three
    /// must use this same string.
    /// </summary>
    private String removeAdsProduct = "removeAds";
    /// <summary>
    /// The first instance becomes the shared one. Any later copy destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (storeController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(removeAdsProduct, ProductType.NonConsumable, new IDs(){
            { appleRemoveAdsProduct, AppleAppStore.Name },
            { googleRemoveAdsProduct, GooglePlay.Name },
        });
        // Start the asynchronous set-up with the configured products.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are assigned only in OnInitialized. This stays false until the asynchronous
    /// set-up succeeds, and it stays false if OnInitializeFailed is called instead.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return storeController != null && storeExtensionProvider != null;
    }

    public void BuyRemoveAds()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(removeAdsProduct);
    }
    /// <summary>
    /// The caller gets no result. A call made before initialization finishes, or for an unavailable
    /// product, is only logged and never retried.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = storeController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    storeController.InitiatePurchase(product);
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
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying the initialization procedure.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexceptional handling and ...
        catch (Exception e)
        {
            // ... report any unexpected exception - for example, due to corrupt ObjectContainer configuration 
            // files - to increase the robustness of the implementation and to alert QA to configuration errors provided 
            // in the financial product(s) definitions.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = storeExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((bool result) => {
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

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        storeController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        storeExtensionProvider = extensions;
    }


    /// <summary>
    /// The references stay null, so a later call to InitializePurchasing builds and starts a new
    /// initialization.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// This is called for new purchases and for restored ones, so granting must be idempotent.
    /// Setting the ads flag to true again has the same outcome.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The non-consumable remove-ads product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, removeAdsProduct, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The grant happens synchronously before Complete is returned. Once Complete is
            // returned, the store treats the transaction as finished and does not deliver it
            // again.
            PlayerProfile.instance.SetAdsRemoved(true);
            ReportManager.instance.ReportAdsRemoved();
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// This logs the store-specific ID, not the general ID used elsewhere.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
