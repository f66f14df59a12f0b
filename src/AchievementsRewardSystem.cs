/*
 * Shows each achievement's reward popup once, using a saved per-achievement flag, and queues
 * achievements that arrive while a popup is open. processReward either shows the popup at once or
 * adds the achievement to the queue. OK_Reward closes the popup, restores time and shows the next
 * queued entry, and it clears States.processReward only when the queue is empty. Start must run
 * before any reward arrives, because it caches the Image and Text components.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AchievementsRewardSystem : MonoBehaviour {
    public static AchievementsRewardSystem Instance = null;
    
    public GameObject achievePanel;
    public GameObject achieveName;
    public GameObject achieveIcon;
    public GameObject achieveReward;

    private Image achieveImg;
    private Text achieveNameText;
    private Text achieveRewardText;

    public class Achieve{
        public Achieve(GoogleAchieves ach) {
            this.ach = ach;
        }

        public GoogleAchieves ach;
    }

    private ArrayList rewardQueue = new ArrayList();

	// Use this for initialization
	void Start () {
        Instance = this;
        achieveImg = achieveIcon.GetComponent<Image>();
        achieveNameText = achieveName.GetComponent<Text>();
        achieveRewardText = achieveReward.GetComponent<Text>();
        rewardQueue.Clear();
    }

    public void processReward(GoogleAchieves ach) {
        // States.processReward stays true while a popup is open, so later achievements wait in the
        // queue instead of overwriting the panel.
        if (States.processReward == true) {
            rewardQueue.Add(new Achieve(ach));
        } else {
            rewardThem(ach);
        }
    }

    private void rewardThem(GoogleAchieves ach) {
        // The saved flag reads 0 until the achievement is rewarded, so the stars are granted at
        // most once per achievement.
        
        if (CloudSavedGames.getInstance().GetInt("achieve" + (int)ach, 0) == 0) {
            States.processReward = true;
            States.inPauseMenu = true;
            States.gamePhaseGuiEnabled = false;
            
            achieveNameText.text = Templates.AchievementsNames.getName(ach);
            achieveImg.overrideSprite = Templates.AchievementsIcons.getIcon(ach);
            achieveRewardText.text = "<size=\"12\"><color=\"lightblue\">+" + Templates.AchievementsRewards.getReward(ach) + "</color> skirmish stars</size>";
            States.achieveStarsBoost += Templates.AchievementsRewards.getReward(ach);
            CloudSavedGames.getInstance().SetInt("achieve" + (int)ach, 1);
            // A timeScale of 0 freezes the battle until OK_Reward sets it back to 1.
            Time.timeScale = 0;
            achievePanel.SetActive(true);
        } else if (States.processReward) {
            // a queued achievement that was already rewarded: on to the next one
            OK_Reward();
        }
    }

    public void OK_Reward() {
        States.inPauseMenu = false;
        States.gamePhaseGuiEnabled = true;
        achievePanel.SetActive(false);
        Time.timeScale = 1;
        if (rewardQueue.Count > 0) {
            // Entries are taken from the front, so queued rewards appear in the order they
            // arrived.
            Achieve ach = ((Achieve)rewardQueue[0]);
            rewardQueue.RemoveAt(0);
            rewardThem(ach.ach);
        } else {
            States.processReward = false;
        }
    }
}
