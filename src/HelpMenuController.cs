/*
 * Button handlers for the mission menu: filling the campaign description, opening the fleet screen
 * for the selected level, and test tools that rewrite saved mission and skirmish stars in
 * CloudSavedGames.
 */
using UnityEngine;

public class HelpMenuController : MonoBehaviour {

	public void OnEv(){
		// Relies on the panel's first two Text children being the title and the description, in
		// that order.
		MainMenuStarter.getInstance().descriptionPanel.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text = States.currentCampaign.name;
		MainMenuStarter.getInstance().descriptionPanel.GetComponentsInChildren<UnityEngine.UI.Text>()[1].text = States.currentCampaign.desc;

		// Sets -1 to clear the level selection, and hides the start button to match.
		States.selectedLevel = -1;
		MainMenuStarter.getInstance().start_but.SetActive(false);
	}

	public void ALL_ENABLE(){
		// Sets 3 stars on missions 0 to 49.
		for (int i = 0; i < 50; i++) {
			CloudSavedGames.getInstance().SetInt("mission"+i+"Stars",3);
		}
	}
	public void loadLevel(){
		ButtonSounder.PlayButtonSound ();

		// Campaign 0 reads the main mission scroll view and every other campaign reads the
		// dogfight one; the position is saved by campaign id before the fleet screen opens.
		if (States.currentCampaign.id == 0) {
				States.scrollValues [States.currentCampaign.id] = MainMenuStarter.getInstance ().main_missionScrollview.GetComponent<UnityEngine.UI.Scrollbar> ().value;

		} else {
				States.scrollValues [States.currentCampaign.id] = MainMenuStarter.getInstance ().dog_missionScrollview.GetComponent<UnityEngine.UI.Scrollbar> ().value;

		}
		FleetManager.Instance.Show (States.selectedLevel);
	}

	public void CLEAR(){

	}
	public void clearSkirmish(){

	}
	public void skirmishLevelUp(){
		// States.skirmishDogfight picks which of the two star keys each skirmish tool below
		// writes.
		if (States.skirmishDogfight) {
						CloudSavedGames.getInstance ().SetInt ("dogfightSkirmishStars", CloudSavedGames.getInstance ().GetInt ("dogfightSkirmishStars", 0)+1);
		} else {
			CloudSavedGames.getInstance ().SetInt ("skirmishStars", CloudSavedGames.getInstance ().GetInt ("skirmishStars", 0)+1);
		}
	}
	public void skirmishFullStars(){
		if (States.skirmishDogfight) {
			CloudSavedGames.getInstance ().SetInt ("dogfightSkirmishStars",530);
			
		} else {
			CloudSavedGames.getInstance ().SetInt ("skirmishStars",530);
			
		}
	}
	/// <summary>
	/// Jumps the stars to the next threshold in a fixed ladder: for example, dogfight 25 becomes 70
	/// and standard 120 becomes 150. At the top the value is capped, so dogfight 70 or more becomes
	/// 170 and standard 380 or more becomes 530. A negative saved value matches no branch and is
	/// left unchanged.
	/// </summary>
	public void skirmishAddLevel(){
		if (States.skirmishDogfight) {
			int stars = CloudSavedGames.getInstance ().GetInt ("dogfightSkirmishStars", 0);
			if(stars>=70)
			{
				CloudSavedGames.getInstance().SetInt("dogfightSkirmishStars",170);
			}
			else if(stars>=20)
			{
				CloudSavedGames.getInstance().SetInt("dogfightSkirmishStars",70);
			}
			else if(stars>=0)
			{
				CloudSavedGames.getInstance().SetInt("dogfightSkirmishStars",20);
			}
		} else {
			int stars = CloudSavedGames.getInstance ().GetInt ("skirmishStars", 0);
			if(stars>=380)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",530);
			}
			else if(stars>=280)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",380);
			}
			else if(stars>=210)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",280);
			}
			else if(stars>=150)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",210);
			}
			else if(stars>=100)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",150);
			}
			else if(stars>=60)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",100);
			}
			else if(stars>=30)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",60);
			}
			else if(stars>=10)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",30);
			}
			else if(stars>=0)
			{
				CloudSavedGames.getInstance().SetInt("skirmishStars",10);
			}
		}
	}
}
