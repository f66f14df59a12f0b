/*
 * Handles clicks on the background panel to clear the selection. On the hangar screen it unselects
 * SelectedShip as whichever adapter type it is, nulls it and hides the info panel. On the warp-in
 * screen it does the same for SelectedShipW with the warp-in slot types. On other screens it does
 * nothing.
 */
using UnityEngine;

public class ExpeditionPanelHandler : MonoBehaviour
{
    public void Click()
    {
        if (ExpeditionScreenManager.CurrentScreen == ExpeditionCurrentScreen.HANGAR)
        {
            if (ExpeditionScreenManager.Instance.SelectedShip != null)
            {
                // The selection is held as a general reference, so it is cast to its adapter type
                // before Unselect restores the slot's colour.
                if ((ExpeditionScreenManager.Instance.SelectedShip).GetType() == typeof(ExpeditionShipForSaleAdapter))
                { (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionShipForSaleAdapter).Unselect(); }
                if ((ExpeditionScreenManager.Instance.SelectedShip).GetType() == typeof(ExpeditionHangarShipAdapter))
                { (ExpeditionScreenManager.Instance.SelectedShip as ExpeditionHangarShipAdapter).Unselect(); }
                ExpeditionScreenManager.Instance.SelectedShip = null;
            }
            // Info is hidden even when nothing was selected.
            ExpeditionScreenManager.Instance.HideInfo();
        }
        else
        if (ExpeditionScreenManager.CurrentScreen == ExpeditionCurrentScreen.WARP_IN)
        {
            if (ExpeditionScreenManager.Instance.SelectedShipW != null)
            {
                if ((ExpeditionScreenManager.Instance.SelectedShipW).GetType() == typeof(ExpeditionWarpInSlot))
                { (ExpeditionScreenManager.Instance.SelectedShipW as ExpeditionWarpInSlot).Unselect(); }
                if ((ExpeditionScreenManager.Instance.SelectedShipW).GetType() == typeof(ExpeditionWarpInHangarShip))
                { (ExpeditionScreenManager.Instance.SelectedShipW as ExpeditionWarpInHangarShip).Unselect(); }
                ExpeditionScreenManager.Instance.SelectedShipW = null;
            }
            ExpeditionScreenManager.Instance.HideInfo();
        }
    }
}
