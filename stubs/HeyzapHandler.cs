// Stand-in for the rewarded-video ad service. It serves no real ads: a preloaded ad is "played" to
// its end at once. Each handler takes the ad's tag.
using System;

public class HeyzapHandler
{
    const string adTag = "default";

    public static HeyzapHandler Instance = new HeyzapHandler();

    bool loaded;
    Action<string> available;

    /// <summary>
    /// Tells its subscribers that an ad is loaded, and one that subscribes while an ad is loaded too.
    /// </summary>
    public event Action<string> OnRewardedVideoAdAvailable
    {
        add
        {
            available += value;
            if (loaded)
            {
                value(adTag);
            }
        }
        remove
        {
            available -= value;
        }
    }

    public event Action<string> OnRewardedVideoAdFetchFailed;
    public event Action<string> OnRewardedVideoAdResultComplete;
    public event Action<string> OnRewardedVideoAdResultIncomplete;

    public void PreloadRewardedVideoAd()
    {
        loaded = true;
        available?.Invoke(adTag);
    }

    /// <summary>
    /// Plays the loaded ad to its end, or reports it incomplete when none is loaded.
    /// </summary>
    public void ShowRewardedVideoAds()
    {
        if (loaded)
        {
            loaded = false;
            OnRewardedVideoAdResultComplete?.Invoke(adTag);
        }
        else
        {
            OnRewardedVideoAdResultIncomplete?.Invoke(adTag);
        }
    }
}
