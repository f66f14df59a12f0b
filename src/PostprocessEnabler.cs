/*
 * Drives the in-battle camera effects, the pause menu and the desktop keyboard shortcuts. Start
 * publishes this component as Instance, caches the camera's bloom, color-correction and glitch
 * effects, finds a GameGuiBehaviour through the missile button, and edits the help panel's
 * hierarchy and texts. It then turns all three effects off; switchPostprocess and switchGlitch
 * turn them back on. On non-mobile builds, each LateUpdate reads keys and, gated by shared States
 * flags such as WorldRunning and prewarpInWork, launches the step, opens settings or pause, cycles
 * focus, switches abilities or sets camera movement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Kino;

public class PostprocessEnabler : MonoBehaviour {
	/// <summary>
	/// Set in Start, so it is null until this component has started, and a later Start on another
	/// instance replaces it.
	/// </summary>
	public static PostprocessEnabler Instance = null;
	public GameObject myCam;
	public GameObject allToggle;
	public GameObject pausePanel;
	public GameObject mainPanel;
	public GameObject missionNameLabel;
	public GameObject missionDescLabel;
	private ColorCorrectionCurves colorCorrection;
	private Bloom bloom;
	private AnalogGlitch glitch;
	private GameGuiBehaviour guiBehInstance;
	private GameObject helpPanel;
	/// <summary>
	/// Scratch ability count for the number-key handlers; it is read only right after being set.
	/// </summary>
	int abils;

	void Start(){
		Instance = this;
		colorCorrection = myCam.GetComponent<ColorCorrectionCurves> ();
		bloom = myCam.GetComponent<Bloom> ();
		glitch = myCam.GetComponent<AnalogGlitch> ();
		// The search includes inactive children (true). The GameGuiBehaviour must sit on the same
		// GameObject as the first MissleManualButton under mainPanel, and the M, F and B keys call
		// into it.
		guiBehInstance = mainPanel.GetComponentInChildren<MissleManualButton>(true).gameObject.GetComponent<GameGuiBehaviour>();

		// Child 10 of mainPanel must carry a GameGuiBehaviour or this line throws. A null
		// helpPanel skips every help edit below.
		helpPanel = mainPanel.transform.GetChild(10).GetComponent<GameGuiBehaviour>().helpPanel;

		if (helpPanel != null) {
			// Walks a fixed child path to the container whose children are the help entries, and
			// every index below depends on that layout.
			Transform helpInstance = helpPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0);

			// Destroy is deferred to the end of the frame, so child 26 and the later GetChild
			// indices still address the same objects they did before child 5 was marked.
			Destroy(helpInstance.GetChild(5).gameObject);
			Destroy(helpInstance.GetChild(26).gameObject);

			helpInstance.GetChild(1).GetComponent<NavigationMenuBeh>().anchorPosition = 0.84248f;
			helpInstance.GetChild(2).GetComponent<NavigationMenuBeh>().anchorPosition = 0.65926f;
			helpInstance.GetChild(3).GetComponent<NavigationMenuBeh>().anchorPosition = 0.55976f;
			helpInstance.GetChild(4).GetComponent<NavigationMenuBeh>().anchorPosition = 0.00000f;

			// Each edit is an ordinal, case-sensitive String.Replace on one Text child. If the old
			// sentence is not present exactly, the text stays as it is and no error is raised.
			string oldVal = "A ship can use an ability every other turn because all abilities have 1 turn cooldown.";
			string newVal = "A ship can use an ability each turn.";
			Text DescriptionText = helpInstance.GetChild(8).GetComponent<UnityEngine.UI.Text>();
			DescriptionText.text = DescriptionText.text.Replace (oldVal, newVal);

			oldVal = "Asteroids can be seen even outside the visibility range.";
			// The sentence is replaced by a newline rather than nothing, which leaves a line break
			// where it stood.
			newVal = "\n";
			DescriptionText = helpInstance.GetChild(9).GetComponent<UnityEngine.UI.Text> ();
			DescriptionText.text = DescriptionText.text.Replace (oldVal, newVal);

			oldVal = "Nebulas are static object tin which ships can hide. When hidden in nebula, ship can.";
			newVal = "Nebulas are static objects in which ships can hide. When hidden in nebula, ship can be seen only in 1/3 of the opponent's vision radius.";
			DescriptionText = helpInstance.GetChild (20).GetComponent<UnityEngine.UI.Text> ();
			DescriptionText.text = DescriptionText.text.Replace (oldVal, newVal);

			oldVal = "Gas neutral game object bla bla bla bla;";
			newVal = "Neutral gas fields damage all ships inside it over time.";
			DescriptionText = helpInstance.GetChild (24).GetComponent<UnityEngine.UI.Text> ();
			DescriptionText.text = DescriptionText.text.Replace (oldVal, newVal);

			// An empty replacement deletes the sentence from child 25.
			oldVal = "<color=lightblue>Dogfight campaign</color> consists of 10 missions and is focused on dogfight battles of different types of fighter craft.";
			newVal = string.Empty;
			DescriptionText = helpInstance.GetChild (25).GetComponent<UnityEngine.UI.Text> ();
			DescriptionText.text = DescriptionText.text.Replace (oldVal, newVal);

			oldVal = "<color=lightblue>Dogfight skirmish</color> is the same as Main skirmish but focuses on fighter craft battles.";
			newVal = string.Empty;
			DescriptionText = helpInstance.GetChild (25).GetComponent<UnityEngine.UI.Text> ();
			DescriptionText.text = DescriptionText.text.Replace (oldVal, newVal);

			// These capitalisation edits must come after the dogfight-skirmish removal. That
			// sentence contains "Main skirmish", so capitalising first would make it "Main
			// Skirmish" and the removal would no longer match.
			oldVal = "Main skirmish";
			newVal = "Main Skirmish";
			DescriptionText = helpInstance.GetChild (25).GetComponent<UnityEngine.UI.Text> ();
			DescriptionText.text = DescriptionText.text.Replace (oldVal, newVal);

			oldVal = "Main campaign";
			newVal = "Main Campaign";
			DescriptionText = helpInstance.GetChild (25).GetComponent<UnityEngine.UI.Text> ();
			DescriptionText.text = DescriptionText.text.Replace (oldVal, newVal);
		}

		// All three effects start disabled here, whatever the saved settings say.
		bloom.enabled = false;
		colorCorrection.enabled = false;
		glitch.enabled = false;
	}

	/// <summary>
	/// Bloom and color correction always switch together, and glitch is left alone.
	/// </summary>
	public void switchPostprocess(bool f){
		bloom.enabled = f;
		colorCorrection.enabled = f;
	}
	public void switchGlitch(bool f){
		glitch.enabled = f;
	}
	/// <summary>
	/// Acts only while the battle GUI is enabled. The button sound plays even when the pause panel
	/// is already open, but the panels and labels change only when it opens.
	/// </summary>
	public void enablePauseMenu(){

		if (States.gamePhaseGuiEnabled) {
			ButtonSounder.PlayButtonSound ();
			if(!pausePanel.activeSelf){
				States.inPauseMenu = true;
				mainPanel.SetActive(false);
				pausePanel.SetActive(true);

				// Mission numbers are shown 1-based: selectedLevel 0 looks up
				// currentCampaign.levels[0] in Templates and shows "Mission 1: " followed by its
				// levelName.
				if (States.battleMode == BattleMode.CAMPAIGN_MODE) {
					missionNameLabel.GetComponent<Text>().text = "Mission " + (States.selectedLevel + 1) + ": "
						+ Templates.getInstance().getLevel(States.currentCampaign.levels[States.selectedLevel]).levelName;
					missionDescLabel.GetComponent<Text>().text = Templates.getInstance().getLevel(States.currentCampaign.levels[States.selectedLevel]).description;
				}
				else {
					// A skirmish has no description, so that label is cleared, and the title shows
					// the counter, e.g. "Skirmish battle #3" when skirmishTodayPlayed is 3.
					missionNameLabel.GetComponent<Text>().text = "Skirmish battle #" + States.skirmishTodayPlayed;
					missionDescLabel.GetComponent<Text>().text = string.Empty;
				}
			}
		}
	}

	private void LateUpdate () {
		// Input is ignored on mobile and while the pause menu is open, so Escape cannot reopen
		// pause while it is showing.
		if (!Application.isMobilePlatform && States.inPauseMenu == false) {
		
			// The key-press branches form one else-if chain, so at most one action runs per frame;
			// if several keys go down together, the earliest in the chain wins.
			if (Input.GetKeyDown (KeyCode.Space)) {
				if (!States.WorldRunning) {
					AbilPopupManager.Instance.Hide();
					GameStorage.getInstance ().launchStep ();
				}
			} 
			else if (Input.GetKeyDown (KeyCode.O)) {
				if (!States.inPauseMenu && States.gamePhaseGuiEnabled) {
					AbilPopupManager.Instance.Hide();
					ButtonSounder.PlayButtonSound ();
					// The main panel is hidden before settings are shown, under the same
					// gamePhaseGuiEnabled gate as the pause menu.
					mainPanel.SetActive (false);
					SettingsController.Show (false);
				}
			} 
			else if (Input.GetKeyDown (KeyCode.Q)) {
				// Q and E set the next focus target from the friendly ships, except during a
				// prewarp.
				if (!States.prewarpInWork) {
					States.nextToFocus = GameStorage.getInstance ().getPrevFriendlyToFocus ();
				}
			} 
			else if (Input.GetKeyDown (KeyCode.E)) {
				if (!States.prewarpInWork) {
					States.nextToFocus = GameStorage.getInstance ().getNextFriendlyToFocus ();
				}
			} 
			else if (Input.GetKeyDown (KeyCode.T)) {
				if (!States.WorldRunning && States.AvailableZalpButton && !States.prewarpInWork) {
					GameStorage.getInstance ().setRocketsAndThorpeds ();
				}
			} 
			else if (Input.GetKeyDown (KeyCode.M)) {
				// M, F and B call the missile, forward-trajectory and forward-trajectory-min
				// callbacks on the cached GameGuiBehaviour, only between steps and outside
				// prewarp.
				if (!States.WorldRunning && !States.prewarpInWork && !States.inPauseMenu) {
					guiBehInstance.MissleManualButtonCallback();
				}
			}
			else if (Input.GetKeyDown (KeyCode.F)) {
				if (!States.WorldRunning && !States.prewarpInWork && !States.inPauseMenu) {
					guiBehInstance.ForwardTrajectoryCallback();
				}
			}
			else if (Input.GetKeyDown (KeyCode.B)) {
				if (!States.WorldRunning && !States.prewarpInWork && !States.inPauseMenu) {
					guiBehInstance.ForwardTrajectoryMinCallback();
				}
			}
			else if (Input.GetKeyDown (KeyCode.Escape)) {
				if (!States.prewarpInWork) {
					AbilPopupManager.Instance.Hide();
					enablePauseMenu ();
				}
			} 
			else if (Input.GetKeyDown (KeyCode.Alpha1) || Input.GetKeyDown (KeyCode.Keypad1)) {
				if (!States.WorldRunning && !States.prewarpInWork) {
					if (States.currentSelected != null) {
						if (States.currentSelectedTag == GameObjectTag.FRIENDLY_SPACESHIP && States.currentSelected.GetComponent<FriendlySpaceship> ().canUseAbil ()) {
							abils = States.currentSelected.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 1) {
								States.currentSelected.GetComponent<FriendlySpaceship> ().onAbilitySwitched (1);
							}
						}
					} else if (States.currentDragIcon != null) {
						if (States.currentDragIcon.canUseAbil ()) {
							abils = States.currentDragIcon.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 1) {
								States.currentDragIcon.GetComponent<FriendlySpaceship> ().onAbilitySwitched (1);
							}
						}
					}
				}
			} 
			else if (Input.GetKeyDown (KeyCode.Alpha2) || Input.GetKeyDown (KeyCode.Keypad2)) {
				if (!States.WorldRunning && !States.prewarpInWork) {
					if (States.currentSelected != null) {
						if (States.currentSelectedTag == GameObjectTag.FRIENDLY_SPACESHIP && States.currentSelected.GetComponent<FriendlySpaceship> ().canUseAbil ()) {
							abils = States.currentSelected.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 2) {
								States.currentSelected.GetComponent<FriendlySpaceship> ().onAbilitySwitched (2);
							}
						}
					} else if (States.currentDragIcon != null) {
						if (States.currentDragIcon.canUseAbil ()) {
							abils = States.currentDragIcon.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 2) {
								States.currentDragIcon.GetComponent<FriendlySpaceship> ().onAbilitySwitched (2);
							}
						}
					}
				}
			} 
			else if (Input.GetKeyDown (KeyCode.Alpha3) || Input.GetKeyDown (KeyCode.Keypad3)) {
				if (!States.WorldRunning && !States.prewarpInWork) {
					if (States.currentSelected != null) {
						if (States.currentSelectedTag == GameObjectTag.FRIENDLY_SPACESHIP && States.currentSelected.GetComponent<FriendlySpaceship> ().canUseAbil ()) {
							abils = States.currentSelected.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 3) {
								States.currentSelected.GetComponent<FriendlySpaceship> ().onAbilitySwitched (3);
							}
						}
					} else if (States.currentDragIcon != null) {
						if (States.currentDragIcon.canUseAbil ()) {
							abils = States.currentDragIcon.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 3) {
								States.currentDragIcon.GetComponent<FriendlySpaceship> ().onAbilitySwitched (3);
							}
						}
					}
				}
			} 
			else if (Input.GetKeyDown (KeyCode.Alpha4) || Input.GetKeyDown (KeyCode.Keypad4)) {
				if (!States.WorldRunning && !States.prewarpInWork) {
					if (States.currentSelected != null) {
						if (States.currentSelectedTag == GameObjectTag.FRIENDLY_SPACESHIP && States.currentSelected.GetComponent<FriendlySpaceship> ().canUseAbil ()) {
							abils = States.currentSelected.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 4) {
								States.currentSelected.GetComponent<FriendlySpaceship> ().onAbilitySwitched (4);
							}
						}
					} else if (States.currentDragIcon != null) {
						if (States.currentDragIcon.canUseAbil ()) {
							abils = States.currentDragIcon.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 4) {
								States.currentDragIcon.GetComponent<FriendlySpaceship> ().onAbilitySwitched (4);
							}
						}
					}
				}
			} 
			else if (Input.GetKeyDown (KeyCode.Alpha5) || Input.GetKeyDown (KeyCode.Keypad5)) {
				if (!States.WorldRunning && !States.prewarpInWork) {
					if (States.currentSelected != null) {
						if (States.currentSelectedTag == GameObjectTag.FRIENDLY_SPACESHIP && States.currentSelected.GetComponent<FriendlySpaceship> ().canUseAbil ()) {
							abils = States.currentSelected.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 5) {
								States.currentSelected.GetComponent<FriendlySpaceship> ().onAbilitySwitched (5);
							}
						}
					} else if (States.currentDragIcon != null) {
						if (States.currentDragIcon.canUseAbil ()) {
							abils = States.currentDragIcon.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 5) {
								States.currentDragIcon.GetComponent<FriendlySpaceship> ().onAbilitySwitched (5);
							}
						}
					}
				}
			} 
			else if (Input.GetKeyDown (KeyCode.Alpha6) || Input.GetKeyDown (KeyCode.Keypad6)) {
				if (!States.WorldRunning && !States.prewarpInWork) {
					if (States.currentSelected != null) {
						if (States.currentSelectedTag == GameObjectTag.FRIENDLY_SPACESHIP && States.currentSelected.GetComponent<FriendlySpaceship> ().canUseAbil ()) {
							abils = States.currentSelected.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 6) {
								States.currentSelected.GetComponent<FriendlySpaceship> ().onAbilitySwitched (6);
							}
						}
					} else if (States.currentDragIcon != null) {
						if (States.currentDragIcon.canUseAbil ()) {
							abils = States.currentDragIcon.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 6) {
								States.currentDragIcon.GetComponent<FriendlySpaceship> ().onAbilitySwitched (6);
							}
						}
					}
				}
			} 
			else if (Input.GetKeyDown (KeyCode.Alpha7) || Input.GetKeyDown (KeyCode.Keypad7)) {
				if (!States.WorldRunning && !States.prewarpInWork) {
					if (States.currentSelected != null) {
						if (States.currentSelectedTag == GameObjectTag.FRIENDLY_SPACESHIP && States.currentSelected.GetComponent<FriendlySpaceship> ().canUseAbil ()) {
							abils = States.currentSelected.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 7) {
								States.currentSelected.GetComponent<FriendlySpaceship> ().onAbilitySwitched (7);
							}
						}
					} else if (States.currentDragIcon != null) {
						if (States.currentDragIcon.canUseAbil ()) {
							abils = States.currentDragIcon.GetComponent<FriendlySpaceship> ().getPlaneTemplate ().abilities.Count;
							if (abils >= 7) {
								States.currentDragIcon.GetComponent<FriendlySpaceship> ().onAbilitySwitched (7);
							}
						}
					}
				}
			}

			// Camera movement uses GetKey, so it acts on every held frame, outside the key-press
			// chain. A wins over D and W wins over S when both are held, and only -1 or 1 is
			// written here.
			if (Input.GetKey (KeyCode.A)) {
				// Movement is blocked only when both prewarpInWork and tutorialDrag are set;
				// either flag alone still lets the camera move.
				if(!States.prewarpInWork || !States.tutorialDrag)
				States.cameraHorizontalMove = -1;
			} 
			else if (Input.GetKey (KeyCode.D)) {
				if(!States.prewarpInWork || !States.tutorialDrag)
				States.cameraHorizontalMove = 1;
			}

			if (Input.GetKey (KeyCode.W)) {
				if(!States.prewarpInWork || !States.tutorialDrag)
				States.cameraVerticalMove = 1;
			} 
			else if (Input.GetKey (KeyCode.S)) {
				if(!States.prewarpInWork || !States.tutorialDrag)
				States.cameraVerticalMove = -1;
			}
		}
	}
}
