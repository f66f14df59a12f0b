/*
 * Fills the skirmish rank panel from the saved dogfight skirmish star count: the rank icon and
 * name, progress toward the next rank, the ship that rank unlocks and the ships available. The
 * static methods work through the instance registered in Start, so they do nothing before a
 * controller has started. The rank found is also stored in States.dogfightSkirmCurRankId.
 */
using UnityEngine;
using UnityEngine.UI;

public class DogfightSkirmishController : MonoBehaviour {
	public GameObject skirmishPanel;
	public GameObject rank_img;
	public GameObject rankName;
	public GameObject progress_bar_unit;
	public GameObject progress_bar_text;
	public GameObject nextShipLabel;
	public GameObject availableShipsText;

	public static DogfightSkirmishController instance = null;

	/// <summary>
	/// These are static so the static methods can share them; they hold only the values from the
	/// last call.
	/// </summary>
	static DogfightSkirmishStorage.RankData skirmRank;
	static int stars;
	static int curRankId;

	void Start () {
		instance = this;
		// When States.returnToSkirmish is set, the main menu is hidden and the panel opens
		// straight away.
		if (States.returnToSkirmish) {
			MainMenuStarter.getInstance().mainMenu.SetActive(false);
				enableSkirmishMode();
		}
	}


	public static void enableSkirmishMode(){
		DogfightSkirmishStorage.getInstance ();
		if (instance != null && instance.skirmishPanel != null) {
			stars = CloudSavedGames.getInstance().GetInt("dogfightSkirmishStars",0);
			// Below the threshold of rank index 4 there is a next rank to show progress toward; at
			// or above it, the top-rank branch runs.
			if(stars < DogfightSkirmishStorage.StaticData.ranks[4].starsToEarn)
			{
				curRankId = 0;
				skirmRank = DogfightSkirmishStorage.StaticData.ranks[curRankId];
				// The loop stops on the first rank whose threshold exceeds the stars, and the
				// decrement then steps back to the rank reached. For example, with thresholds 0,
				// 20 and 70 and 30 stars, the loop stops at index 2 and the current rank is 1.
				while(stars >= skirmRank.starsToEarn)
				{
					curRankId++;
					skirmRank = DogfightSkirmishStorage.StaticData.ranks[curRankId];
				}
				curRankId--;
				States.dogfightSkirmCurRankId = curRankId;

				if(instance.rank_img != null){
					instance.rank_img.GetComponent<Image>().overrideSprite = Templates.getInstance().getRank(DogfightSkirmishStorage.StaticData.ranks[curRankId].rankId).img;
				}
				if(instance.rankName != null){
					instance.rankName.GetComponent<Text>().text = "<color=\"cyan\">"+Templates.getInstance().getRank(DogfightSkirmishStorage.StaticData.ranks[curRankId].rankId).name+"</color>";
				}
				
				// From here on, curRankId indexes the next rank and curRankId-1 the current one.
				curRankId++;
				
				if(instance.progress_bar_text != null){
					// Progress counts within the current rank only: with thresholds 20 and 70 and
					// 30 stars, the text reads "10 / 50" and the bar size is 0.2.
					instance.progress_bar_text.GetComponent<Text>().text = (stars - DogfightSkirmishStorage.StaticData.ranks[curRankId-1].starsToEarn).ToString()+" / "+(DogfightSkirmishStorage.StaticData.ranks[curRankId].starsToEarn - DogfightSkirmishStorage.StaticData.ranks[curRankId-1].starsToEarn).ToString();
				}
				if(instance.progress_bar_unit != null){
					instance.progress_bar_unit.GetComponent<Scrollbar>().size = (float)(stars - DogfightSkirmishStorage.StaticData.ranks[curRankId-1].starsToEarn) / (float)(DogfightSkirmishStorage.StaticData.ranks[curRankId].starsToEarn - DogfightSkirmishStorage.StaticData.ranks[curRankId-1].starsToEarn);
				}
				if(instance.nextShipLabel != null){
					instance.nextShipLabel.GetComponent<Text>().text = "Next rank unlocks:\n<color=\"lightblue\">"+DogfightSkirmishStorage.StaticData.ships[DogfightSkirmishStorage.StaticData.ranks[curRankId].shipUnlocked].name+"</color>";
				}
				if(instance.availableShipsText != null){
					instance.availableShipsText.GetComponent<Text>().text = DogfightSkirmishStorage.getInstance().getAvailableShipsString(curRankId);
				}
			}
			else
			{
				States.dogfightSkirmCurRankId = 4;
				
				if(instance.progress_bar_text != null){
					// At the top rank only the stars beyond its threshold are shown, with a full
					// bar and the next-ship label hidden.
					instance.progress_bar_text.GetComponent<Text>().text = ((float)stars - (float)DogfightSkirmishStorage.StaticData.ranks[4].starsToEarn).ToString();
				}
				if(instance.progress_bar_unit != null){
					instance.progress_bar_unit.GetComponent<Scrollbar>().size = 1f;
				}
				if(instance.nextShipLabel != null){
					instance.nextShipLabel.SetActive(false);
				}
				if(instance.rank_img != null){
					instance.rank_img.GetComponent<Image>().overrideSprite = Templates.getInstance().getRank(DogfightSkirmishStorage.StaticData.ranks[4].rankId).img;
				}
				if(instance.rankName != null){
					instance.rankName.GetComponent<Text>().text = "<color=\"cyan\">"+Templates.getInstance().getRank(DogfightSkirmishStorage.StaticData.ranks[4].rankId).name+"</color>";
				}
				
				if(instance.availableShipsText != null){
					// Passes index 5 as the rank, one past the top rank index 4.
					instance.availableShipsText.GetComponent<Text>().text = DogfightSkirmishStorage.getInstance().getAvailableShipsString(5);
				}
			}
			instance.skirmishPanel.SetActive (true);
		}
	}

	public static void disableSkirmishMode(){

		if (instance != null && instance.skirmishPanel != null) {
			instance.skirmishPanel.SetActive (false);
		}
	}
}
