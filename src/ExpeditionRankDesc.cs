/*
 * Shows a popup with the next expedition rank's name while the pointer is over this object, or a
 * top-rank label at the last rank, and hides it when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExpeditionRankDesc : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // This check comes first so that getRank is only asked for CurrentRankID + 1 when the
        // current rank is not the last.
        if (ExpeditionStorage.IsLastRank(ExpeditionMode.Instance.CurrentRankID))
        {
            AbilPopupManager.Instance.Show("<color=lightblue>Top Rank</color>", string.Empty, 0f, 1f);
        }
        else
        {
            AbilPopupManager.Instance.Show("Next Rank: <color=lightblue>" + ExpeditionStorage.getRank(ExpeditionMode.Instance.CurrentRankID + 1).Name + "</color>", string.Empty, 0f, 1f);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        AbilPopupManager.Instance.Hide();
    }
}
