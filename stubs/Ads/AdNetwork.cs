// Stands in for the ad network SDK (AdMob) behind MIVEFEN.Ads: every ad unit loads at once, an
// interstitial reports shown, a rewarded video closes on the next frame as watched to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdNetwork
{
    static readonly HashSet<string> loaded = new HashSet<string>();

    public static void Init(params string[] unitIds)
    {
        loaded.UnionWith(unitIds);
        Debug.Log("AdNetwork: initialised with units " + string.Join(", ", unitIds));
    }

    public static bool IsLoaded(string unitId)
    {
        return loaded.Contains(unitId);
    }

    public static bool ShowInterstitial(string unitId)
    {
        return loaded.Contains(unitId);
    }

    public static void ShowRewardedVideo(string unitId, Action<bool> closed)
    {
        Host.Later(() => closed(loaded.Contains(unitId)));
    }
}
