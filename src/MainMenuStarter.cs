using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

// Starts the menu scene ("gui") and holds its panels, buttons and scroll views for the menu scripts.
public class MainMenuStarter : MonoBehaviour
{
	private static MainMenuStarter instance = null;

	public GameObject campBut, skirmBut, expeditionsBut, helpBut, settingsBut;
	public GameObject helpAnimUnit, plotAnimUnit;
	public GameObject skirmBackBut, skirmBattleBut, skirmAvailableContainer, skirmRankContainer;
	public GameObject mainMenu, helpMenu, plotMenu, creditsPanel, exitLayer;
	public GameObject missionsMenu, campaignsMenu, purchase_expeditions_panel, start_but;
	public GameObject descriptionPanel;
	public GameObject scrollbar;
	public GameObject main_missionScrollview, dog_missionScrollview;
	public Scrollbar verticalHelpScrollbar;

	public static MainMenuStarter getInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		// back from an expedition battle: ExpeditionScreenManager.Start opens the expeditions panel in its place
		if (States.BackToExpedition)
			mainMenu.SetActive(false);
	}

	IEnumerator Start()
	{
		PlayGamesPlatform.Activate();
		States.mainMenuGuiEnabled = true;
		// back from a campaign battle: its mission list opens again
		if (States.nextCampToMove != null)
		{
			mainMenu.SetActive(false);
			selectCampaign(States.nextCampToMove);
			States.nextCampToMove = null;
		}
		yield return null;
		Fader.Instance.Hide();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void selectCampaign(Templates.CampaignInfo campaign)
	{
		States.currentCampaign = campaign;
		campaignsMenu.SetActive(false);
		missionsMenu.SetActive(true);
		GameObject view = campaign.id == 0 ? main_missionScrollview : dog_missionScrollview;
		main_missionScrollview.SetActive(campaign.id == 0);
		dog_missionScrollview.SetActive(campaign.id != 0);
		view.GetComponent<Scrollbar>().value = States.scrollValues[campaign.id];
		// the view holds a mission button per level; a mission opens once the one before it has stars
		Button[] buttons = view.GetComponentsInChildren<Button>(true);
		for (int i = 0; i < campaign.levels.Length; i++)
		{
			Templates.LevelInfo lvl = Templates.getInstance().getLevel(campaign.levels[i]);
			int stars = CloudSavedGames.getInstance().GetInt("mission" + campaign.levels[i] + "Stars", 0);
			Button b = buttons[i];
			b.interactable = IsOpen(i);
			b.GetComponentInChildren<Text>().text = "Mission " + lvl.num + ": " + (b.interactable ? lvl.levelName + (stars > 0 ? "  " + stars + " stars" : "") : "locked");
		}
		GetComponent<HelpMenuController>().OnEv();
	}

	bool IsOpen(int i)
	{
		return i == 0 || CloudSavedGames.getInstance().GetInt("mission" + States.currentCampaign.levels[i - 1] + "Stars", 0) > 0;
	}

	// a mission button: selects its level (an index into the campaign's levels) for the start button
	public void selectLevel(int i)
	{
		if (!IsOpen(i))
			return;
		Templates.LevelInfo lvl = Templates.getInstance().getLevel(States.currentCampaign.levels[i]);
		Text[] texts = descriptionPanel.GetComponentsInChildren<Text>();
		texts[0].text = "Mission " + lvl.num + ": " + lvl.levelName;
		texts[1].text = lvl.description;
		States.selectedLevel = i;
		start_but.SetActive(true);
	}
}
