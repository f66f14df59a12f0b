// Stand-in for the IronSource ads SDK (SDK absent; its types live in the global namespace): rewarded video only.
// init/validateIntegration/onApplicationPause do nothing; a video is available once init was called, and
// showRewardedVideo raises onRewardedVideoAdRewardedEvent at once, as if the video was watched to the end.
// (IronSourceBannerPosition and IronSourceBannerSize are the game's own, in src/.)
using System;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string OFFERWALL = "offerwall";
    public const string BANNER = "banner";
}

public class IronSourcePlacement
{
    readonly string m_name, m_rewardName; readonly int m_amount;
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount) { m_name = placementName; m_rewardName = rewardName; m_amount = rewardAmount; }
    public string getPlacementName() => m_name;
    public string getRewardName() => m_rewardName;
    public int getRewardAmount() => m_amount;
    public override string ToString() => m_name + " : " + m_rewardName + " : " + m_amount;
}

public class IronSourceError
{
    readonly int m_code; readonly string m_desc;
    public IronSourceError(int errorCode, string errorDescription) { m_code = errorCode; m_desc = errorDescription; }
    public int getCode() => m_code;
    public string getDescription() => m_desc;
    public int getErrorCode() => m_code;
    public override string ToString() => m_code + " : " + m_desc;
}

public class IronSource
{
    static readonly IronSource s_agent = new IronSource();
    bool m_initialized;
    public static IronSource Agent => s_agent;
    public static string pluginVersion() => "stand-in";
    public static string unityVersion() => "stand-in";

    public void init(string appKey) { m_initialized = true; }
    public void init(string appKey, params string[] adUnits) { m_initialized = true; }
    public void validateIntegration() { }
    public void onApplicationPause(bool isPaused) { }
    public void setUserId(string userId) { }
    public void shouldTrackNetworkState(bool track) { }
    public void setAdaptersDebug(bool enabled) { }
    public bool isRewardedVideoAvailable() => m_initialized;
    public bool isRewardedVideoPlacementCapped(string placementName) => false;
    public void showRewardedVideo() => showRewardedVideo("DefaultRewardedVideo");
    public void showRewardedVideo(string placementName)
    {
        if (!m_initialized)
        {
            IronSourceEvents.RaiseShowFailed(new IronSourceError(509, "Show Fail - No ads to show"));
            return;
        }
        IronSourceEvents.RaiseWatched(new IronSourcePlacement(placementName, "Virtual Item", 1));
    }
    public IronSourcePlacement getPlacementInfo(string placementName) => new IronSourcePlacement(placementName, "Virtual Item", 1);
    internal static void ResetStandIn() { s_agent.m_initialized = false; IronSourceEvents.ClearCallbacks(); }
}

public class IronSourceEvents : MonoBehaviour
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void RaiseWatched(IronSourcePlacement placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }
    internal static void RaiseShowFailed(IronSourceError e) => onRewardedVideoAdShowFailedEvent?.Invoke(e);

    /// <summary>Drops every subscriber of the events.</summary>
    public static void ClearCallbacks()
    {
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdOpenedEvent = null;
        onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdShowFailedEvent = null;
    }
}
