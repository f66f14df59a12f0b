/*
 * Receives IAP outcomes from InAppManager through static methods. These drop the event when no
 * instance has started and otherwise forward it to the instance handlers. A completed expeditions
 * DLC purchase that carries a receipt hides the purchase panel and triggers the expedition
 * screen's warp-in callback; the initialization and failure handlers do nothing.
 */
using UnityEngine;

using IAP;

using UnityEngine.Purchasing;

public class InAppEventContoller : MonoBehaviour
{

    private static InAppEventContoller instance = null;
    public static InAppEventContoller Instance
    {
        get
        {
            return instance;
        }
    }

    private MainMenuController cont;

    // Use this for initialization
    void Start()
    {
        instance = this;
        cont = GetComponent<MainMenuController>();
    }

    private void _OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {

    }

    private void _OnProcessPurchase(PurchaseEventArgs args)
    {
        // Both the general id and a receipt are required. ProcessPurchase also fires for restored
        // purchases, so this branch can run without a new payment.
        if (args.purchasedProduct.definition.id == InAppManager.pExpeditionsDLC && args.purchasedProduct.hasReceipt)
        {
            // Requires a MainMenuStarter and an ExpeditionScreenManager to exist at the moment the
            // purchase completes.
            MainMenuStarter.getInstance().purchase_expeditions_panel.SetActive(false);
            ExpeditionScreenManager.Instance.WarpinButtonCallback();
        }
    }
    private void _OnInitialized(bool success, InitializationFailureReason reason)
    {

    }

    public static void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Events that arrive before Start, or when no controller is in the scene, are dropped
        // without notice.
        if (instance == null) return;
        instance._OnPurchaseFailed(product, reason);
    }

    public static void OnProcessPurchase(PurchaseEventArgs args)
    {
        if (instance == null) return;
        instance._OnProcessPurchase(args);
    }

    public static void OnInitialized(bool success, InitializationFailureReason reason)
    {
        if (instance == null) return;
        instance._OnInitialized(success, reason);
    }
}
