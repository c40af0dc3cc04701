/*
 * Boots a game session under a chosen current culture and checks the main menu it shows. English
 * under en-US writes a profile file, and the locale picks the language only when no profile exists
 * yet; after that the saved language wins.
 */
using System.Globalization;
using System.IO;
using Xunit;

[Collection("Unity")]
public class BootTests
{
    /// <summary>
    /// Newlines become spaces so that a localized string matches the host's screen, which prints
    /// each text on one line.
    /// </summary>
    private static string Shown(string aText) => aText.Replace("\n", " ");

    private static string BootScreen(string aCulture, string aSaveDir = null)
    {
        CultureInfo lBefore = CultureInfo.CurrentCulture;
        // The culture is swapped before the session is built because the first-run language is
        // read from it. The finally block restores it so that later tests keep their culture.
        CultureInfo.CurrentCulture = new CultureInfo(aCulture);
        try
        {
            using var lSession = new GameSession(aSaveDir);
            string lScreen = lSession.Run("wait 3");
            Assert.IsType<clSubMain>(clMenuManager.GetInstance().pSubMenu);
            return lScreen;
        }
        finally { CultureInfo.CurrentCulture = lBefore; }
    }

    [Fact]
    public void BootShowsTheMainMenuInEnglishAndWritesAFreshProfile()
    {
        string lSaveDir = Directory.CreateTempSubdirectory("game").FullName;

        string lScreen = BootScreen("en-US", lSaveDir);

        Assert.Contains(Shown(clLocStrings.cLST_SUB_MAIN_TAP_TO[clGameData.cLANGUAGE_IDX_EN]), lScreen);
        Assert.Contains(Shown(clLocStrings.cLST_SUB_MAIN_BTN_NO_ADS[clGameData.cLANGUAGE_IDX_EN]), lScreen);
        Assert.True(File.Exists(Path.Combine(lSaveDir, clProfileManagerDefs.cDATA_FILENAME)));
    }

    [Fact]
    public void TheLocalePicksTheLanguageOnTheFirstRunOnlyAndTheProfileKeepsIt()
    {
        string lSaveDir = Directory.CreateTempSubdirectory("game").FullName;
        string lFrench = Shown(clLocStrings.cLST_SUB_MAIN_TAP_TO[clGameData.cLANGUAGE_IDX_FR]);

        // Both boots share one save dir, so the second boot still shows French under en-US. The
        // pt-BR boot gets a fresh save dir and follows its locale.
        Assert.Contains(lFrench, BootScreen("fr-FR", lSaveDir));
        Assert.Contains(lFrench, BootScreen("en-US", lSaveDir));
        Assert.Contains(Shown(clLocStrings.cLST_SUB_MAIN_TAP_TO[clGameData.cLANGUAGE_IDX_BR]), BootScreen("pt-BR"));
    }
}
