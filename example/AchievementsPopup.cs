/*
 * The achievements reward popup of the battle scenes: AchievementsRewardSystem on the canvas with its panel
 * (icon, name, reward text and the OK button that calls OK_Reward), hidden until a reward arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public static class AchievementsPopup
{
    public static void Build(GameObject canvas)
    {
        AchievementsRewardSystem ars = canvas.AddComponent<AchievementsRewardSystem>();
        ars.achievePanel = Panel("achievePanel", canvas);
        ars.achieveIcon = Panel("icon", ars.achievePanel);
        ars.achieveIcon.AddComponent<Image>();
        ars.achieveName = Panel("name", ars.achievePanel);
        ars.achieveName.AddComponent<Text>();
        ars.achieveReward = Panel("reward", ars.achievePanel);
        ars.achieveReward.AddComponent<Text>();
        GameObject ok = Panel("ok", ars.achievePanel);
        ok.AddComponent<Image>();
        ok.AddComponent<Button>().onClick.AddListener(ars.OK_Reward);
        Panel("label", ok).AddComponent<Text>().text = "OK";
        ars.achievePanel.SetActive(false);
    }

    static GameObject Panel(string name, GameObject parent)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        return g;
    }
}
