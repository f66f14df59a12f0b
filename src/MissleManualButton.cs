/*
 * Gives a UI button a pressed look and a click action: a left-button press shows the pressed
 * sprite, release restores the normal one, and a full left click calls MissleManualButtonCallback
 * on the GameGuiBehaviour of the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MissleManualButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {
	private Sprite normal;
	private Sprite pressed;
	Image img;
	GameGuiBehaviour g;

	public Sprite NormalSprite
	{
		get 
		{
			return normal;
		}
		set 
		{
			normal = value;
		}
	}

	public Sprite PressedSprite
	{
		get 
		{
			return pressed;
		}
		set 
		{
			pressed = value;
		}
	}
		
	void Start () 
	{
		g = gameObject.GetComponent<GameGuiBehaviour>();
		img = gameObject.GetComponent<Image>();
	}

	#region IPointerDownHandler implementation
	public void OnPointerClick (PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left) {
			g.MissleManualButtonCallback ();
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left) {
			img.overrideSprite = pressed;
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left) {
			img.overrideSprite = normal;
		}
	}
	#endregion


	/// <summary>
	/// Restores the normal sprite without a pointer-up event, so other code can clear a press that
	/// was left showing.
	/// </summary>
	public void OnChange() {
		img.overrideSprite = normal;
	}
}
