using UnityEngine;

// The selection frame around a ship: its sprite children are shown while the ship is selected.
public class SelectionUnit : MonoBehaviour
{
	public void Show()
	{
		foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>(true))
			r.enabled = true;
	}

	public void Hide()
	{
		foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>(true))
			r.enabled = false;
	}
}
