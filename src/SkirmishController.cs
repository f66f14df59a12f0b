/*
 * Drives the skirmish panel. It reads the saved star count, finds the reached rank from the rank
 * thresholds in SkirmishStorage, and fills in the rank image and name, the progress text and bar,
 * the next-unlock label and a list of ship entries. The static enable and disable methods reach
 * the scene object through the instance set in Start. Until Start has run they change no UI: they
 * only set InSkirm, and enable also calls SkirmishStorage.getInstance(). Start re-enters the mode
 * by itself when States.returnToSkirmish is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkirmishController : MonoBehaviour {

    /// <summary>
    /// Set in Start and read by the static methods; stays null until Start runs.
    /// </summary>
    public static SkirmishController instance = null;
    public  GameObject skirmishPanel;
    
    
    public  GameObject rank_img;
    
    public GameObject rankName;

    public GameObject progress_bar_unit;
    public GameObject progress_bar_text;
    public GameObject nextShipLabel;

    public GameObject availableShipsContainer;
    public Scrollbar Bar;

    /// <summary>
    /// Static working state written by enableSkirmishMode on each call and shared across every
    /// instance.
    /// </summary>
    private static SkirmishStorage.RankData skirmRank;

    private static int stars;
    private static int curRankId;

    private GameObject _ship_cont;
    private SkirmishAvailableShipController _ship_cont_script;
    public static bool InSkirm = false;

    // Use this for initialization
    void Start () {
        instance = this;
        if (States.returnToSkirmish)
        {
            States.skirmishDogfight = false;
            MainMenuStarter.getInstance().mainMenu.SetActive(false);
            enableSkirmishMode();
        }
    }
	
    /// <summary>
    /// Rebuilds the ship list from scratch by destroying the current children first, so repeated
    /// calls never stack up duplicate entries.
    /// </summary>
    private void FillShipsContainer(int rank)
    {
        foreach(Transform child in availableShipsContainer.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (SkirmishStorage.ShipData ship in SkirmishStorage.StaticData.ships)
        {
            _ship_cont = Instantiate(SkirmishStorage.StaticData.AvailableSkirmishContainerPrefab, availableShipsContainer.transform);
            _ship_cont_script = _ship_cont.GetComponent<SkirmishAvailableShipController>();
            _ship_cont_script.ShipTemp = ship;
            // A ship is unlocked when the given rank index is at least its NeededRankID; for
            // example, rank 3 unlocks a ship needing 3 but not one needing 4.
            _ship_cont_script.AvailableStatus = rank >= ship.NeededRankID ? ShipAvailableStatus.Available : ShipAvailableStatus.Locked;
            _ship_cont_script.bar = Bar;
        }
    }

    public static void enableSkirmishMode()
    {
        InSkirm = true;
        // Called before any StaticData access below.
        SkirmishStorage.getInstance();
        
        if (instance != null && instance.skirmishPanel != null)
        {
            stars = CloudSavedGames.getInstance().GetInt("skirmishStars", 0);
            // Index 12 is treated as the top rank: below its threshold the player is still
            // climbing, otherwise the else branch shows the maxed state.
            if (stars < SkirmishStorage.StaticData.ranks[12].starsToEarn)
            {
                curRankId = 0;
                skirmRank = SkirmishStorage.StaticData.ranks[curRankId];
                // This stops at the first rank whose threshold exceeds stars. The check above
                // guarantees it stops by index 12. With thresholds 0, 10, 25 and 12 stars, it
                // stops at index 2.
                while (stars >= skirmRank.starsToEarn)
                {
                    curRankId++;
                    skirmRank = SkirmishStorage.StaticData.ranks[curRankId];
                }
                // Steps back to the last rank actually reached; in the example that is 1.
                curRankId--;
                States.skirmCurRankId = curRankId;

                if (instance.rank_img != null)
                {
                    instance.rank_img.GetComponent<Image>().overrideSprite = Templates.getInstance().getRank(SkirmishStorage.StaticData.ranks[curRankId].rankId).img;
                }

                if (instance.rankName != null) {
                    instance.rankName.GetComponent<Text>().text = "<color=\"cyan\">" + Templates.getInstance().getRank(SkirmishStorage.StaticData.ranks[curRankId].rankId).name + "</color>";
                }

                
                // curRankId now means the next rank, and curRankId - 1 the current one.
                curRankId += 1;
                if (instance.progress_bar_text != null) {
                    // Shows stars gained within the current band against the band's width; in the
                    // example (12-10) / (25-10) gives "2 / 15".
                    instance.progress_bar_text.GetComponent<Text>().text = (stars - SkirmishStorage.StaticData.ranks[curRankId - 1].starsToEarn).ToString() + " / " + (SkirmishStorage.StaticData.ranks[curRankId].starsToEarn - SkirmishStorage.StaticData.ranks[curRankId - 1].starsToEarn).ToString();
                }

                if (instance.progress_bar_unit != null) {
                    // The float cast keeps the division from truncating, so the example gives
                    // about 0.133 instead of 0.
                    instance.progress_bar_unit.GetComponent<Scrollbar>().size = ((float)stars - SkirmishStorage.StaticData.ranks[curRankId - 1].starsToEarn) / (SkirmishStorage.StaticData.ranks[curRankId].starsToEarn - SkirmishStorage.StaticData.ranks[curRankId - 1].starsToEarn);
                }

                if (instance.nextShipLabel != null)
                {
                    instance.nextShipLabel.GetComponent<Text>().text = "Next rank unlocks:\n<color=\"lightblue\">" + SkirmishStorage.StaticData.ranks[curRankId].ShipsUnlocked + "</color>";
                }
                if (instance.availableShipsContainer != null)
                {
                    instance.FillShipsContainer(curRankId - 1);
                }
            }
            else
            {
                // In the maxed state the text shows the star count above the threshold of the
                // second-to-last entry in ranks, and the bar stays full.
                States.skirmCurRankId = 12;
                if (instance.progress_bar_text != null)
                {
                    instance.progress_bar_text.GetComponent<Text>().text = (stars - SkirmishStorage.StaticData.ranks[SkirmishStorage.StaticData.ranks.Length - 2].starsToEarn).ToString();
                }

                if (instance.progress_bar_unit != null)
                {
                    instance.progress_bar_unit.GetComponent<Scrollbar>().size = 1;
                }

                if (instance.nextShipLabel != null)
                {
                    instance.nextShipLabel.SetActive(false);
                }


                if (instance.rank_img != null)
                {
                    instance.rank_img.GetComponent<Image>().overrideSprite = Templates.getInstance().getRank(SkirmishStorage.StaticData.ranks[12].rankId).img;
                }


                if (instance.rankName != null)
                {
                    instance.rankName.GetComponent<Text>().text = "<color=\"cyan\">" + Templates.getInstance().getRank(SkirmishStorage.StaticData.ranks[12].rankId).name + "</color>";
                }

                if (instance.availableShipsContainer != null)
                {
                    instance.FillShipsContainer(12);
                }
            }

            instance.skirmishPanel.SetActive(true);
            
          
        }
    }

    

    /// <summary>
    /// Only the panel is hidden; the static rank and star values keep their last computed state.
    /// </summary>
    public static void disableSkirmishMode()
    {
        InSkirm = false;
        if (instance != null && instance.skirmishPanel != null)
        {
            instance.skirmishPanel.SetActive(false);
        }
    }
    
}
