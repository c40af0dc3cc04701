// Stand-in for the Heyzap ads SDK (HeyzapAds, HZBannerAd, HZInterstitialAd, HZIncentivizedAd,
// global namespace), limited to what src/clAdManager.cs calls. It is a plain stand-in: there is
// no ad network, network access or account behind it; every ad is blank.
//
// Behaviour:
//   fetch(tag)   -> the ad for tag is available at once (isAvailable true); listener gets
//                   "available". With no fill, isAvailable stays false and it gets "fetch_failed".
//   show(tag)    -> if available: "show", then on the next frame "hide" (incentivized: "hide",
//                   "incentivized_result_complete"): the blank ad is up for one frame; it is
//                   used up. Not available: "failed".
//   banner show  -> "loaded", then "show" (if still shown); banner hide -> "hide" (if shown).
// Listener calls are NOT made inside the SDK call: they are queued and delivered on the next
// frame by the stand-ins' shared SdkEventPump (stubs/SdkEvents.cs), or whenever a host or test
// calls HeyzapAds.DeliverPendingEvents(). Events go to the listener set at delivery time.
//
// Settings and records (for hosts and tests):
//   HeyzapAds.NoFill   - fetches fail; defaults to environment variable GAME_ADS_NOFILL=1.
//   HeyzapAds.Shown    - every ad shown, in order: "banner:<position>", "interstitial:<tag>",
//                        "incentivized:<tag>". HZBannerAd.Showing - the banner is up.
//   HeyzapAds.DeliverPendingEvents(), HeyzapAds.ResetStandIn().
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
    public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;

    private static bool? noFill;
    private static readonly SdkEventQueue pending = new SdkEventQueue();

    /// <summary>Fetches answer "fetch_failed". Unset, it follows GAME_ADS_NOFILL=1.</summary>
    public static bool NoFill
    {
        get { return noFill ?? Environment.GetEnvironmentVariable("GAME_ADS_NOFILL") == "1"; }
        set { noFill = value; }
    }

    /// <summary>Every ad shown, in order.</summary>
    public static readonly List<string> Shown = new List<string>();

    public static void start(string publisherId, int flags)
    {
        Debug.Log("HeyzapAds (stand-in): start " + publisherId + " flags " + flags + ", no ad network behind it");
        SdkEventPump.Ensure();
    }

    public static void showMediationTestSuite()
    {
        Debug.Log("HeyzapAds (stand-in): mediation test suite requested, nothing to show");
    }

    /// <summary>Delivers the queued listener calls (including any they queue); returns how many.</summary>
    public static int DeliverPendingEvents() { return pending.Drain(); }

    /// <summary>Drops queued events, fetched ads, the record, banner state and the NoFill override.</summary>
    public static void ResetStandIn()
    {
        pending.Clear();
        Shown.Clear();
        noFill = null;
        HZBannerAd.Reset();
        HZInterstitialAd.ads.Reset();
        HZIncentivizedAd.ads.Reset();
    }

    internal static void Post(Action a) { pending.Post(a); }
}

/// <summary>Shared fetch/show logic of the full-screen ad kinds.</summary>
internal sealed class HZFullscreenAds
{
    private readonly string kind;
    private readonly Action<string, string> raise;
    private readonly HashSet<string> ready = new HashSet<string>();

    public HZFullscreenAds(string kind, Action<string, string> raise) { this.kind = kind; this.raise = raise; }

    public void Reset() { ready.Clear(); }

    public void Fetch(string tag)
    {
        tag = tag ?? "default";
        if (HeyzapAds.NoFill) { ready.Remove(tag); HeyzapAds.Post(() => raise("fetch_failed", tag)); }
        else { ready.Add(tag); HeyzapAds.Post(() => raise("available", tag)); }
    }

    public bool IsAvailable(string tag) { return !HeyzapAds.NoFill && ready.Contains(tag ?? "default"); }

    public void Show(string tag, bool incentivized)
    {
        tag = tag ?? "default";
        if (!IsAvailable(tag)) { HeyzapAds.Post(() => raise("failed", tag)); return; }
        ready.Remove(tag);
        HeyzapAds.Shown.Add(kind + ":" + tag);
        Debug.Log("HeyzapAds (stand-in): showing blank " + kind + " ad, tag " + tag);
        HeyzapAds.Post(() =>
        {
            raise("show", tag);
            HeyzapAds.Post(() => raise("hide", tag));
            if (incentivized) HeyzapAds.Post(() => raise("incentivized_result_complete", tag));
        });
    }
}

public static class HZBannerAd
{
    public delegate void AdDisplayListener(string adState, string adTag);

    public const string POSITION_BOTTOM = "bottom";

    private static AdDisplayListener listener;
    private static bool showing;

    public static void setDisplayListener(AdDisplayListener l) { listener = l; }

    /// <summary>Record for hosts and tests (not SDK API): the banner is up.</summary>
    public static bool Showing { get { return showing; } }

    public static void show(string position)
    {
        if (showing) return;
        showing = true;
        HeyzapAds.Shown.Add("banner:" + position);
        Debug.Log("HeyzapAds (stand-in): showing blank banner ad, " + position);
        HeyzapAds.Post(() => Raise("loaded"));
        HeyzapAds.Post(() => { if (showing) Raise("show"); });
    }

    public static void hide()
    {
        if (!showing) return;
        showing = false;
        Debug.Log("HeyzapAds (stand-in): banner hidden");
        HeyzapAds.Post(() => Raise("hide"));
    }

    internal static void Reset() { showing = false; }

    private static void Raise(string state) { if (listener != null) listener(state, "default"); }
}

public static class HZInterstitialAd
{
    public delegate void AdDisplayListener(string adState, string adTag);

    private static AdDisplayListener listener;
    internal static readonly HZFullscreenAds ads =
        new HZFullscreenAds("interstitial", (s, t) => { if (listener != null) listener(s, t); });

    public static void setDisplayListener(AdDisplayListener l) { listener = l; }
    public static void fetch(string tag) { ads.Fetch(tag); }
    public static bool isAvailable(string tag) { return ads.IsAvailable(tag); }
    public static void show(string tag) { ads.Show(tag, false); }
}

public static class HZIncentivizedAd
{
    public delegate void AdDisplayListener(string adState, string adTag);

    private static AdDisplayListener listener;
    internal static readonly HZFullscreenAds ads =
        new HZFullscreenAds("incentivized", (s, t) => { if (listener != null) listener(s, t); });

    public static void setDisplayListener(AdDisplayListener l) { listener = l; }
    public static void fetch(string tag) { ads.Fetch(tag); }
    public static bool isAvailable(string tag) { return ads.IsAvailable(tag); }
    public static void show(string tag) { ads.Show(tag, true); }
}
