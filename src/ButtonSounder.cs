using UnityEngine;

// Interface sound effects: each clip (from Resources) is played once, at the saved sound volume, through an
// AudioSource that survives scene loads.
public static class ButtonSounder
{
	private static AudioSource source;

	public static void PlayButtonSound()
	{
		Play("sounds/button");
	}

	public static void PlayShieldActivateSound()
	{
		Play("sounds/shield_activate");
	}

	public static void PlayShieldImpactSound()
	{
		Play("sounds/shield_impact");
	}

	static void Play(string clip)
	{
		if (source == null)
		{
			source = new GameObject("ButtonSounder").AddComponent<AudioSource>();
			Object.DontDestroyOnLoad(source.gameObject);
		}
		source.volume = SettingsController.GetFloat("soundVolume");
		source.PlayOneShot(Resources.Load<AudioClip>(clip));
	}
}
