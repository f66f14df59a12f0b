// Stand-in for the IronSource ads SDK (SDK absent; its types live in the global namespace): rewarded video only.
// init/validateIntegration/onApplicationPause do nothing; a video is available once init was called, and
// showRewardedVideo raises onRewardedVideoAdRewardedEvent at once, as if the video was watched to the end.
// (IronSourceBannerPosition and IronSourceBannerSize are the game's own, in src/.)
using System;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
}

public class IronSourcePlacement { }

public class IronSource
{
    static readonly IronSource s_agent = new IronSource();
    bool m_initialized;
    public static IronSource Agent => s_agent;

    public void init(string appKey, params string[] adUnits) { m_initialized = true; }
    public void validateIntegration() { }
    public void onApplicationPause(bool isPaused) { }
    public bool isRewardedVideoAvailable() => m_initialized;
    public void showRewardedVideo()
    {
        if (!m_initialized) return;
        IronSourceEvents.RaiseWatched(new IronSourcePlacement());
    }
    internal static void ResetStandIn() { s_agent.m_initialized = false; IronSourceEvents.ClearCallbacks(); }
}

public class IronSourceEvents : MonoBehaviour
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

    internal static void RaiseWatched(IronSourcePlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
    }

    /// <summary>Drops the subscribers of onRewardedVideoAdRewardedEvent.</summary>
    public static void ClearCallbacks()
    {
        onRewardedVideoAdRewardedEvent = null;
    }
}
