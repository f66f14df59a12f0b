/*
 * Clicking the fleet panel background clears the current pick, whichever handler type holds it,
 * and hides the ship info. Types are matched exactly. With nothing picked, only HideInfo runs.
 */
using UnityEngine;
using UnityEngine.UI;

//хэндлер спрайта панели в главном окне флота для отслеживания кликов

public class PanelHandler : MonoBehaviour
{
    public void Click()
    {
        if (FleetManager.Instance.SelectedShip != null)
        {
            if (FleetManager.Instance.SelectedShip.GetType() == typeof(AvailableShipHandler))
            {
                (FleetManager.Instance.SelectedShip as AvailableShipHandler).Unselect();
            }

            if (FleetManager.Instance.SelectedShip.GetType() == typeof(ShipSlotHandler))
            {
                (FleetManager.Instance.SelectedShip as ShipSlotHandler).Unselect();
            }

            FleetManager.Instance.SelectedShip = null;
        }

        FleetManager.Instance.HideInfo();
    }
}
