/*
 * The achievements reward popup of the battle scenes: AchievementsRewardSystem on the canvas with its panel
 * (icon, name, reward text and the OK button that calls OK_Reward), hidden until a reward arrives.
 */
using UnityEngine;
using static SceneParts;

public static class AchievementsPopup
{
    public static void Build(GameObject canvas)
    {
        AchievementsRewardSystem ars = canvas.AddComponent<AchievementsRewardSystem>();
        ars.achievePanel = Panel("achievePanel", canvas);
        ars.achieveIcon = Image("icon", ars.achievePanel);
        ars.achieveName = Label("name", ars.achievePanel).gameObject;
        ars.achieveReward = Label("reward", ars.achievePanel).gameObject;
        Btn("ok", ars.achievePanel, "OK", ars.OK_Reward);
        ars.achievePanel.SetActive(false);
    }
}
