using UnityEngine;

// The music player: it survives scene loads (the menu scene's copy made on a return to the menu removes itself) and
// plays at the saved music volume, lowered while lower_volume is set (the tutorial).
public class AudioSurvivour : MonoBehaviour
{
	public bool lower_volume = false;
	private AudioSource source;

	void Awake()
	{
		if (States.audioSurvivour != null)
		{
			DestroyImmediate(gameObject);
			return;
		}
		States.audioSurvivour = this;
		DontDestroyOnLoad(gameObject);
		source = gameObject.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("sounds/music");
		source.loop = true;
		Update();
		source.Play();
	}

	// the volume slider and lower_volume apply at once
	void Update()
	{
		source.volume = SettingsController.GetFloat("musicVolume") * (lower_volume ? 0.5f : 1f);
	}
}
