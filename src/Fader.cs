/*
 * A singleton fade overlay: Show fades its panel in and blocks pointer input, and Hide fades it
 * out and lets input through. Show(Action) runs the action once the FADE_TIME-second fade has
 * finished.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
	public static Fader Instance
	{
		get { return instance; }
	}

	static Fader instance = null;

	public Image Panel;

	public const float FADE_TIME = 1f;

	private void Start()
	{
		instance = this;
		Panel.gameObject.SetActive(true);
	}

	private IEnumerator WaitSecs(float f, Action a)
	{
		yield return new WaitForSeconds(f);
		a();
	}

	public void Show(Action a)
	{
		Show();
		StartCoroutine(WaitSecs(FADE_TIME, a));
	}

	public void Show()
	{
		Panel.CrossFadeAlpha(1f, FADE_TIME, false);
		Panel.raycastTarget = true;
	}

	public void Hide()
	{
		Panel.CrossFadeAlpha(0f, FADE_TIME, false);
		Panel.raycastTarget = false;
	}
}
