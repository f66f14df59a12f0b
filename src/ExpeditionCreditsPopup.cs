/*
 * Shows the "Credits" ability popup while the pointer is over this object and hides it when the
 * pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExpeditionCreditsPopup : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public void OnPointerEnter(PointerEventData eventData)
    {
        AbilPopupManager.Instance.Show("Credits", string.Empty, 1f, 1f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        AbilPopupManager.Instance.Hide();
    }
}
