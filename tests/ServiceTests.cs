/*
 * Drives the game through a GameSession's text commands ("tap", "wait", "frames") and checks the
 * screen text and log each Run returns, along with what the purchase, ad and score-service classes
 * recorded. Each test boots its own session and sets any failure switch (Offline, NoFill, an
 * approval) before acting. The helpers share one pattern: step one frame at a time until a game
 * state is reached or a cap runs out, then assert that state, so a stuck game fails with a message
 * instead of hanging. Popup texts are built from the localized strings of the active language.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>
/// Purchases, ads and the score service through their stand-ins (stubs/OnePF.cs, Heyzap.cs,
/// Social.cs, GooglePlayGames.cs, Android.cs), played through the host. UnityHost.Reset, run by
/// every GameSession, resets the stand-ins, so their settings are set after the session opens.
/// </summary>
[Collection("Unity")]
public class ServiceTests
{
    /// <summary>
    /// Picks the entry for the current language index and turns line breaks into spaces, so
    /// multi-line strings fit the one-line caption and message fields that Popup builds.
    /// </summary>
    private static string T(string[] aTexts) => aTexts[clGameData.pLocalization.pLanguageIdx].Replace("\n", " ");

    /// <summary>
    /// Reproduces the two lines a popup leaves in the screen dump, caption first and message
    /// second. A test can then search for the whole popup as one substring and compare its position
    /// with another popup's.
    /// </summary>
    private static string Popup(string aCaption, string aMessage) => "Text TxtCaption: " + aCaption + System.Environment.NewLine + "Text TxtMessage: " + aMessage;

    /// <summary>
    /// An optional save directory lets a second boot read what the first one wrote. The wait lets
    /// loading finish, so the main menu is up before a test acts.
    /// </summary>
    private static GameSession Boot(string aSaveDir = null)
    {
        var lSession = new GameSession(aSaveDir);
        lSession.Run("wait 3");
        return lSession;
    }

    /// <summary>
    /// True only when an object of that name exists and is active in the hierarchy, so a disabled
    /// button counts as not shown.
    /// </summary>
    private static bool Shows(string aName) => UnityHost.SceneObjects.Any(g => g.name == aName && g.activeInHierarchy);

    /// <summary>
    /// Any looping AudioSource that is playing counts as music. A paused source fails isPlaying,
    /// which is how the video test sees the music stop.
    /// </summary>
    private static bool MusicPlaying => UnityHost.SceneObjects.Any(g => g.GetComponent<AudioSource>() is AudioSource s && s.loop && s.isPlaying);

    /// <summary>Starts a run with the commands given and plays it until the ball crashes.</summary>
    private static void PlayToCrash(GameSession aSession, params string[] aStart)
    {
        aSession.Run(aStart);
        // The run flag may turn on a few frames after the tap, so single frames are stepped, at
        // most 300. The asserts turn a run that never starts, or never ends within 3600 frames,
        // into a failure with a message.
        for (int i = 0; i < 300 && !clGameData.pGame.pRunning; i++) aSession.Run("frames 1");
        Assert.True(clGameData.pGame.pRunning, "no run started");
        for (int i = 0; i < 3600 && clGameData.pGame.pRunning; i++) aSession.Run("frames 1");
        Assert.False(clGameData.pGame.pRunning, "the ball never crashed");
    }

    private static void PlayFirstRunToGameOver(GameSession aSession)
    {
        PlayToCrash(aSession, "tap BtnPlay", "wait 1", "tap BtnGoGame");
        WaitForGameOverScreen(aSession);
    }

    private static void WaitForGameOverScreen(GameSession aSession)
    {
        // The game-over screen can appear many frames after the crash, since an interstitial may
        // come first. The active sub-menu is polled for up to 300 frames, then the wait lets the
        // screen settle before buttons are tapped.
        for (int i = 0; i < 300 && !(clMenuManager.GetInstance().pSubMenu is clSubGameOver); i++) aSession.Run("frames 1");
        Assert.IsType<clSubGameOver>(clMenuManager.GetInstance().pSubMenu);
        aSession.Run("wait 1");
    }

    [Fact]
    public void NoAdsWaitsForTheStoreThenFailsUnpaidAndOfflineNoPurchaseStarts()
    {
        using var lSession = Boot();
        string lWait = Popup(T(clLocStrings.cLST_POPUP_TITLE_PLEASE_WAIT), T(clLocStrings.cLST_POPUP_MSG_CONNECTING_TO_THE_STORE));
        string lFailed = Popup(T(clLocStrings.cLST_POPUP_TITLE_ERROR), T(clLocStrings.cLST_POPUP_MSG_TRANSACTION_FAILED));

        // The store answers on the frame after the call, when the wait popup is already up.
        string lScreen = lSession.Run("tap BtnNoAds");
        // The tap sends exactly one purchase request, for the no-ads SKU. It fails because no
        // approval was set.
        Assert.Equal(new[] { "com.telbetor.slowdown.noads" }, OpenIAB.PurchaseRequests);
        // Checking IndexOf >= 0 first matters: a missing wait popup would give -1 and would pass a
        // bare less-than against the failure popup's index.
        Assert.True(lScreen.IndexOf(lWait) >= 0 && lScreen.IndexOf(lWait) < lScreen.IndexOf(lFailed), lScreen);
        lScreen = lSession.Run("frames 1");
        Assert.DoesNotContain(lWait, lScreen);
        Assert.Contains(lFailed, lScreen);
        // No "inexistent popup" line in the log shows that the failure path closed a wait popup
        // that was still there.
        Assert.DoesNotContain("inexistent popup", lSession.Log.ToString());
        Assert.True(Shows("BtnNoAds"));
        Assert.False(clGameRefs.pProfileManager.mGetNoAds());

        // BtnPopupA dismisses the failure popup. Offline, the next tap is refused before reaching
        // the store: a try-again popup appears, no wait popup, and the request list still holds
        // only the first request.
        AndroidStandIn.Offline = true;
        lScreen = lSession.Run("tap BtnPopupA", "tap BtnNoAds", "frames 1");
        Assert.Contains(Popup(T(clLocStrings.cLST_POPUP_TITLE_ERROR), T(clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER)), lScreen);
        Assert.DoesNotContain(lWait, lScreen);
        Assert.Single(OpenIAB.PurchaseRequests);
    }

    [Fact]
    public void AnApprovedNoAdsPurchaseRemovesTheButtonAndEveryAdForGood()
    {
        // A fresh temporary directory lets both boots share one save while keeping it apart from
        // other tests.
        string lSaveDir = Directory.CreateTempSubdirectory("game").FullName;
        using (var lSession = Boot(lSaveDir))
        {
            // Approves only the next request, so the purchase started by the tap succeeds.
            OpenIAB.TestApproveNextPurchase();
            lSession.Run("tap BtnNoAds", "frames 1");
            Assert.False(Shows("BtnNoAds"));
            Assert.True(clGameRefs.pProfileManager.mGetNoAds());

            HeyzapAds.Shown.Clear();
            // In a profile with ads, five evaluations reach the interstitial turn ("...VI" in the
            // counting test), yet with no-ads none is requested.
            for (int i = 0; i < 5; i++) clGameRefs.pAdManager.mAvaliate();
            Assert.False(clGameRefs.pAdManager.pRequest.pInterstitial);
            // Shown was cleared first, so the boot banner doesn't count. With no-ads bought, even
            // a running game shows no banner and no ad.
            lSession.Run("tap BtnPlay", "wait 1", "tap BtnGoGame", "wait 1");
            Assert.True(clGameData.pGame.pRunning);
            Assert.False(HZBannerAd.Showing);
            Assert.Empty(HeyzapAds.Shown);
        }

        // A new boot has no store purchase to reapply: the profile alone keeps the button away.
        using (var lSession = Boot(lSaveDir))
        {
            Assert.False(Shows("BtnNoAds"));
            Assert.False(HZBannerAd.Showing);
            Assert.Empty(HeyzapAds.Shown);
        }
    }

    [Fact]
    public void RestoreFindsNothingAndSaysTheTransactionsAreRestored()
    {
        using var lSession = Boot();
        string lWait = Popup(T(clLocStrings.cLST_POPUP_TITLE_PLEASE_WAIT), T(clLocStrings.cLST_POPUP_MSG_CONNECTING_TO_THE_STORE));
        string lRestored = Popup(T(clLocStrings.cLST_POPUP_TITLE_ALERT), T(clLocStrings.cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED));

        // Restore is reached through the options menu. As with buying, the wait popup comes before
        // the result popup in the same dump.
        string lScreen = lSession.Run("tap BtnOptions", "wait 1", "tap BtnRestorePurchases");
        Assert.True(lScreen.IndexOf(lWait) >= 0 && lScreen.IndexOf(lWait) < lScreen.IndexOf(lRestored), lScreen);
        lScreen = lSession.Run("frames 1");
        Assert.DoesNotContain(lWait, lScreen);
        Assert.Contains(lRestored, lScreen);
        // Nothing is owned, so restore reports success but reapplies nothing, and the no-ads flag
        // stays off.
        Assert.Contains("OpenIAB (stand-in): restore, nothing owned", lSession.Log.ToString());
        Assert.False(clGameRefs.pProfileManager.mGetNoAds());
    }

    [Fact]
    public void TheBannerShowsInRunsAndEveryFifthGameOverAnInterstitialComesFirstIfOneCanBeFetched()
    {
        using (var lSession = Boot())
        {
            // Shown at boot, hidden as soon as it has loaded, since no run is going.
            Assert.Equal(new[] { "banner:bottom" }, HeyzapAds.Shown);
            Assert.False(HZBannerAd.Showing);

            // Four evaluations beforehand make this run's game over the fifth, the interstitial's
            // turn in the cycle "...VI".
            for (int i = 0; i < 4; i++) clGameRefs.pAdManager.mAvaliate();
            PlayToCrash(lSession, "tap BtnPlay", "wait 1", "tap BtnGoGame");
            Assert.True(HZBannerAd.Showing);
            // Polls up to 120 frames for the interstitial. On the frame after, no sub-menu is
            // active, so the game-over screen comes only after the ad.
            for (int i = 0; i < 120 && !HeyzapAds.Shown.Contains("interstitial:default"); i++) lSession.Run("frames 1");
            Assert.Contains("interstitial:default", HeyzapAds.Shown);
            lSession.Run("frames 1");
            Assert.Null(clMenuManager.GetInstance().pSubMenu);
            WaitForGameOverScreen(lSession);

            // Back on the main menu, the banner is hidden again.
            lSession.Run("tap BtnMenu", "wait 2");
            Assert.IsType<clSubMain>(clMenuManager.GetInstance().pSubMenu);
            Assert.False(HZBannerAd.Showing);
        }

        using (var lSession = Boot())
        {
            // With no fill, the same fifth game over shows no interstitial, and
            // PlayFirstRunToGameOver still asserts that the game-over screen arrives.
            HeyzapAds.NoFill = true;
            for (int i = 0; i < 4; i++) clGameRefs.pAdManager.mAvaliate();
            PlayFirstRunToGameOver(lSession);
            Assert.DoesNotContain("interstitial:default", HeyzapAds.Shown);
        }
    }

    [Fact]
    public void AFreeVideoAddsTenSavedStarsAndAFailedOneSaysSo()
    {
        using var lSession = Boot();
        // Three evaluations make this run's game over the fourth, the video turn, so BtnFreeCoins
        // is offered.
        for (int i = 0; i < 3; i++) clGameRefs.pAdManager.mAvaliate();
        PlayFirstRunToGameOver(lSession);
        Assert.True(Shows("BtnFreeCoins"));
        int lStars = clGameRefs.pProfileManager.mGetShopStars();

        // Fetched on the tap's frame; shown (the music paused), then hidden and completed.
        lSession.Run("tap BtnFreeCoins");
        Assert.Contains("incentivized:default", HeyzapAds.Shown);
        // The music is still on during the tap's frame. It stops on the next frame while the video
        // shows and resumes once the video completes.
        Assert.True(MusicPlaying);
        lSession.Run("frames 1");
        Assert.False(MusicPlaying);
        string lScreen = lSession.Run("frames 1", "frames 1");
        Assert.True(MusicPlaying);
        Assert.Contains("Popup: PopupEarnedStars(Clone)", lScreen);
        // The popup shows the reward constant, and the balance rises by ten.
        Assert.Contains("+" + clSubGameOver.cVIDEO_REWARD_STAR_AMOUNT, lScreen);
        Assert.Equal(lStars + 10, clGameRefs.pProfileManager.mGetShopStars());
        // Reloading the profile from storage gives the same total, so the reward was saved and not
        // only held in memory.
        Assert.True(clGameRefs.pProfileManager.mLoadData());
        Assert.Equal(lStars + 10, clGameRefs.pProfileManager.mGetShopStars());

        // The finished video restarted the counts: three more game overs and the next offers one.
        HeyzapAds.NoFill = true;
        for (int i = 0; i < 3; i++) clGameRefs.pAdManager.mAvaliate();
        // BtnPopupA closes the reward popup, and BtnTryAgain starts the next run straight from the
        // game-over screen.
        PlayToCrash(lSession, "tap BtnPopupA", "tap BtnTryAgain");
        WaitForGameOverScreen(lSession);
        lStars = clGameRefs.pProfileManager.mGetShopStars();
        // NoFill makes the fetch fail, so the tap gives an oops popup and the star balance stays
        // unchanged.
        lScreen = lSession.Run("tap BtnFreeCoins", "frames 1");
        Assert.Contains(Popup(T(clLocStrings.cLST_POPUP_TITLE_OOPS), T(clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER)), lScreen);
        Assert.Equal(lStars, clGameRefs.pProfileManager.mGetShopStars());
    }

    [Fact]
    public void TheScoreServiceAnswersTheBootSignInAndTheLeaderboardButtonAsksToSignInAgain()
    {
        using var lSession = Boot();
        const string cSignIn = "PlayGamesPlatform (stand-in): sign-in requested, no account here, answering false";
        // The loader went on past its wait for the sign-in answer: the menu is up.
        Assert.Single(lSession.Log.ToString().Split('\n'), l => l.Trim() == cSignIn);
        Assert.IsType<clSubMain>(clMenuManager.GetInstance().pSubMenu);

        // Scores go out only while signed in, and the leaderboard first needs a sign-in.
        PlayFirstRunToGameOver(lSession);
        // Without a sign-in, the finished run reports no score.
        Assert.Empty(Social.ReportedScores);
        lSession.Run("tap BtnLeaderboard");
        string lLog = lSession.Log.ToString();
        // The leaderboard tap asks for a sign-in again (the second line), and since that is
        // refused, the leaderboard UI is never asked for.
        Assert.Equal(2, lLog.Split('\n').Count(l => l.Trim() == cSignIn));
        Assert.DoesNotContain("leaderboard UI asked for", lLog);
    }

    [Fact]
    public void RateOpensTheStorePageAndIsKeptAndLikeCallsThePlugin()
    {
        using var lSession = Boot();
        lSession.Run("tap BtnRate", "tap BtnLike");
        string lLog = lSession.Log.ToString();
        // Rate opens the store page by its market URL. Like goes through the Android plugin and is
        // matched only by its class and method prefix.
        Assert.Contains("OpenURL: market://details?id=com.telbetor.slowdown", lLog);
        Assert.Contains(AndroidStandIn.Calls, c => c.StartsWith("com.cyvivel.unityandroidtools.AndroidTools.mCallTelbetorFacebook("));
        // Reloading from storage shows the rate flag was written to the save.
        Assert.True(clGameRefs.pProfileManager.mLoadData());
        Assert.True(clGameRefs.pProfileManager.mGetRateReview());
    }

    [Fact]
    public void OnlyTheLifetimeNoAdsProductIsBoughtAndEachAnswerReachesTheCallbackOnceAndClosesTheWait()
    {
        using var lSession = Boot();
        var lResults = new List<(int, int, int)>();
        // Records every answer as (result, category, product), so both the number of answers and
        // their order can be checked.
        void Buy(int aCategory, int aProduct) => clGameRefs.pIAPManager.mPurchaseProduct(aCategory, aProduct, (r, c, p) => lResults.Add((r, c, p)));
        const int cLife = clIAPManager.cSHOP_CATEGORY_LIFETIME, cNoAds = clIAPManager.cSHOP_PRODUCT_NOADS;

        // Consumables and unknown products map to no SKU: nothing starts, nothing answers.
        Buy(clIAPManager.cSHOP_CATEGORY_CONSUMABLES, cNoAds);
        Buy(cLife, cNoAds + 1);
        // Two frames give any delayed answer time to arrive, and none does.
        Assert.DoesNotContain("Popup:", lSession.Run("frames 2"));
        Assert.Empty(OpenIAB.PurchaseRequests);
        Assert.Empty(lResults);

        // The first lifetime no-ads purchase fails because nothing is approved, and the second
        // succeeds. Called directly, mPurchaseProduct shows no popup of its own.
        Buy(cLife, cNoAds);
        Assert.DoesNotContain("Popup:", lSession.Run("frames 2"));
        OpenIAB.TestApproveNextPurchase();
        Buy(cLife, cNoAds);
        Assert.DoesNotContain("Popup:", lSession.Run("frames 2"));
        Assert.Equal(new[] { "com.telbetor.slowdown.noads", "com.telbetor.slowdown.noads" }, OpenIAB.PurchaseRequests);
        // Each request gets exactly one answer, in order: failed, then OK, each carrying the
        // category and product it was asked with.
        Assert.Equal(new[] { (clIAPManager.cRESULT_FAILED, cLife, cNoAds), (clIAPManager.cRESULT_OK, cLife, cNoAds) }, lResults);
        Assert.True(clGameRefs.pProfileManager.mGetNoAds());
        Assert.DoesNotContain("inexistent popup", lSession.Log.ToString());
    }

    [Fact]
    public void RunsOfferAVideoEveryFourthAndAnInterstitialEveryFifthAndAWatchedVideoRestartsTheCount()
    {
        using var lSession = Boot();
        var lAds = clGameRefs.pAdManager;
        string Count(int aRuns)
        {
            string lOffers = string.Empty;
            for (int i = 0; i < aRuns; i++)
            {
                lAds.mAvaliate();
                lOffers += lAds.pEnableVideo ? "V" : lAds.pRequest.pInterstitial ? "I" : ".";
            }
            return lOffers;
        }

        Assert.Equal("...VI...VI", Count(10));
        // The next two evaluations stay plain, continuing the cycle.
        Assert.Equal("..", Count(2));
        // Requesting the video, letting a frame deliver it, then showing it and letting it finish
        // restarts the counts. The video is then offered on the second evaluation and the
        // interstitial on the fifth.
        lAds.mRequestVideo();
        lSession.Run("frames 1");
        lAds.mShowVideo();
        lSession.Run("frames 2");
        Assert.Equal(".V..I", Count(5));
    }
}
