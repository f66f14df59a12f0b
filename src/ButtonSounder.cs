// Interface sound effects. The engine stand-in has no audio, so nothing is played.
public static class ButtonSounder
{
	public static void PlayButtonSound()
	{
	}

	public static void PlayShieldActivateSound()
	{
	}

	public static void PlayShieldImpactSound()
	{
	}
}
