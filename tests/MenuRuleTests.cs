/*
 * Drives booted game sessions through the host's taps, waits and frames, and reads or sets state
 * through the profile, menu manager, popup manager and game over statics that MenuTests exposes.
 * Each test boots its own session. The profile test disposes one session and boots a second on the
 * same save dir to read back only what was saved. The gift test changes statics that outlive a
 * session, so it restores them in a finally block.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuTests;

/// <summary>
/// The rules under the menus: the shop's prices and its not-enough-stars path, the profile's
/// random ball and file, the menu manager's requests, the popups' results and the gift's turns.
/// </summary>
[Collection("Unity")]
public class MenuRuleTests
{
    /// <summary>
    /// Flattens the shop's swipe blocks into their ball items in block order. The price test
    /// expects that order to run from product ID 0 up to the ball count.
    /// </summary>
    private static clSWBStoreProduct.clBlockItem[] ShopItems(clSubShop aShop) =>
        aShop.swipeControl.blocks.Cast<clSWBStoreProduct>().SelectMany(b => b.blockItem).ToArray();

    [Fact]
    public void ShopPricesEachLockedBallAndWithoutEnoughStarsNothingIsBought()
    {
        using var lSession = new GameSession();
        lSession.Run("wait 3");
        // One star short of the random unlock, so the unlock must stay disabled.
        Profile.mAddShopStars(clSubShop.cRANDOM_BALL_COST - 1);
        lSession.Run("tap BtnShop", "wait 1");
        var lShop = Assert.IsType<clSubShop>(Menu);

        var lItems = ShopItems(lShop);
        // Only ball 0 starts owned. It shows its purchased pivot, while every other ball shows its
        // cost and ignores touch.
        Assert.Equal(Enumerable.Range(0, clGameDefs.cNUMBER_BALLS), lItems.Select(b => b.productID));
        Assert.True(lItems[0].purchased && lItems[0].purchasedPivot.activeSelf && !lItems[0].notPurchasedPivot.activeSelf);
        foreach (var lItem in lItems.Skip(1))
        {
            Assert.Equal(clSubShop.GetCostForProductID(lItem.productID).ToString(), lItem.txtCost.text);
            Assert.True(lItem.notPurchasedPivot.activeSelf && !lItem.purchasedPivot.activeSelf && !lItem.touchComponent.inputEnabled);
        }
        // Sample pairs traced through GetCostForProductID: ID 0 costs 0, 1 costs 25, 6 costs 50,
        // 11 costs 100 and 31 costs 500.
        Assert.Equal(new[] { 0, 25, 50, 100, 500 }, new[] { 0, 1, 6, 11, 31 }.Select(clSubShop.GetCostForProductID));

        // 99 stars: the random unlock is greyed and takes no touch. A locked ball takes none either,
        // even one the stars would pay for: src/ has no per-ball purchase.
        Assert.Equal(lShop.colorUnlockDisabled, lShop.pUnlockRandomPivot.GetComponent<SpriteRenderer>().color);
        // Neither tap may change anything: the stars stay at the cost minus one, only ball 0 is
        // owned, and no popup object exists in the scene.
        lSession.Run("tap BtnUnlock", "tap BtnBall01", "wait 1");
        Assert.Equal(clSubShop.cRANDOM_BALL_COST - 1, Profile.mGetShopStars());
        Assert.Equal(1, Enumerable.Range(0, clGameDefs.cNUMBER_BALLS).Count(Profile.mGetShopBallPurchaseState));
        Assert.DoesNotContain(UnityHost.SceneObjects, g => g.GetComponent<clPopup>() != null);

        // Every ball owned: the unlock is not offered at all, whatever the stars.
        var lShopData = Profile.mGetShopData();
        // Ownership is written straight into the profile data, so the shop is closed and reopened
        // to rebuild its items from it.
        for (int i = 0; i < clGameDefs.cNUMBER_BALLS; i++) lShopData.pBall[i] = true;
        Profile.mSetShopData(lShopData);
        Profile.mAddShopStars(500);
        lSession.Run("tap BtnBack", "wait 1", "tap BtnShop", "wait 1");
        Assert.False(Assert.IsType<clSubShop>(Menu).pUnlockRandomPivot.activeSelf);
        Assert.All(ShopItems((clSubShop)Menu), b => Assert.True(b.purchased && b.touchComponent.inputEnabled));
    }

    [Fact]
    public void ProfileRandomBallIsALockedOneAndTheFileGivesBackWhatWasSaved()
    {
        string lSaveDir;
        using (var lSession = new GameSession())
        {
            lSaveDir = lSession.SaveDir;
            lSession.Run("wait 3");

            var lShop = Profile.mGetShopData();
            // Every ball is owned except 5 and 17. Forty draws must yield exactly the set {5, 17}:
            // never an owned ball, and both locked ones.
            for (int i = 0; i < clGameDefs.cNUMBER_BALLS; i++) lShop.pBall[i] = i != 5 && i != 17;
            lShop.pStars = 321;
            lShop.pIndex = 9;
            Profile.mSetShopData(lShop);
            var lPicked = new HashSet<int>();
            for (int i = 0; i < 40; i++) lPicked.Add(Profile.mGetRandomBallForPurchase());
            Assert.Equal(new[] { 5, 17 }, lPicked.OrderBy(i => i));
            Assert.True(Profile.mGetBallsAvailableForPurchase());

            // Each setting gets a value that the second boot must read back. The two total scores
            // become previous 40 and current 55.
            Profile.mSetTutorial(false);
            Profile.mSetPrefsFX(false);
            Profile.mSetPrefsLanguage(clGameData.cLANGUAGE_IDX_FR);
            Profile.mSetPrefsADs(false, true, false);
            bool lBest = false;
            Profile.mSetTotalScore(40, ref lBest);
            Profile.mSetTotalScore(55, ref lBest);
            Profile.mSetNoAds();
            Profile.mSetRate(2);
            Assert.True(Profile.mSaveData());

            // This change comes after the save and is never saved, so the second boot still sees 5
            // and 17 locked. It only checks that owning every ball makes
            // mGetBallsAvailableForPurchase false.
            lShop.pBall[5] = lShop.pBall[17] = true;
            Profile.mSetShopData(lShop);
            Assert.False(Profile.mGetBallsAvailableForPurchase());
        }

        using (var lSession = new GameSession(lSaveDir))
        {
            lSession.Run("wait 3");
            Assert.False(Profile.mGetTutorial());
            Assert.False(Profile.mGetPrefsFX());
            Assert.Equal(clGameData.cLANGUAGE_IDX_FR, Profile.mGetPrefsLanguage());
            // Lang reads the live localization, so this proves the saved language was applied on
            // boot and not only stored.
            Assert.Equal(clGameData.cLANGUAGE_IDX_FR, Lang);
            Assert.Equal(new[] { false, true, false }, new[] { Profile.mGetPrefsBanners(), Profile.mGetPrefsInterstitials(), Profile.mGetPrefsRewardVideos() });
            int lPrevious = 0, lCurrent = 0;
            Profile.mGetTotalScore(ref lPrevious, ref lCurrent);
            Assert.Equal((40, 55), (lPrevious, lCurrent));
            Assert.Equal((321, 9), (Profile.mGetShopStars(), Profile.mGetShopIndex()));
            Assert.Equal(Enumerable.Range(0, clGameDefs.cNUMBER_BALLS).Where(i => i != 5 && i != 17), Enumerable.Range(0, clGameDefs.cNUMBER_BALLS).Where(Profile.mGetShopBallPurchaseState));
            Assert.True(Profile.mGetNoAds());
            Assert.False(Profile.mGetRate());
        }
    }

    [Fact]
    public void MenuManagerDropsARepeatedRequestClearsToOfflineAndGoesBackToThePrevious()
    {
        using var lSession = new GameSession();
        lSession.Run("wait 3");
        clMenuManager lMenus = clMenuManager.GetInstance();
        clSubMenu lMain = Menu;

        // A request for the screen already shown is dropped, and the same clSubMain instance
        // stays.
        lMenus.RequestMenuIndex(clMenuManager.SUB_IDX_MAIN_MENU);
        lSession.Run("frames 3");
        Assert.Same(lMain, Menu);

        lMenus.RequestMenuIndex(clMenuManager.SUB_IDX_OPTIONS);
        lSession.Run("frames 3");
        Assert.IsType<clSubOptions>(Menu);
        // Going to options records the main menu as the previous index, which NTF_GO_PREVIOUS
        // later returns to.
        Assert.Equal((clMenuManager.SUB_IDX_OPTIONS, clMenuManager.SUB_IDX_MAIN_MENU), (lMenus.activeSubMenuIndex, lMenus.previousSubMenuIndex));
        // Unity's overloaded == makes a destroyed object equal null. The two checks show that the
        // old main menu is still alive three frames in and is destroyed a second later.
        Assert.True(lMain != null, "the old screen went before springing out");
        lSession.Run("wait 1");
        Assert.True(lMain == null, "the old screen was never destroyed");

        clNotificationCenter.PostNotification(lMenus, "NTF_GO_PREVIOUS");
        lSession.Run("frames 3");
        Assert.IsType<clSubMain>(Menu);
        // Going back swaps the indices, so previous now holds options.
        Assert.Equal(clMenuManager.SUB_IDX_OPTIONS, lMenus.previousSubMenuIndex);

        // A request in the same frame cancels a clear.
        lMenus.RequestClearMenu();
        // This request comes in the same frame as the clear and wins over it.
        lMenus.RequestMenuIndex(clMenuManager.SUB_IDX_SHOP);
        lSession.Run("frames 3");
        Assert.IsType<clSubShop>(Menu);

        lMenus.RequestClearMenu();
        lSession.Run("frames 3");
        Assert.Null(Menu);
        // A clear with nothing queued leaves the manager OFFLINE and idle, with active index -1.
        // Previous keeps the shop, so NTF_GO_PREVIOUS reopens it.
        Assert.Equal(clMenuManager.STATE.OFFLINE, lMenus.pCurrentState);
        Assert.True(lMenus.IsMenuIdle());
        Assert.Equal((-1, clMenuManager.SUB_IDX_SHOP), (lMenus.activeSubMenuIndex, lMenus.previousSubMenuIndex));

        clNotificationCenter.PostNotification(lMenus, "NTF_GO_PREVIOUS");
        lSession.Run("frames 3");
        Assert.IsType<clSubShop>(Menu);

        // A screen with no prefab: the shop goes, and the load is retried until a clear.
        lMenus.RequestMenuIndex(clMenuManager.SUB_IDX_VICTORY);
        lSession.Run("frames 3");
        // The shop has gone and nothing has replaced it.
        Assert.Null(Menu);
        lMenus.RequestClearMenu();
        lSession.Run("frames 3");
        Assert.Equal(clMenuManager.STATE.OFFLINE, lMenus.pCurrentState);
        // After the clear, an ordinary request opens a screen again.
        lMenus.RequestMenuIndex(clMenuManager.SUB_IDX_MAIN_MENU);
        lSession.Run("frames 3");
        Assert.IsType<clSubMain>(Menu);
    }

    [Fact]
    public void APopupButtonPostsItsResultToTheRequesterAndAnAutoDismissedOneClosesItself()
    {
        using var lSession = new GameSession();
        lSession.Run("wait 3");
        clPopupManager lPopups = clMenuManager.GetInstance().pPopupManager;
        var lRequester = new GameObject("Requester").AddComponent<clProbeObserver>();
        clNotificationCenter.AddObserver(lRequester, "NTF_PROBE");

        // Both popups report to the same notification. The later one gets the lower zOrder, and
        // tapping BtnPopupB answers and removes it while the one under it stays.
        int lUnder = lPopups.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, "under", "", "ok", "NTF_PROBE");
        int lOver = lPopups.RequestPopupYesNoCancel(clPopupManager.POPUP_ID_YES_NO_CANCEL_A, "over", "", "a", "b", "c", "NTF_PROBE");
        Assert.True(lPopups.GetPopupInstanceByID(lOver).zOrder < lPopups.GetPopupInstanceByID(lUnder).zOrder);
        string lScreen = lSession.Run("tap BtnPopupB");
        // The requester's NTF_PROBE handler receives a hashtable whose HASH_RESULT entry names the
        // button pressed.
        Assert.Equal(clPopupManager.RESULT_BTN_B, lRequester.pReceived.pData[clPopupManager.HASH_RESULT]);
        Assert.Null(lPopups.GetPopupInstanceByID(lOver));
        Assert.DoesNotContain("Text TxtCaption: over", lScreen);
        lSession.Run("tap BtnPopupA");
        Assert.Equal(clPopupManager.RESULT_BTN_A, lRequester.pReceived.pData[clPopupManager.HASH_RESULT]);
        Assert.Equal(2, lRequester.pCount);
        Assert.Null(lPopups.GetPopupInstanceByID(lUnder));

        // The popup is auto-dismissed after 0.5 s: it is still up at 0.4 s and gone by 0.6 s. Its
        // closing posts nothing, so the count stays at 2.
        int lWait = lPopups.RequestPopupNoButtons(clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER, "wait", "", "NTF_PROBE", true, 0.5f);
        Assert.Contains("Text TxtCaption: wait", lSession.Run("wait 0.4"));
        Assert.DoesNotContain("Popup:", lSession.Run("wait 0.2"));
        Assert.Null(lPopups.GetPopupInstanceByID(lWait));
        Assert.Equal(2, lRequester.pCount);
    }

    [Fact]
    public void GiftsGiveThirtyThenTwentyThenTenEachOnlyOnceTheTimerHasRunOut()
    {
        // nextGiftTime and currentFreeGiftTurn are statics that survive the session. They are
        // saved here and put back in finally so that other tests see their earlier values.
        double lGiftTime = clSubGameOver.nextGiftTime;
        int lGiftTurn = clSubGameOver.currentFreeGiftTurn;
        try
        {
            using var lSession = new GameSession();
            lSession.Run("wait 3");
            // Starting at the first turn makes the expected gifts 30, then 20, then 10.
            clSubGameOver.currentFreeGiftTurn = 0;
            clMenuManager lMenus = clMenuManager.GetInstance();
            var lGifts = new List<int>();
            // The game over screen as the game manager requests it; each time the timer has run out but once.
            foreach (bool lRunOut in new[] { true, true, false, true, true })
            {
                // Time.time - 1 puts the timer in the past. On the false pass the time left by the
                // previous gift stays, and the gift button must be hidden.
                if (lRunOut) clSubGameOver.nextGiftTime = Time.time - 1;
                lMenus.RequestMenuIndex(clMenuManager.SUB_IDX_GAME_OVER);
                lSession.Run("wait 1");
                Assert.IsType<clSubGameOver>(Menu);
                Assert.Equal(lRunOut, Shows("BtnGift"));
                int lStars = Profile.mGetShopStars();
                string lScreen = lSession.Run("tap BtnGift");
                // The gift is measured as the change in shop stars around the tap.
                if (lRunOut) lGifts.Add(Profile.mGetShopStars() - lStars);
                if (lRunOut) Assert.Contains("Text TxtAmount: +" + lGifts.Last(), lScreen);
                if (lRunOut) Assert.Contains(Text("TxtMessage", clLocStrings.cLST_POPUP_MSG_YOU_EARNED), lScreen);
                // This closes the earned popup. On the pass without a gift there is no popup, and
                // the tap must leave none.
                Assert.DoesNotContain("Popup:", lSession.Run("tap BtnPopupA"));
                lMenus.RequestMenuIndex(clMenuManager.SUB_IDX_MAIN_MENU);
                lSession.Run("wait 1");
            }
            // Five passes give four gifts. The pass with no run-out gave nothing and did not
            // advance the turn, and the amount stays at 10 once it gets there.
            Assert.Equal(new[] { 30, 20, 10, 10 }, lGifts);
        }
        finally
        {
            clSubGameOver.nextGiftTime = lGiftTime;
            clSubGameOver.currentFreeGiftTurn = lGiftTurn;
        }
    }
}
