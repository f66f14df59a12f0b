/*
 * Hides the loss screen when it is clicked anywhere.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExpeditionLostScreen : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData)
    {
        gameObject.SetActive(false);
    }
}
