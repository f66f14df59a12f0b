/*
 * Button handlers for the main menu. One starts the expeditions DLC purchase after checking that
 * the IAP manager exists and the product is not already owned; the other forwards to the
 * MainMenuController on the same object, which is looked up in Start.
 */
using UnityEngine;
using IAP;

public class InAppCallbacks : MonoBehaviour
{

    private MainMenuController cont;

    void Start()
    {
        cont = GetComponent<MainMenuController>();
    }

    public void BuyExpeditionsExpansionPack()
    {
        if (InAppManager.Instance == null)
        {
            Debug.Log("No connection with IAP Center");
            return;
        }
        // IsOwned also returns false when the store is not initialized; in that case BuyProductID
        // below only logs.
        if (InAppManager.Instance.IsOwned(InAppManager.pExpeditionsDLC))
        {
            Debug.Log("Expeditions already owned.");
            return;
        }
        InAppManager.Instance.BuyProductID(InAppManager.pExpeditionsDLC);
    }

    public void GoToExpeditions()
    {
        cont.GoToExpeditionsGameMode();
    }

}
