using UnityEngine;
using UnityEngine.EventSystems;

// The settings panel: effects, sound, sensitivity and resolution, saved in CloudSavedGames.
public static class SettingsController
{
	const string ISSUE = "Main menu scene, settings and saved progress";

	public static void Show(bool fromExpeditions) { throw new System.NotImplementedException(ISSUE); }
	public static void Hide() { throw new System.NotImplementedException(ISSUE); }
	public static void OnWindowedClick() { throw new System.NotImplementedException(ISSUE); }
	public static void SwitchToNextResolution() { throw new System.NotImplementedException(ISSUE); }
	public static void SwitchToPrevResolution() { throw new System.NotImplementedException(ISSUE); }
	public static void AdvancedFXValueChanged(bool f) { throw new System.NotImplementedException(ISSUE); }
	public static void ExplosionsFlashValueChanged(bool f) { throw new System.NotImplementedException(ISSUE); }
	public static void GlitchEffectValueChanged(bool f) { throw new System.NotImplementedException(ISSUE); }
	public static void RenderStarsValueChanged(bool f) { throw new System.NotImplementedException(ISSUE); }
	public static void ManualRocketHomingValueChanged(bool f) { throw new System.NotImplementedException(ISSUE); }
	public static void ManualThorpedeHomingValueChanged(bool f) { throw new System.NotImplementedException(ISSUE); }
	public static void MusicSliderChanged(float f) { throw new System.NotImplementedException(ISSUE); }
	public static void SoundSliderChanged(float f) { throw new System.NotImplementedException(ISSUE); }
	public static void ScrollSensSliderChanged(float f) { throw new System.NotImplementedException(ISSUE); }
	public static void ZoomSensSliderChanged(float f) { throw new System.NotImplementedException(ISSUE); }
}
