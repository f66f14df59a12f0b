using UnityEngine;
using UnityEngine.UI;

// Game phase overlays: the loading screen shown while the next scene loads.
public class GamePhaseController
{
	public static void showLoading()
	{
		GameObject loading = new GameObject("loading");
		loading.AddComponent<Text>().text = "Loading...";
	}
}
