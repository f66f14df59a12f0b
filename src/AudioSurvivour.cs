// The music that survives scene loads; the tutorial lowers and restores its volume.
public class AudioSurvivour
{
	public bool lower_volume = false;
}
