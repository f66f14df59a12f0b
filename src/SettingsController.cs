/*
 * Keeps game settings in sync between stored keys and the panel's controls. Show copies every
 * stored value into the Toggles and Sliders without firing their change events, so filling the
 * panel writes nothing back; each change handler then saves just its own key. Booleans are stored
 * as ints 1 or 0 and floats as invariant-culture strings, and any key never stored falls back to a
 * default from the tables. Resolution is kept as an index into a fixed list and applied together
 * with the windowed flag through Screen.SetResolution.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The settings panel: effects, sound, sensitivity and resolution, saved in CloudSavedGames.
// The scene that holds the panel sets panel, eraseDataButton and resolutionText; each Toggle/Slider of the panel is
// named after the key it shows.
public static class SettingsController
{
	public static GameObject panel, eraseDataButton;
	public static Text resolutionText;

	/// <summary>
	/// Every Toggle in the panel must be named after a key here, since GetBool looks up its default
	/// by that name.
	/// </summary>
	static readonly Dictionary<string, int> toggleDefaults = new Dictionary<string, int> {
		{ "postprocessEnabled", 1 }, { "explosionsFlash", 1 }, { "glitchEnabled", 1 }, { "renderStars", 1 },
		{ "manualRocketHoming", 0 }, { "manualThorpedeHoming", 0 }, { "windowed", 0 } };
	/// <summary>
	/// Every Slider in the panel must be named after a key here, since GetFloat looks up its
	/// default by that name.
	/// </summary>
	static readonly Dictionary<string, float> sliderDefaults = new Dictionary<string, float> {
		{ "musicVolume", 1f }, { "soundVolume", 1f }, { "scrollSensitivity", 0.5f }, { "zoomSensitivity", 0.5f } };
	/// <summary>
	/// ApplyResolution splits these on 'x', and int.Parse accepts the surrounding spaces, so "1280
	/// x 720" gives 1280 and 720.
	/// </summary>
	static readonly string[] resolutions = { "1280 x 720", "1366 x 768", "1600 x 900", "1920 x 1080" };

	public static void Show(bool fromExpeditions)
	{
		panel.SetActive(true);
		// OnWindowedClick reads this button's state back so the panel reopens with the same
		// choice.
		eraseDataButton.SetActive(fromExpeditions);
		foreach (Toggle t in panel.GetComponentsInChildren<Toggle>(true))
			t.SetIsOnWithoutNotify(GetBool(t.name));
		foreach (Slider s in panel.GetComponentsInChildren<Slider>(true))
			s.SetValueWithoutNotify(GetFloat(s.name));
		resolutionText.text = resolutions[CloudSavedGames.getInstance().GetInt("resolution", 0)];
	}

	public static void Hide()
	{
		panel.SetActive(false);
	}

	public static void OnWindowedClick()
	{
		SetBool("windowed", !GetBool("windowed"));
		// Redraws the panel so the windowed toggle shows the new value, while the erase button
		// stays as it was.
		Show(eraseDataButton.activeSelf);
		ApplyResolution();
	}

	public static void SwitchToNextResolution() { SetResolution(1); }
	public static void SwitchToPrevResolution() { SetResolution(-1); }

	static void SetResolution(int step)
	{
		// Clamped rather than wrapped: at index 3, a next step stays at 3, and at index 0, a
		// previous step stays at 0.
		int r = Mathf.Clamp(CloudSavedGames.getInstance().GetInt("resolution", 0) + step, 0, resolutions.Length - 1);
		CloudSavedGames.getInstance().SetInt("resolution", r);
		resolutionText.text = resolutions[r];
		ApplyResolution();
	}

	static void ApplyResolution()
	{
		string[] size = resolutions[CloudSavedGames.getInstance().GetInt("resolution", 0)].Split('x');
		// Full screen is the inverse of the windowed flag.
		Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), !GetBool("windowed"));
	}

	// the same key as PostprocessSwitcher; applied to the battle camera when a battle runs
	public static void AdvancedFXValueChanged(bool f)
	{
		SetBool("postprocessEnabled", f);
		if (PostprocessEnabler.Instance != null)
			PostprocessEnabler.Instance.switchPostprocess(f);
	}

	public static void GlitchEffectValueChanged(bool f)
	{
		SetBool("glitchEnabled", f);
		if (PostprocessEnabler.Instance != null)
			PostprocessEnabler.Instance.switchGlitch(f);
	}

	public static void ExplosionsFlashValueChanged(bool f) { SetBool("explosionsFlash", f); }
	public static void RenderStarsValueChanged(bool f) { SetBool("renderStars", f); }
	public static void ManualRocketHomingValueChanged(bool f) { SetBool("manualRocketHoming", f); }
	public static void ManualThorpedeHomingValueChanged(bool f) { SetBool("manualThorpedeHoming", f); }
	public static void MusicSliderChanged(float f) { SetFloat("musicVolume", f); }
	public static void SoundSliderChanged(float f) { SetFloat("soundVolume", f); }
	public static void ScrollSensSliderChanged(float f) { SetFloat("scrollSensitivity", f); }
	public static void ZoomSensSliderChanged(float f) { SetFloat("zoomSensitivity", f); }

	public static bool GetBool(string key)
	{
		// Any stored value other than 1 reads as false.
		return CloudSavedGames.getInstance().GetInt(key, toggleDefaults[key]) == 1;
	}

	static void SetBool(string key, bool f)
	{
		CloudSavedGames.getInstance().SetInt(key, f ? 1 : 0);
	}

	public static float GetFloat(string key)
	{
		// The default is written and read in invariant culture, so "0.5" parses the same in every
		// locale.
		return float.Parse(CloudSavedGames.getInstance().GetString(key, sliderDefaults[key].ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
	}

	static void SetFloat(string key, float f)
	{
		CloudSavedGames.getInstance().SetString(key, f.ToString(CultureInfo.InvariantCulture));
	}
}
