/*
 * Applies and stores the post-processing choice. Start applies the saved flag, and SwitchFunction
 * switches color correction and bloom, swaps the toggle sprite and saves 1 or 0.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class PostprocessSwitcher : MonoBehaviour {
	public GameObject myCam;
	public GameObject toggle;

	private ColorCorrectionCurves colorCorrection;
	private Bloom bloom;

	void Start(){
		colorCorrection = myCam.GetComponent<ColorCorrectionCurves> ();
		bloom = myCam.GetComponent<Bloom> ();
		SwitchFunction (SettingsController.GetBool ("postprocessEnabled"));
	}

	public void SwitchFunction(bool value){
		// If either effect is missing from the camera, nothing changes: not the sprite and not the
		// saved value. Bloom is never touched on mobile.
		if (colorCorrection != null && bloom != null){
			if (value)
			{
				colorCorrection.enabled = true;
				if (!Application.isMobilePlatform) {
					bloom.enabled = true;
				}
				toggle.GetComponent<Image> ().overrideSprite = Templates.getInstance().postprocessSwitcherOn;

				CloudSavedGames.getInstance().SetInt("postprocessEnabled",1);
			}
			else
			{
				colorCorrection.enabled = false;
				if (!Application.isMobilePlatform) {
					bloom.enabled = false;
				}
				toggle.GetComponent<Image> ().overrideSprite = Templates.getInstance().postprocessSwitcherOff;

				CloudSavedGames.getInstance().SetInt("postprocessEnabled",0);
			}
		}
	}


}
