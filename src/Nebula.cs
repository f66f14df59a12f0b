using UnityEngine;

// A nebula of the expedition map (a trigger): a ship inside it is hidden, seen only within a third of the
// opponent's vision radius.
public class Nebula : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D other)
	{
		hide(other, true);
	}

	void OnTriggerExit2D(Collider2D other)
	{
		hide(other, false);
	}

	// the ship's "collider" carries its tag (its tap area none)
	private void hide(Collider2D other, bool hidden)
	{
		if (other.CompareTag(TagsStorage.ENEMY_TAG))
			other.attachedRigidbody.GetComponent<EnemySpaceship>().InHiddenArea(hidden);
		else if (other.CompareTag(TagsStorage.FRIENDLY_TAG))
			other.attachedRigidbody.GetComponent<FriendlySpaceship>().InHiddenArea(hidden);
	}
}
