using UnityEngine;

// The game's key-value save. Values live in PlayerPrefs; syncing them to the cloud belongs to the sign-in service.
public class CloudSavedGames
{
	private static CloudSavedGames instance = null;

	public static CloudSavedGames getInstance()
	{
		if (instance == null)
			instance = new CloudSavedGames();
		return instance;
	}

	public int GetInt(string key, int def)
	{
		return PlayerPrefs.GetInt(key, def);
	}

	public void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public string GetString(string key, string def)
	{
		return PlayerPrefs.GetString(key, def);
	}

	public void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
