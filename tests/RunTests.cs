/*
 * Plays runs through a GameSession and checks the game's rules: speed while holding, the crash and
 * its save, speed easing and rising with score, the player's reaction to each touched tag, enemy
 * G's delayed shot and the order of pattern difficulty. Every test but the last boots a session
 * and waits for the ball to cross the start line. The pattern test builds a lone pattern manager
 * on a reset host and resets it again at the end.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Unity")]
public class RunTests
{
    /// <summary>Boots, plays from the main menu through the tutorial, and waits for the controls.</summary>
    private static GameSession StartRun()
    {
        var lSession = new GameSession();
        lSession.Run("wait 3", "tap BtnPlay", "wait 1", "tap BtnGoGame");
        // Waits up to 600 frames; pCountScore turns on once the ball crosses the start line.
        for (int i = 0; i < 600 && !clGameData.pGame.pCountScore; i++) lSession.Run("frames 1");
        Assert.True(clGameData.pGame.pCountScore, "the ball never crossed the start line");
        return lSession;
    }

    private static void WaitForGameOver(GameSession aSession)
    {
        // Waits up to 60 s for the crash, then 4 s for the game over screen.
        for (int i = 0; i < 120 && clGameData.pGame.pRunning; i++) aSession.Run("wait 0.5");
        Assert.False(clGameData.pGame.pRunning, "the ball never crashed");
        aSession.Run("wait 4");
    }

    [Fact]
    public void ARunBuildsPiecesAndHoldingSlowsItDown()
    {
        using var lSession = StartRun();
        string lScreen = lSession.Run("frames 1");
        Assert.Contains("HUD: on", lScreen);

        // Holding drops the speed from 6 to 3 and stops scoring, and releasing restores both.
        lSession.Run("hold", "wait 0.5");
        Assert.Equal(3.0f, clGameData.pProperties.pSpeed);
        Assert.False(clGameData.pGame.pCountScore);

        float lMeters = clGameData.pProperties.pMeters;
        lScreen = lSession.Run("release", "wait 0.5");
        Assert.Equal(6.0f, clGameData.pProperties.pSpeed);
        Assert.True(clGameData.pGame.pCountScore);
        Assert.Contains("Music: 01_InGame", lScreen);
        Assert.Contains(UnityHost.SceneObjects, g => g.activeInHierarchy && (g.CompareTag("Barrier") || g.CompareTag("Enemy")));
    }

    [Fact]
    public void ACrashEndsTheRunSavesTheBestAndTryAgainPlaysOnceMore()
    {
        using var lSession = StartRun();
        // These preset values are a floor for what the game over shows. A new session's best is
        // this run's score.
        clGameData.pProperties.pScore = 4;
        clGameData.pStars.pCount = 2;
        WaitForGameOver(lSession);
        int lScore = clGameData.pProperties.pScore, lStars = clGameData.pStars.pCount;
        Assert.True(lScore >= 4 && lStars >= 2);

        string lScreen = lSession.Host.mScreen();
        Assert.IsType<clSubGameOver>(clMenuManager.GetInstance().pSubMenu);
        Assert.Contains("Music: 02_GameOver", lScreen);
        Assert.Contains("Text TxtValueScore: " + lScore, lScreen);
        Assert.Contains("Text TxtValueBest: " + lScore, lScreen);
        Assert.Contains("Text TxtValueStars: " + lStars, lScreen);

        // What the game saved is what a new boot reads back.
        Assert.True(File.Exists(Path.Combine(lSession.SaveDir, clProfileManagerDefs.cDATA_FILENAME)));
        var lProfile = clGameRefs.pProfileManager;
        // Reloading the file into the profile manager proves the values were written to disk, not
        // only held in memory.
        Assert.True(lProfile.mLoadData());
        Assert.Equal(lScore, lProfile.mGetTotalScore());
        Assert.Equal(lStars, lProfile.mGetShopStars());

        lSession.Run("tap BtnTryAgain", "wait 3");
        Assert.True(clGameData.pGame.pRunning);
        Assert.Null(clMenuManager.GetInstance().pSubMenu);
    }

    [Fact]
    public void SpeedEasesWithSmoothStepAndRisesEveryTenPoints()
    {
        using var lSession = StartRun();

        // Six frames of a hold: 0.1 s of the 0.2 s change, SmoothStep's midpoint.
        lSession.Run("hold", "frames 5");
        // The speed goes from 6 to 3 over 0.2 s. At 0.1 s SmoothStep gives 0.5, so 6 - 0.5 × 3 =
        // 4.5.
        Assert.Equal(4.5f, clGameData.pProperties.pSpeed, 3);

        lSession.Run("release", "wait 0.5");
        clGameData.pProperties.pScore = 11;
        lSession.Run("frames 2");
        // Score 11 has passed 10, so one step of 0.1 gives 6.1.
        Assert.Equal(6.1f, clGameData.pProperties.pSpeed, 3);

        // The next step only comes once the score passes 20.
        clGameData.pProperties.pScore = 20;
        lSession.Run("frames 2");
        Assert.Equal(6.1f, clGameData.pProperties.pSpeed, 3);
        lSession.Run("hold", "wait 0.5");
        // Held speed is the run speed minus 3, so 6.1 - 3 = 3.1.
        Assert.Equal(3.1f, clGameData.pProperties.pSpeed, 3);
    }

    [Fact]
    public void ThePlayerReadsWhatItTouchesFromTheTag()
    {
        using var lSession = StartRun();
        GameObject lPlayer = clGameRefs.pPlayer.pObject;
        int lScore = clGameData.pProperties.pScore;

        // Builds a piece through the asset manager and activates it, so the player sees an enabled
        // collider.
        Collider Piece(int aType, int aID)
        {
            GameObject lPiece = clGameRefs.pAssetManager.mCreateAsset(aType, aID);
            lPiece.SetActive(true);
            return lPiece.GetComponent<Collider>();
        }

        Collider lPoint = Piece(clGameDefs.cITEM_TYPE, (int)enItemType.Point);
        // SendMessage calls the player's OnTriggerEnter directly, with no physics step.
        lPlayer.SendMessage("OnTriggerEnter", lPoint);
        Assert.Equal(lScore + 1, clGameData.pProperties.pScore);
        // The point's collider is switched off, so it counts only once.
        Assert.False(lPoint.enabled);
        Assert.Contains("Text TxtScore: " + (lScore + 1), lSession.Host.mScreen());

        // No points while slowed down.
        lSession.Run("hold", "frames 1");
        lPlayer.SendMessage("OnTriggerEnter", Piece(clGameDefs.cITEM_TYPE, (int)enItemType.Point));
        Assert.Equal(lScore + 1, clGameData.pProperties.pScore);
        lSession.Run("release", "frames 1");

        lPlayer.SendMessage("OnTriggerEnter", Piece(clGameDefs.cITEM_TYPE, clItemDefs.cITEM_D));
        Assert.Equal(1, clGameData.pStars.pCount);

        // The start line neither scores nor ends the run, while the barrier below ends it.
        lPlayer.SendMessage("OnTriggerEnter", Piece(clGameDefs.cITEM_TYPE, (int)enItemType.StartLine));
        Assert.Equal(lScore + 1, clGameData.pProperties.pScore);
        Assert.True(clGameData.pGame.pRunning);

        lPlayer.SendMessage("OnTriggerEnter", Piece(clGameDefs.cBARRIER_TYPE, clBarrierDefs.cBARRIER_A));
        Assert.False(clGameData.pGame.pRunning);
    }

    [Fact]
    public void EnemyGFiresOneProjectileOnlyAfterItsDelay()
    {
        using var lSession = StartRun();
        // Counts the active projectiles in the scene.
        int Shots() => UnityHost.SceneObjects.Count(g => g.activeInHierarchy && g.GetComponent<clProjectile>() != null);
        int lShots = Shots();
        GameObject lEnemy = clGameRefs.pAssetManager.mCreateAsset(clGameDefs.cENEMY_TYPE, clEnemyDefs.cENEMY_G);
        lEnemy.GetComponent<clEnemy>().mDefaults(clGameDefs.cENEMY_TYPE, clEnemyDefs.cENEMY_G, 0, 0, 0);
        // Just behind the ball: in range at once and out of its way.
        lEnemy.transform.position = new Vector3(0.0f, 0.3f, clGameData.pPlayer.pPosZ - 1.0f);
        lEnemy.SetActive(true);

        lSession.Run("frames 3");
        // There is no shot in the first frames, and exactly one after a further 1.3 s.
        Assert.Equal(lShots, Shots());
        lSession.Run("wait 1.3");
        Assert.Equal(lShots + 1, Shots());
    }

    [Fact]
    public void PatternsStepFromEasyToHardOnceEachThenWrapInHard()
    {
        UnityHost.Reset();
        clContent.mRegister();
        var lPatterns = new GameObject("PatternManager").AddComponent<clPatternManager>();
        // Private fields are read by reflection: the current difficulty, and the definitions that
        // give the number of hard patterns.
        FieldInfo lDifficulty = typeof(clPatternManager).GetField("pDifficulty", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo lDefs = typeof(clPatternManager).GetField("pPatternDefs", BindingFlags.NonPublic | BindingFlags.Instance);
        int lHardCount = ((clPatternDefs)lDefs.GetValue(lPatterns)).pRun[(int)clPatternBase.enPatternDifficulty.Hard].pPattern.Count;

        var lSeen = new System.Collections.Generic.List<string>();
        // 3 + lHardCount passes cover easy, medium, every hard pattern, and one more that must
        // wrap back to hard 0.
        for (int lPattern = 0; lPattern < 3 + lHardCount; lPattern++)
        {
            UnityHost.Step(0.6f);
            // Each pass steps 0.6 s and processes twice, after which the pattern must be disabled.
            // mNextEntry is then called until the next pattern is enabled.
            lPatterns.mProcess();
            lPatterns.mProcess();
            Assert.False(lPatterns.pEnabled);
            lSeen.Add(lDifficulty.GetValue(lPatterns) + ":" + lPatterns.mGetPatternIdx());
            while (!lPatterns.pEnabled) lPatterns.mNextEntry();
        }

        // With four hard patterns, the seen list would be Easy:0, Medium:0, Hard:0 to Hard:3, then
        // Hard:0.
        Assert.Equal(new[] { "Easy:0", "Medium:0", "Hard:0" }, lSeen.GetRange(0, 3));
        Assert.Equal("Hard:0", lSeen[2 + lHardCount]);
        Assert.Equal("Hard:" + (lHardCount - 1), lSeen[1 + lHardCount]);
        UnityHost.Reset();
    }
}
