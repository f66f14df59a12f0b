using UnityEngine;
using UnityEngine.UI;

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
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void selectCampaign(Templates.CampaignInfo campaign)
	{
		throw new System.NotImplementedException("Main menu scene, settings and saved progress");
	}
}
