using UnityEngine;

// The battle HUD's command buttons: manual missile and the forward trajectories of the selected ship.
public class GameGuiBehaviour : MonoBehaviour
{
	const string ISSUE = "Battle interface: selection and info popup, shortcuts, pause menu, buttons, arrows, zoom";

	public GameObject helpPanel;

	public void MissleManualButtonCallback() { throw new System.NotImplementedException(ISSUE); }
	public void ForwardTrajectoryCallback() { throw new System.NotImplementedException(ISSUE); }
	public void ForwardTrajectoryMinCallback() { throw new System.NotImplementedException(ISSUE); }
}
