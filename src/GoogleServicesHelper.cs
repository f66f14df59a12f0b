/*
 * Maps achievement and leaderboard enums to service IDs, reports progress to the games service,
 * and on a successful report hands the achievement to AchievementsRewardSystem for its in-game
 * reward. One-shot achievements go through AchieveComplete, which reports 100 percent with a
 * callback per achievement. Grim Reaper and Constellation are incremental: their callbacks also
 * keep a running count in CloudSavedGames, and the reward fires when that count reaches its
 * target. UpdateConstellation hands each request's increment to its own callback, so a second
 * call before the first answer does not change what the first one adds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public static class GoogleServicesHelper
{
 	/// <summary>
 	/// Any leaderboard without a case returns null, so the caller gets no ID rather than an error.
 	/// </summary>
 	public static string getLeaderboardCode(GoogleLeaderboards lead){
		switch (lead) {
		case GoogleLeaderboards.SKIRMISH_STARS:
				return "LEADERBOARD_ID_SKIRMISH_STARS";
		case  GoogleLeaderboards.SKIRMISH_WINSTREAK:
				return "LEADERBOARD_ID_SKIRMISH_WINSTREAK";
		default:
				return null;
		}
	}
	static int missionNum = -1;
	#region Callbacks

	/// <summary>
	/// Each callback below grants the reward only when the service reports success; a failed report
	/// leaves the reward ungranted.
	/// </summary>
	static void BAD_DAY_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.BAD_DAY);
		}
	}
	static void DOMINANT_STRATEGY_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.DOMINANT_STRATEGY);
		}
	}
	static void GRAND_ADMIRAL_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.GRAND_ADMIRAL);
		}
	}
	static void KILLSTREAK_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.KILLSTREAK);
		}
	}
	static void OL_GOOD_GAS_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.OL_GOOD_GAS);
		}
	}
	static void SMALL_AND_DEADLY_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.SMALL_AND_DEADLY);
		}
	}
	static void TACTICAL_GENIUS_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.TACTICAL_GENIUS);
		}
	}
	static void TECH_SUPREMACY_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.TECH_SUPREMACY);
		}
	}
	static void WASNT_ME_Callback(bool succ){
		if (succ) {
			AchievementsRewardSystem.Instance.processReward (GoogleAchieves.WASNT_ME);
		}
	}

	/// <summary>
	/// Mirrors the kill count in CloudSavedGames, and the count rises only when the increment
	/// succeeds.
	/// </summary>
	static void incrementGrimReqperCallback(bool f){
		if (f) {
			CloudSavedGames.getInstance ().SetInt ("processGrimReaper", CloudSavedGames.getInstance ().GetInt ("processGrimReaper",0) + 1);
			// Uses == rather than >=, so the reward is processed only on the call that lands
			// exactly on 500, and only while the value stored under "achieve" plus 6 is still
			// zero.
			if (CloudSavedGames.getInstance().GetInt("processGrimReaper",0) == 500 &&  CloudSavedGames.getInstance ().GetInt ("achieve"+6,0)==0) {
				AchievementsRewardSystem.Instance.processReward (GoogleAchieves.GRIM_REAPER);		
			}
		}
	}
	public static void IncrementGrimReaper(){
		// GrimReaperCounter is refreshed in the same call, whether or not the increment later
		// succeeds.
		PlayGamesPlatform.Instance.IncrementAchievement(GoogleServicesHelper.getAchieveCode(GoogleAchieves.GRIM_REAPER), 1, incrementGrimReqperCallback);
		GrimReaperCounter.updateGrimReaperCounter ();
	}

	static void UpdateConstellationCallback(bool f, int up){
		if (f) {
			CloudSavedGames.getInstance ().SetInt ("processConstellation", CloudSavedGames.getInstance ().GetInt ("processConstellation",0) + up);
			// A mission can add several stars at once, so the reward is processed once the count
			// reaches 90, while the value under "achieve" plus 3 is still zero.
			if (CloudSavedGames.getInstance().GetInt("processConstellation",0) >= 90 && CloudSavedGames.getInstance ().GetInt ("achieve"+3,0)==0) {
				AchievementsRewardSystem.Instance.processReward (GoogleAchieves.CONSTELLATION);		
			}
		}
	}
	/// <summary>
	/// Takes a mission number and its new star count, and increments Constellation by only the
	/// stars gained over the saved count. For example, saved 1 and new 3 give an increment of 2,
	/// while a new count at or below the saved one sends nothing. It does not save the new count
	/// itself, so it has to run before the caller stores the mission's stars, or the difference
	/// would be zero.
	/// </summary>
	public static void UpdateConstellation(int mission, int a){
		missionNum = mission;
		int star = CloudSavedGames.getInstance ().GetInt ("mission" + mission + "Stars", 0);
		int constUp = a - star;
		if (constUp > 0) {
			PlayGamesPlatform.Instance.IncrementAchievement(GoogleServicesHelper.getAchieveCode(GoogleAchieves.CONSTELLATION), constUp, f => UpdateConstellationCallback(f, constUp));
		}
	}

	#endregion

	/// <summary>
	/// Resolves the enum to its ID, then compares it with each one-shot achievement to pick the
	/// matching reward callback. CONSTELLATION and GRIM_REAPER have no branch here and do nothing,
	/// because they are raised through their own increment methods.
	/// </summary>
	public static void AchieveComplete(GoogleAchieves ach){
		string achieve = GoogleServicesHelper.getAchieveCode (ach);
		if (achieve == getAchieveCode (GoogleAchieves.BAD_DAY)) {
			Social.ReportProgress (achieve, 100.0f, BAD_DAY_Callback);
		} else if (achieve == getAchieveCode (GoogleAchieves.DOMINANT_STRATEGY)) {
			Social.ReportProgress (achieve, 100.0f, DOMINANT_STRATEGY_Callback);
		} else if (achieve == getAchieveCode (GoogleAchieves.GRAND_ADMIRAL)) {
			Social.ReportProgress (achieve, 100.0f, GRAND_ADMIRAL_Callback);
		} else if (achieve == getAchieveCode (GoogleAchieves.KILLSTREAK)) {
			Social.ReportProgress (achieve, 100.0f, KILLSTREAK_Callback);
		} else if (achieve == getAchieveCode (GoogleAchieves.OL_GOOD_GAS)) {
			Social.ReportProgress (achieve, 100.0f, OL_GOOD_GAS_Callback);
		} else if (achieve == getAchieveCode (GoogleAchieves.SMALL_AND_DEADLY)) {
			Social.ReportProgress (achieve, 100.0f, SMALL_AND_DEADLY_Callback);
		} else if (achieve == getAchieveCode (GoogleAchieves.TACTICAL_GENIUS)) {
			Social.ReportProgress (achieve, 100.0f, TACTICAL_GENIUS_Callback);
		} else if (achieve == getAchieveCode (GoogleAchieves.TECH_SUPREMACY)) {
			Social.ReportProgress (achieve, 100.0f, TECH_SUPREMACY_Callback);
		} else if (achieve == getAchieveCode (GoogleAchieves.WASNT_ME)) {
			Social.ReportProgress (achieve, 100.0f, WASNT_ME_Callback);
		}  
	}
	/// <summary>
	/// Converts an enum to its service ID; unlisted values give null.
	/// </summary>
	public static string getAchieveCode(GoogleAchieves ach){
		switch (ach) {
		case GoogleAchieves.BAD_DAY:
			return "ACHIEVEMENT_ID_BAD_DAY";
		case GoogleAchieves.CONSTELLATION:
			return "ACHIEVEMENT_ID_CONSTELLATION";
		case GoogleAchieves.DOMINANT_STRATEGY:
			return "ACHIEVEMENT_ID_DOMINANT_STRATEGY";
		case GoogleAchieves.GRAND_ADMIRAL:
			return "ACHIEVEMENT_ID_GRAND_ADMIRAL";
		case GoogleAchieves.GRIM_REAPER:
			return "ACHIEVEMENT_ID_GRIM_REAPER";
		case GoogleAchieves.KILLSTREAK:
			return "ACHIEVEMENT_ID_KILLSTREAK";
		case GoogleAchieves.OL_GOOD_GAS:
			return "ACHIEVEMENT_ID_OL_GOOD_GAS";
		case GoogleAchieves.SMALL_AND_DEADLY:
			return "ACHIEVEMENT_ID_SMALL_AND_DEADLY";
		case GoogleAchieves.TACTICAL_GENIUS:
			return "ACHIEVEMENT_ID_TACTICAL_GENIUS";
		case GoogleAchieves.TECH_SUPREMACY:
			return "ACHIEVEMENT_ID_TECH_SUPREMACY";
		case GoogleAchieves.WASNT_ME:
			return "ACHIEVEMENT_ID_WASNT_ME";
		default:
				return null;
		}
	}
	/// <summary>
	/// Does the reverse lookup by string comparison; any string that matches none of the IDs, null
	/// included, falls through to GRAND_ADMIRAL.
	/// </summary>
	public static GoogleAchieves getAchieveId(string ach){
		if (ach == getAchieveCode (GoogleAchieves.BAD_DAY)) {
			return GoogleAchieves.BAD_DAY;
		} else if (ach == getAchieveCode (GoogleAchieves.KILLSTREAK)) {
			return GoogleAchieves.KILLSTREAK;
		} else if (ach == getAchieveCode (GoogleAchieves.CONSTELLATION)) {
			return GoogleAchieves.CONSTELLATION;
		} else if (ach == getAchieveCode (GoogleAchieves.WASNT_ME)) {
			return GoogleAchieves.WASNT_ME;
		} else if (ach == getAchieveCode (GoogleAchieves.DOMINANT_STRATEGY)) {
			return GoogleAchieves.DOMINANT_STRATEGY;
		} else if (ach == getAchieveCode (GoogleAchieves.GRIM_REAPER)) {
			return GoogleAchieves.GRIM_REAPER;
		} else if (ach == getAchieveCode (GoogleAchieves.TACTICAL_GENIUS)) {
			return GoogleAchieves.TACTICAL_GENIUS;
		} else if (ach == getAchieveCode (GoogleAchieves.SMALL_AND_DEADLY)) {
			return GoogleAchieves.SMALL_AND_DEADLY;
		} else if (ach == getAchieveCode (GoogleAchieves.OL_GOOD_GAS)) {
			return GoogleAchieves.OL_GOOD_GAS;
		} else if (ach == getAchieveCode (GoogleAchieves.TECH_SUPREMACY)) {
			return GoogleAchieves.TECH_SUPREMACY;
		} else {
			return GoogleAchieves.GRAND_ADMIRAL;
		}
	}
}
