using UnityEngine;
using UnityEngine.UI;

// The floating label over a ship that shows the damage it just took.
public class DamagePanel : MonoBehaviour
{
	public float showTime = 1.5f;
	private float hideAt;
	private Text label;

	public void show(int dmg, bool withDefect)
	{
		if (label == null)
			label = GetComponentInChildren<Text>(true);
		if (label != null)
			label.text = "-" + dmg + (withDefect ? " defect!" : "");
		hideAt = Time.time + showTime;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (Time.time >= hideAt)
			gameObject.SetActive(false);
	}
}
