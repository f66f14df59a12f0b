using UnityEngine;
using UnityEngine.SceneManagement;

// The battle HUD's command buttons: manual missile and the forward trajectories of the selected ship; the way back
// from the pause and settings panels.
public class GameGuiBehaviour : MonoBehaviour
{
	public GameObject helpPanel;

	// the friendly ship the commands are for: the selected one, else the one whose icon is dragged
	private FriendlySpaceship Selected()
	{
		if (States.currentSelected != null && States.currentSelectedTag == GameObjectTag.FRIENDLY_SPACESHIP)
			return States.currentSelected.GetComponent<FriendlySpaceship>();
		return States.currentDragIcon;
	}

	// arms the ship's homing missile (else its torpedo) for the next turn, or disarms it; the button shows which
	public void MissleManualButtonCallback()
	{
		FriendlySpaceship ship = Selected();
		if (ship == null)
			return;
		Abilities.AbilityType armed = ship.ActiveAbility;
		if (armed == Abilities.AbilityType.homingMissle || armed == Abilities.AbilityType.homingThorpede)
			ship.onAbilitySwitched(ship.getPlaneTemplate().abilities.FindIndex(a => a.ID == (int)armed) + 1);
		else if (!ship.switchAbility(Abilities.AbilityType.homingMissle))
			ship.switchAbility(Abilities.AbilityType.homingThorpede);

		MissleManualButton button = GetComponent<MissleManualButton>();
		if (button != null)
		{
			bool on = ship.ActiveAbility == Abilities.AbilityType.homingMissle || ship.ActiveAbility == Abilities.AbilityType.homingThorpede;
			button.NormalSprite = Resources.Load<Sprite>(on ? "gui/missle_manual_on" : "gui/missle_manual_off");
			button.PressedSprite = Resources.Load<Sprite>(on ? "gui/missle_manual_off" : "gui/missle_manual_on");
			button.OnChange();
		}
	}

	public void ForwardTrajectoryCallback()
	{
		if (Selected() != null)
			Selected().setForwardTrajectory(false);
	}

	public void ForwardTrajectoryMinCallback()
	{
		if (Selected() != null)
			Selected().setForwardTrajectory(true);
	}

	public void ResumeCallback()
	{
		ButtonSounder.PlayButtonSound();
		States.inPauseMenu = false;
		PostprocessEnabler.Instance.pausePanel.SetActive(false);
		PostprocessEnabler.Instance.mainPanel.SetActive(true);
	}

	// back from the settings that the O key opened
	public void HideSettingsCallback()
	{
		SettingsController.Hide();
		PostprocessEnabler.Instance.mainPanel.SetActive(true);
	}

	public void ExitCallback()
	{
		ButtonSounder.PlayButtonSound();
		States.inPauseMenu = false;
		States.WorldRunning = false;
		GamePhaseController.showLoading();
		SceneManager.LoadScene("gui");
	}
}
