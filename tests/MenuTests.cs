/*
 * Plays each screen through a GameSession's scripted commands and checks the printed screen and
 * live state. The static helpers here are also imported by MenuRuleTests. Tests that dispose one
 * session and boot another on its save dir check what was persisted. BootInNextLanguage first
 * moves off the boot language, so the text checks show that texts follow the chosen language.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// One test a screen, played through the host's taps and drags: pause, options, shop, popups and
/// the game over's extras.
/// </summary>
[Collection("Unity")]
public class MenuTests
{
    /// <summary>A text as the host's screen prints it.</summary>
    internal static string Text(string aName, string[] aTable) => "Text " + aName + ": " + aTable[Lang].Replace("\n", " ");
    /// <summary>
    /// The index into each localized string table.
    /// </summary>
    internal static int Lang => clGameData.pLocalization.pLanguageIdx;
    /// <summary>
    /// Null while no screen is shown.
    /// </summary>
    internal static clSubMenu Menu => clMenuManager.GetInstance().pSubMenu;
    internal static clProfileManager Profile => clGameRefs.pProfileManager;
    /// <summary>
    /// Matches by name and activeInHierarchy, so a button under an inactive parent counts as
    /// hidden.
    /// </summary>
    internal static bool Shows(string aName) => UnityHost.SceneObjects.Any(g => g.name == aName && g.activeInHierarchy);

    /// <summary>Boots, plays from the main menu (through the tutorial when it shows) and waits for the in-game music.</summary>
    internal static void StartRun(GameSession aSession)
    {
        aSession.Run("tap BtnPlay", "wait 1", "tap BtnGoGame");
        // Polls one frame at a time for up to 300 frames; the in-game music playing marks the run
        // as started.
        for (int i = 0; i < 300 && !clGameRefs.pSoundManager.mIsMusicPlaying("01_InGame"); i++) aSession.Run("frames 1");
        Assert.True(clGameRefs.pSoundManager.mIsMusicPlaying("01_InGame"), "the run never started its music");
    }

    /// <summary>Boots and moves to the next language through the options screen.</summary>
    internal static GameSession BootInNextLanguage()
    {
        var lSession = new GameSession();
        lSession.Run("wait 3", "tap BtnOptions", "wait 1");
        int lBefore = Lang;
        // One tap on BtnLanguage advances the language, and back returns to the main menu in it.
        lSession.Run("tap BtnLanguage", "tap BtnBack", "wait 1");
        Assert.NotEqual(lBefore, Lang);
        return lSession;
    }

    internal static void WaitForGameOver(GameSession aSession)
    {
        // Polls in half-second waits for up to 30 s until the crash brings up the game over
        // screen, then waits a second more.
        for (int i = 0; i < 60 && !(Menu is clSubGameOver); i++) aSession.Run("wait 0.5");
        Assert.IsType<clSubGameOver>(Menu);
        aSession.Run("wait 1");
    }

    [Fact]
    public void PauseFreezesTheRunAndContinueRetryAndMenuLeaveIt()
    {
        using var lSession = BootInNextLanguage();
        StartRun(lSession);

        // While paused, the time scale is 0 and no music line is printed. Meters and ball position
        // must then hold still over a further second.
        string lScreen = lSession.Run("tap BtnPause", "wait 0.5");
        Assert.IsType<clSubPause>(Menu);
        Assert.Contains(Text("TxtTitle", clLocStrings.cLST_SUB_PAUSE_TITLE), lScreen);
        Assert.DoesNotContain("Music:", lScreen);
        Assert.Equal(0f, Time.timeScale);
        float lMeters = clGameData.pProperties.pMeters;
        Vector3 lBall = clGameRefs.pPlayer.pTransform.position;
        lSession.Run("wait 1");
        Assert.Equal(lMeters, clGameData.pProperties.pMeters);
        Assert.Equal(lBall, clGameRefs.pPlayer.pTransform.position);

        // Continue restores time scale 1 and the music and clears the menu, so meters grow again.
        lScreen = lSession.Run("tap BtnContinue", "wait 0.2");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Music: 01_InGame", lScreen);
        Assert.True(clGameData.pProperties.pMeters > lMeters);
        Assert.Null(Menu);

        // Retry starts a fresh run, so the meters fall below the earlier reading.
        lSession.Run("tap BtnPause", "wait 0.5", "tap BtnRetry", "wait 2");
        Assert.Null(Menu);
        Assert.True(clGameData.pGame.pRunning);
        Assert.True(clGameData.pProperties.pMeters < lMeters, "retry did not start a new run");

        // Menu ends the run and leaves the time scale at 1 for the main menu.
        lSession.Run("tap BtnPause", "wait 0.5", "tap BtnMenu", "wait 2");
        Assert.IsType<clSubMain>(Menu);
        Assert.False(clGameData.pGame.pRunning);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OptionsSwitchesAreKeptAfterARestartAndTheLanguageButtonChangesTheTexts()
    {
        string lSaveDir;
        using (var lSession = new GameSession())
        {
            lSaveDir = lSession.SaveDir;
            lSession.Run("wait 3");
            StartRun(lSession);
            lSession.Run("tap BtnPause", "wait 0.5", "tap BtnMenu", "wait 2", "tap BtnOptions", "wait 1");
            var lOptions = Assert.IsType<clSubOptions>(Menu);
            // StartRun played through the tutorial, which turned it off.
            Assert.False(Profile.mGetTutorial());

            lSession.Run("tap BtnMusic");
            Assert.False(clGameRefs.pSoundManager.mGetMusicCapabilities());
            // The music button shows the off color as soon as it is tapped.
            Assert.Equal(lOptions.soundColorOffState, lOptions.btnMusic.color);

            bool lFx = Profile.mGetPrefsFX();
            // The HD switch flips the FX preference and both camera effects together.
            lSession.Run("tap BtnHDVisuals");
            Assert.Equal(!lFx, Profile.mGetPrefsFX());
            Assert.Equal(!lFx, clGameRefs.pMainCamera.pObject.GetComponent<BloomOptimized>().enabled);
            Assert.Equal(!lFx, clGameRefs.pMainCamera.pObject.GetComponent<MotionBlur>().enabled);

            // Reset tutorial opens an OK popup; once it is closed, the tutorial flag is on again.
            lSession.Run("tap BtnResetTutorial", "tap BtnPopupA");
            Assert.True(Profile.mGetTutorial());

            // The language wraps to 0 after cLANGUAGE_LAST_IDX.
            int lNext = (Lang + 1) % (clGameData.cLANGUAGE_LAST_IDX + 1);
            string lScreen = lSession.Run("tap BtnLanguage");
            Assert.Equal(lNext, Lang);
            Assert.Contains(Text("TxtTitle", clLocStrings.cLST_SUB_OPTIONS_SETTINGS_TITLE), lScreen);
            Assert.Contains(Text("TxtLanguage", clLocStrings.cLST_COUNTRY), lScreen);

            lScreen = lSession.Run("tap BtnBack", "wait 1");
            Assert.IsType<clSubMain>(Menu);
            Assert.Contains(Text("TxtTapTo", clLocStrings.cLST_SUB_MAIN_TAP_TO), lScreen);
        }
        // After music was turned off and sound left on, the sound file must hold exactly the bytes
        // 0 then 1.
        Assert.Equal(new byte[] { 0, 1 }, File.ReadAllBytes(Path.Combine(lSaveDir, clSoundManagerDefs.cSOUND_DATA_FILENAME)));

        // The next boot: music still off, its button shows it, and playing shows the tutorial again.
        using (var lSession = new GameSession(lSaveDir))
        {
            lSession.Run("wait 3", "tap BtnOptions", "wait 1");
            var lOptions = Assert.IsType<clSubOptions>(Menu);
            Assert.Equal(lOptions.soundColorOffState, lOptions.btnMusic.color);
            Assert.Equal(lOptions.soundColorOnState, lOptions.btnSfx.color);

            // Sound is toggled off and back on to check that its button flips the capability both
            // ways.
            lSession.Run("tap BtnSound");
            Assert.False(clGameRefs.pSoundManager.mGetSoundCapabilities());
            lSession.Run("tap BtnSound");
            Assert.True(clGameRefs.pSoundManager.mGetSoundCapabilities());

            lSession.Run("tap BtnBack", "wait 1", "tap BtnPlay", "wait 1");
            Assert.IsType<clSubTutorial>(Menu);
            lSession.Run("tap BtnGoGame", "wait 2.5");
            // The music preference loaded from the file is off, so the run starts without music.
            Assert.False(clGameRefs.pSoundManager.mIsMusicPlaying());
        }
    }

    [Fact]
    public void ShopShowsStarsAndCostsDragsBetweenBlocksAndItsBallsAreBoughtAtRandomAndSelected()
    {
        string lSaveDir;
        int lBall;
        using (var lSession = new GameSession())
        {
            lSaveDir = lSession.SaveDir;
            lSession.Run("wait 3");
            // 130 stars pays for one random unlock, and the check below expects 30 left
            // afterwards. The stars are saved so that the second boot reads the stored count.
            Profile.mAddShopStars(130);
            Profile.mSaveData();

            string lScreen = lSession.Run("tap BtnShop", "wait 1");
            var lShop = Assert.IsType<clSubShop>(Menu);
            Assert.Contains("Text TxtCurrency: x130", lScreen);
            // Two balls a block.
            Assert.Equal(clGameDefs.cNUMBER_BALLS / 2, lShop.swipeControl.blocks.Count);
            // Exactly five printed lines show a cost of 25.
            Assert.Equal(5, lScreen.Split('\n').Count(l => l == "Text TxtCost: 25"));

            // A 250-pixel swipe to the left, past half a block, snaps to the next block.
            lSession.Run("drag -250", "wait 0.5");
            Assert.Equal(1, lShop.swipeControl.currentIndex);
            // Once the snap settles, block 1 sits at local x 0, checked to four decimals.
            Assert.Equal(0f, lShop.swipeControl.blocks[1].transform.localPosition.x, 4);

            lScreen = lSession.Run("tap BtnUnlock", "wait 1.5");
            lBall = Profile.mGetShopIndex();
            // The unlock never picks ball 0, which was already owned, and it selects the ball it
            // unlocks.
            Assert.NotEqual(0, lBall);
            Assert.True(Profile.mGetShopBallPurchaseState(lBall));
            Assert.Equal(130 - clSubShop.cRANDOM_BALL_COST, Profile.mGetShopStars());
            Assert.Contains("Text TxtCurrency: x30", lScreen);
            Assert.Contains("Popup: PopupUnlockBall(Clone)", lScreen);
            Assert.Contains(Text("TxtCaption", clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS), lScreen);

            // Tapping an owned ball selects it, and the ball takes its material.
            lSession.Run("tap BtnPopupA", "tap BtnBall00");
            Assert.Equal(0, Profile.mGetShopIndex());
            var lBlocks = lShop.swipeControl.blocks.Cast<clSWBStoreProduct>().SelectMany(b => b.blockItem);
            // Only one item is selected at a time.
            Assert.Equal(new[] { 0 }, lBlocks.Where(b => b.selected).Select(b => b.productID));
            // "00" pads to the button names, for example ball 7 becomes BtnBall07.
            lSession.Run("tap BtnBall" + lBall.ToString("00"));
            Assert.Equal(new[] { lBall }, lBlocks.Where(b => b.selected).Select(b => b.productID));
            Assert.Equal(lShop.colorSelectedCover, lBlocks.Single(b => b.selected).cover.color);
            // The player's mesh switches material as soon as the selection changes.
            Assert.Equal(BallMaterial(lBall), clGameRefs.pPlayer.pScript.pMesh.GetComponent<Renderer>().sharedMaterial.name);

            lSession.Run("tap BtnBack", "wait 1");
            Assert.IsType<clSubMain>(Menu);
        }

        // What the shop saved is what the next boot's ball wears.
        using (var lSession = new GameSession(lSaveDir))
        {
            lSession.Run("wait 3");
            Assert.Equal(30, Profile.mGetShopStars());
            Assert.Equal(lBall, Profile.mGetShopIndex());
            StartRun(lSession);
            // Once a run starts, the player's ball wears the material of the saved index.
            Assert.Equal(BallMaterial(lBall), clGameRefs.pPlayer.pScript.pMesh.GetComponent<Renderer>().sharedMaterial.name);
        }
    }

    /// <summary>
    /// Ball 7 gives matBall_07.
    /// </summary>
    private static string BallMaterial(int aBall) => "matBall_" + aBall.ToString("00");

    [Fact]
    public void GameOverWithAHundredStarsUnlocksARandomBallAndItsShopButtonOpensTheShop()
    {
        using var lSession = BootInNextLanguage();
        StartRun(lSession);
        // Stars are added mid-run, so the game over screen offers the unlock.
        Profile.mAddShopStars(clSubShop.cRANDOM_BALL_COST);
        WaitForGameOver(lSession);
        Assert.Contains(Text("TxtTitle", clLocStrings.cLST_SUB_GAME_OVER_TITLE), lSession.Host.mScreen());
        Assert.True(Shows("BtnUnlock"));
        Assert.False(Shows("BtnGift"));

        int lStars = Profile.mGetShopStars();
        string lScreen = lSession.Run("tap BtnUnlock", "wait 1.5");
        Assert.False(Shows("BtnUnlock"));
        Assert.Equal(lStars - clSubShop.cRANDOM_BALL_COST, Profile.mGetShopStars());
        Assert.Contains("Text TxtValueStars: " + (lStars - clSubShop.cRANDOM_BALL_COST), lScreen);
        int lBall = Profile.mGetShopIndex();
        Assert.NotEqual(0, lBall);
        Assert.True(Profile.mGetShopBallPurchaseState(lBall));
        Assert.Contains("Popup: PopupUnlockBall(Clone)", lScreen);
        Assert.Contains(Text("TxtCaption", clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS), lScreen);
        Assert.Contains(Text("TxtButtonA", clLocStrings.cLST_POPUP_BTN_OK), lScreen);
        // The showcase ball on the game over screen wears the unlocked ball's material.
        Assert.Equal(BallMaterial(lBall), UnityHost.SceneObjects.Single(g => g.name == "BallShowcase").GetComponent<Renderer>().sharedMaterial.name);
        Assert.DoesNotContain("Popup:", lSession.Run("tap BtnPopupA"));

        lScreen = lSession.Run("tap BtnShop", "wait 2.5");
        var lShop = Assert.IsType<clSubShop>(Menu);
        Assert.Contains("Text TxtCurrency: x" + (lStars - clSubShop.cRANDOM_BALL_COST), lScreen);
        // The shop opens on the block that holds the selected ball, two balls a block, so ball 7
        // opens block 3.
        Assert.Equal(lBall / 2, lShop.swipeControl.currentIndex);
        lSession.Run("tap BtnBack", "wait 1");
        Assert.IsType<clSubMain>(Menu);
    }

    [Fact]
    public void PopupsShowTheirTextsInTheChosenLanguageAndCloseFromTheirButton()
    {
        using var lSession = BootInNextLanguage();
        string lScreen = lSession.Run("tap BtnOptions", "wait 1", "tap BtnResetTutorial");
        Assert.Contains("Popup: PopupOK(Clone)", lScreen);
        Assert.Contains(Text("TxtCaption", clLocStrings.cLST_POPUP_TITLE_TUTORIAL), lScreen);
        Assert.Contains(Text("TxtMessage", clLocStrings.cLST_POPUP_MSG_WILL_SHOW_NEXT_TIME_PLAY_GAME), lScreen);
        Assert.Contains(Text("TxtButtonA", clLocStrings.cLST_POPUP_BTN_OK), lScreen);
        Assert.DoesNotContain("Popup:", lSession.Run("tap BtnPopupA"));

        // Restoring shows the wait popup until the billing stand-in answers, then the result.
        lScreen = lSession.Run("tap BtnRestorePurchases");
        Assert.Contains("Popup: PopupNoButtonsSpinner(Clone)", lScreen);
        Assert.Contains(Text("TxtCaption", clLocStrings.cLST_POPUP_TITLE_PLEASE_WAIT), lScreen);
        Assert.Contains(Text("TxtMessage", clLocStrings.cLST_POPUP_MSG_CONNECTING_TO_THE_STORE), lScreen);
        // One frame later the restore answer replaces the spinner with an alert.
        lScreen = lSession.Run("frames 1");
        Assert.DoesNotContain("PopupNoButtonsSpinner", lScreen);
        Assert.Contains(Text("TxtCaption", clLocStrings.cLST_POPUP_TITLE_ALERT), lScreen);
        Assert.Contains(Text("TxtMessage", clLocStrings.cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED), lScreen);
        Assert.DoesNotContain("Popup:", lSession.Run("tap BtnPopupA"));
    }
}
