/*
 * Wraps Unity IAP for a single non-consumable product, the expeditions DLC. Start records the
 * instance and, if there is no store controller yet, builds a product configuration and starts
 * asynchronous initialization with this object as the store listener. Once OnInitialized has
 * stored the controller and the extension provider in static fields, IsOwned, BuyProductID and
 * RestorePurchases can act; before that they only log. Store callbacks for initialization,
 * purchase processing and purchase failure are logged and forwarded to InAppEventContoller's
 * static methods.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

namespace IAP
{
    public class InAppManager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so the controller outlives this component, and a later Start skips initializing
        /// again once it is set.
        /// </summary>
        private static IStoreController m_StoreController = null;
        private static IExtensionProvider m_StoreExtensionProvider;

        // Product identifiers for all products capable of being purchased. 
        // General handling code for most purchases can be written against these identifiers.
        // Use the Unity IAP Catalog, or a store's own developer portal, to configure such products.
        public const string pExpeditionsDLC = "expeditions_dlc";
        /// <summary>
        /// Store-specific ids, expeditions_dlc_appstore and expeditions_dlc_googleplay, which
        /// RegisterProducts maps to the general id.
        /// </summary>
        public const string pExpeditionsDLC_AppStore = pExpeditionsDLC + "_appstore";
        public const string pExpeditionsDLC_GooglePlay = pExpeditionsDLC + "_googleplay";

        private static InAppManager instance;
        private IDs store_ids;

        public static InAppManager Instance
        {
            get
            {
                if (instance == null)
                {
                    Debug.Log("InAppManager Instance is NULL!");
                }
                return instance;
            }
        }

        void Start()
        {
            instance = this;
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        private void RegisterProducts(ConfigurationBuilder bldr)
        {
            store_ids = new IDs();
            store_ids.Add(pExpeditionsDLC_AppStore, AppleAppStore.Name);
            store_ids.Add(pExpeditionsDLC_GooglePlay, GooglePlay.Name);

            // The product is registered under the general id; the IDs table lets Unity IAP use the
            // App Store or Google Play id that matches the active store.
            bldr.AddProduct(pExpeditionsDLC, ProductType.NonConsumable, store_ids);

        }

        public void InitializePurchasing()
        {
            // Returns early only when both references are already set; a call made while
            // initialization is still pending passes this check.
            if (IsInitialized())
            {
                return;
            }
            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.
            RegisterProducts(builder);

            // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public bool IsOwned(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    // Ownership is judged by hasReceipt; any exception, for example from an id
                    // that is not in the catalog, is logged below and reported as not owned.
                    return m_StoreController.products.WithID(productId).hasReceipt;
                }
                Debug.Log("IsOwned failed, because not initialized.");
            }
            catch (Exception e)
            {
                Debug.Log("IsOwned failed, reason: " + e.ToString());
            }
            return false;
        }

        public void BuyProductID(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    Product product = m_StoreController.products.WithID(productId);
                    // The product must exist in the catalog and the store must report it as
                    // available before a purchase starts.
                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        // This only starts the purchase; the outcome arrives later through
                        // ProcessPurchase or OnPurchaseFailed.
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }


        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // An explicit restore runs only on Apple platforms. The callback reports whether the
            // request succeeded, and each restored product then arrives through ProcessPurchase.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: Completed!");

            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;

            InAppEventContoller.OnInitialized(true, InitializationFailureReason.AppNotKnown);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
            InAppEventContoller.OnInitialized(false, error);
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            InAppEventContoller.OnProcessPurchase(args);
            // Complete tells Unity IAP the purchase is fully handled, so it is not delivered
            // again; the forwarded handler has already run synchronously before this return.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Logs the store-specific id rather than the general product id.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));

            InAppEventContoller.OnPurchaseFailed(product, failureReason);
        }
    }
}
