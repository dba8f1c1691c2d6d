using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Index 0 shows the no-ads price and index 1 the unlock-all price. Awake and OnInitialized
        /// both write to these two slots, so the array needs at least two entries.
        /// </summary>
        public Text[] PrizeTxts;
        // Unity IAP objects 
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        // General product identifiers for the consumable, non-consumable, and subscription products.
        // Use these handles in the code to reference which product to purchase. Also use these values 
        // when defining the Product Identifiers on the store.
        public static string kProductIDConsumable = "consumable";
        public static string kProductIDNonConsumable = "nonconsumable";
        public static string kProductIDSubscription = "subscription";
        /// <summary>
        /// This is static and is rewritten once on iOS in Start. Every later lookup, purchase and
        /// ProcessPurchase comparison uses the rewritten value.
        /// </summary>
        public static string PRODUCT_NOADS = "no_ads";
        public static string PRODUCT_UNLOCK = "unlock_all";
        /// <summary>
        /// This caches the last price text shown. Because it is static, a new instance's Awake
        /// shows the fetched price before the store reports in. It is "0" until the first
        /// OnInitialized.
        /// </summary>
        public static string price1Txt = "0";
        public static string price2Txt = "0";
        // Apple App Store-specific product identifier for the subscription product.
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
        // Google Play Store-specific product identifier subscription product.
        private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
        /// <summary>
        /// Set by the Start of the most recent instance. ProcessPurchase and OnPurchaseFailed
        /// report through it, so it must be set before any purchase callback arrives.
        /// </summary>
        static PurchaseCoins purchase;
        public bool isIOS;
        public string BundleIdIOS = string.Empty;

        /// <summary>
        /// Awake runs before Start and before any store callback, so these slots show the cached
        /// text, or "0" on first launch.
        /// </summary>
        void Awake()
        {
            PrizeTxts[0].text = price1Txt;
            PrizeTxts[1].text = price2Txt;
        }

        void Start()
        {
            purchase = gameObject.GetComponent<PurchaseCoins>();
            // On iOS the bundle id is prefixed to both product ids, so "no_ads" with BundleIdIOS
            // "a.b" becomes "a.b.no_ads". The StartsWith check stops a later instance from
            // prefixing again, since these fields are static.
            if (isIOS && !PRODUCT_NOADS.StartsWith(BundleIdIOS + "."))
            {
                PRODUCT_NOADS = BundleIdIOS + "." + PRODUCT_NOADS;
                PRODUCT_UNLOCK = BundleIdIOS + "." + PRODUCT_UNLOCK;                
            }
            // The controller is static, so initialization is requested only once per app run and
            // not on every scene that holds a Purchaser.
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            // Only the no-ads and unlock-all products are registered. Their ids must already carry
            // the iOS prefix, which is why Start rewrites them before this runs.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(PRODUCT_NOADS, ProductType.NonConsumable);
            builder.AddProduct(PRODUCT_UNLOCK, ProductType.NonConsumable);
            // Initialization is asynchronous. The outcome arrives later in OnInitialized or
            // OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyConsumable()
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDConsumable);
        }


        public void BuyNonConsumable()
        {
            // Buy the non-consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDNonConsumable);
        }


        public void BuySubscription()
        {
            // Buy the subscription product using its the general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDSubscription);
        }
        public void BuyNoAds()
        {
            BuyProductID(PRODUCT_NOADS);
        }
        public void BuyUnlockAll()
        {
            BuyProductID(PRODUCT_UNLOCK);
        }

        /// <summary>
        /// A purchase starts only when the store is initialized and the product is found and
        /// available. Otherwise it only logs. A started purchase answers later through
        /// ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log("Product Available.");
                }
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // Asynchronously purchase the product, which will albo trigger the ProcessPurchase
                    // event and send the resonse directly after.
                    m_StoreController.InitiatePurchase(product);
                }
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
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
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
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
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

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;

            // The currency code is taken from the no-ads product and reused for both prices.
            string isoCode = controller.products.WithID(PRODUCT_NOADS).metadata.isoCurrencyCode;
            string localprice1 = controller.products.WithID(PRODUCT_NOADS).metadata.localizedPrice.ToString();
            string localprice2 = controller.products.WithID(PRODUCT_UNLOCK).metadata.localizedPrice.ToString();

            // The result reads like "USD 0.99", built from the currency code, a space and the
            // localized price.
            PrizeTxts[0].text = isoCode + " " + localprice1;
            PrizeTxts[1].text =  isoCode + " " + localprice2;

            // Stored in the statics so the next instance's Awake shows these prices at once.
            price1Txt = PrizeTxts[0].text;
            price2Txt = PrizeTxts[1].text;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

            
        /// <summary>
        /// Every branch returns Complete, so the store will not deliver the purchase again. Any
        /// reward must be granted before returning.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // The no-ads product has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NOADS, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // 0 selects the no-ads branch in PurchaseNonConsumableCompleted, and 1 selects
                // unlock-all.
                purchase.PurchaseNonConsumableCompleted(0);
            }
            // Or ... the unlock-all product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_UNLOCK, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                purchase.PurchaseNonConsumableCompleted(1);
            }
            // Or ... the subscription product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            // Or ... an unknown product has been purchased by this user.
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                // An unrecognized product is reported as a failure but still returned as Complete.
                purchase.PurchaseFailed();
            }

            // Return a flag indicating wither this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when that save is delayed.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            purchase.PurchaseFailed();
        }
    }
}
