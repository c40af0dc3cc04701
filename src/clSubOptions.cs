/*
 * Runs the options panel: toggles for sound, music and HD visuals, a tutorial reset, purchase
 * restore and a language switch, each reached through a notification named after its public
 * handler. Each toggle calls into the sound or profile manager first and then recolors its button
 * from the state read back, using the shared on and off colors. Restoring purchases checks
 * connectivity and hands mRestorePurchasesCallback to the IAP manager, which later reports one
 * result code that is shown as a popup. A counter tracks tutorial resets and is cleared by the
 * other settings and by Update at ten.
 */
using UnityEngine;

public class clSubOptions : clSubMenu
{
    /// <summary>
    /// Counts tutorial resets; each sound, music or visuals change sets it back to 0, and
    /// mCheatMode resets it on reaching 10.
    /// </summary>
    private int pCheatCount = 0;

    public clMenuPositionComponent pMainPivot;

    /// <summary>
    /// Recolored by the Set*State methods with soundColorOnState or soundColorOffState.
    /// </summary>
    public SpriteRenderer btnMusic;
    public SpriteRenderer btnSfx;
    public SpriteRenderer btnVisuals;
    public TextMesh txtCopyright;
    public TextMesh txtVisuals;
    public Color soundColorOnState;
    public Color soundColorOffState;


    /// <summary>
    /// Recolored only in Start from the profile's ad preferences, using the same on and off colors.
    /// </summary>
    public SpriteRenderer DEBUG_BannersBtn;
    public SpriteRenderer DEBUG_InterstitialsBtn;
    public SpriteRenderer DEBUG_RewardsBtn;


    #region localization

    public TextMesh txtLocTitle;
    public TextMesh txtLocSound;
    public TextMesh txtLocResetTutorial;
    public TextMesh txtLocRestorePurchases;
    public TextMesh txtLocLanguageButton;

    #endregion

    #region methods

    /// <summary>
    /// Checked every frame from Update; for example ten tutorial resets in a row bring the count to
    /// 10, and the next frame sets it back to 0.
    /// </summary>
    void mCheatMode()
    {
        if (pCheatCount == 10)
        {
            pCheatCount = 0;
        }
    }

    void mRestorePurchases()
    {
        // Without a connection an error popup is shown and the IAP manager is not called, so no
        // waiting popup appears.
        if (!clAndroidTools.mIsConnected())
        {
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clGUIGlobals.POPUP_IDX.POPUP_IDX_TAPTOPLAY, clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx]);
            return;
        }

        clGameRefs.pIAPManager.mRestoreTransactions(mRestorePurchasesCallback);
    }

    void mRestorePurchasesCallback(int aResult, int aCategory, int aProduct)
    {
        // Receives the shared cRESULT codes; category and product are ignored here.
        switch (aResult)
        {
            case clIAPManager.cRESULT_OK:
                clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clGUIGlobals.POPUP_IDX.POPUP_IDX_TAPTOPLAY, clLocStrings.cLST_POPUP_TITLE_ALERT[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx]);
                break;

            case clIAPManager.cRESULT_FAILED:
                clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clGUIGlobals.POPUP_IDX.POPUP_IDX_TAPTOPLAY, clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_TRANSACTION_FAILED[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx]);
                break;

            default:
                break;
        }
    }

    void mChangeSoundSetting()
    {
        pCheatCount = 0;

        // Sfx is now a bit of a misnomer. When Sfx is off, we really turn off the sound altogether.
        mChangeMusicSetting();

        clGameRefs.pSoundManager.mSetSoundCapabilities(true);
        SetSfxState();

        if (clGameRefs.pSoundManager.mGetSoundCapabilities())
        {
            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_CLICK_TAP);
        }
        else
        {
            clGameRefs.pSoundManager.mStopSound();
        }
    }

    void mChangeMusicSetting()
    {
        pCheatCount = 0;

        // The button color and the stop decision come from the value read back from the sound
        // manager, not from the argument passed here.
        clGameRefs.pSoundManager.mSetMusicCapabilities(true);
        SetMusicState();

        if (!clGameRefs.pSoundManager.mGetMusicCapabilities())
        {
            clGameRefs.pSoundManager.mStopMusic();
        }
    }

    void mChangeHdFxSetting()
    {
        pCheatCount = 0;
        clGameRefs.pProfileManager.mSetPrefsFX();
        // Now getPrefsFX() has changed to the inverse of getPrefsFX() prior to calling mSetPrefsFX()
        var lEnabled = clGameRefs.pProfileManager.mGetPrefsFX();

        // Apply the new FX settings.
        clGameFx.GetInstance().SetCameraHD_Fx(lEnabled);

        // Recolors the visuals button from the same profile value that was applied to the camera.
        SetVisualsState();
    }

    void mChangeTutorialSetting()
    {
        // The only step that increments pCheatCount; the tutorial flag is saved at once so it
        // persists.
        pCheatCount++;
        clGameRefs.pProfileManager.mSetTutorial(true);
        clGameRefs.pProfileManager.mSaveData();
    }

    #endregion

    #region cycle

    // Use this for initialization
    void Start()
    {
        pCheatCount = 0;

        txtCopyright.text = "copyright (c) 2015 calvora (v1.0.1)";

        // Ad preference buttons reuse the sound colors to show on or off.
        DEBUG_BannersBtn.color = (clGameRefs.pProfileManager.mGetPrefsBanners()) ? soundColorOnState : soundColorOffState;
        DEBUG_InterstitialsBtn.color = (clGameRefs.pProfileManager.mGetPrefsInterstitials()) ? soundColorOnState : soundColorOffState;
        DEBUG_RewardsBtn.color = (clGameRefs.pProfileManager.mGetPrefsRewardVideos()) ? soundColorOnState : soundColorOffState;

        // Button colors are derived from the managers at start, so the panel matches the saved
        // settings before any tap.
        SetSfxState();
        SetMusicState();
        SetVisualsState();
        UpdateMenuLanguage();
    }

    /// <summary>
    /// Rewrites every localized label of this panel from the current language index; called at
    /// start and after each language change.
    /// </summary>
    void UpdateMenuLanguage()
    {
        // Local settings
        txtLocTitle.text = clLocStrings.cLST_SUB_OPTIONS_SETTINGS_TITLE[clGameData.pLocalization.pLanguageIdx];
        txtLocSound.text = clLocStrings.cLST_SUB_OPTIONS_BTN_SOUND[clGameData.pLocalization.pLanguageIdx];
        txtLocResetTutorial.text = clLocStrings.cLST_SUB_OPTIONS_BTN_RESET_TUTORIAL[clGameData.pLocalization.pLanguageIdx];
        txtLocRestorePurchases.text = clLocStrings.cLST_SUB_OPTIONS_BTN_RESTORE_PURCHASES[clGameData.pLocalization.pLanguageIdx];
        txtLocLanguageButton.text = clLocStrings.cLST_COUNTRY[clGameData.pLocalization.pLanguageIdx];
        txtVisuals.text = clLocStrings.cLST_SUB_OPTIONS_BTN_HD_FX[clGameData.pLocalization.pLanguageIdx];
    }

    // Update is called once per frame
    void Update()
    {
        // mCheatMode runs every frame, so the count resets in the frame after it reaches 10.
        mCheatMode();
    }

    #endregion

    #region component movement

    public override void SpringInComponents()
    {
        pMainPivot.SpringToShowingPosition();

        AttachShadow();
    }

    public override void SpringOutComponents()
    {
        pMainPivot.SpringToHiddenPosition();

        RemoveShadow();
    }

    #endregion

    #region notifications

    public override void RegisterObservers()
    {
        // Each name matches a public handler below; UnRegisterObservers removes the same names.
        base.RegisterObservers();

        clNotificationCenter.AddObserver(this, "NTF_SOUND_BTN");
        clNotificationCenter.AddObserver(this, "NTF_MUSIC_BTN");
        clNotificationCenter.AddObserver(this, "NTF_BACK_BTN_PRESSED");
        clNotificationCenter.AddObserver(this, "NTF_RESET_TUTORIAL_BTN");
        clNotificationCenter.AddObserver(this, "NTF_RESTORE_PURCHASES_BTN");
        clNotificationCenter.AddObserver(this, "NTF_HD_VISUALS_BTN");
        clNotificationCenter.AddObserver(this, "NTF_BTN_LANGUAGE");
    }

    public override void UnRegisterObservers()
    {
        base.UnRegisterObservers();

        clNotificationCenter.RemoveObserver(this, "NTF_SOUND_BTN");
        clNotificationCenter.RemoveObserver(this, "NTF_MUSIC_BTN");
        clNotificationCenter.RemoveObserver(this, "NTF_BACK_BTN_PRESSED");
        clNotificationCenter.RemoveObserver(this, "NTF_RESET_TUTORIAL_BTN");
        clNotificationCenter.RemoveObserver(this, "NTF_RESTORE_PURCHASES_BTN");
        clNotificationCenter.RemoveObserver(this, "NTF_HD_VISUALS_BTN");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_LANGUAGE");
    }

    #endregion

    #region events

    /// <summary>
    /// Colors follow the sound manager's current state rather than the last tap, so calling this at
    /// any time resyncs the button.
    /// </summary>
    public void SetSfxState()
    {
        bool lOn = clGameRefs.pSoundManager.mGetSoundCapabilities();

        if (lOn)
        {
            btnSfx.color = soundColorOnState;
        }
        else
        {
            btnSfx.color = soundColorOffState;
        }
    }
    public void SetMusicState()
    {
        bool lOn = clGameRefs.pSoundManager.mGetMusicCapabilities();

        if (lOn)
        {
            btnMusic.color = soundColorOnState;
        }
        else
        {
            btnMusic.color = soundColorOffState;
        }
    }
    public void SetVisualsState()
    {
        bool lOn = clGameRefs.pProfileManager.mGetPrefsFX();

        if (lOn)
        {
            btnVisuals.color = soundColorOnState;
        }
        else
        {
            btnVisuals.color = soundColorOffState;
        }
    }

    public void NTF_BACK_BTN_PRESSED()
    {
        // Uses the menu manager singleton directly to return to the main menu panel.
        clMenuManager.GetInstance().RequestMenuIndex(clMenuManager.SUB_IDX_MAIN_MENU);
    }

    public void NTF_SOUND_BTN()
    {
        mChangeSoundSetting();
    }

    public void NTF_MUSIC_BTN()
    {
        mChangeMusicSetting();
    }

    public void NTF_RESET_TUTORIAL_BTN()
    {
        mChangeTutorialSetting();
        // Shown after the tutorial flag has already been saved.
        clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clGUIGlobals.POPUP_IDX.POPUP_IDX_TAPTOPLAY, clLocStrings.cLST_POPUP_TITLE_TUTORIAL[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_WILL_SHOW_NEXT_TIME_PLAY_GAME[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], null);
    }

    public void NTF_RESTORE_PURCHASES_BTN()
    {
        mRestorePurchases();
    }

    public void NTF_HD_VISUALS_BTN()
    {
        mChangeHdFxSetting();
    }

    public void NTF_BTN_LANGUAGE()
    {
        // Cycles languages in order and wraps to 0 after the last index; for example with a
        // cLANGUAGE_LAST_IDX of 3, index 3 becomes 4, exceeds it and wraps to 0, while 2 simply
        // becomes 3.
        clGameData.pLocalization.pLanguageIdx++;

        if (clGameData.pLocalization.pLanguageIdx > clGameData.cLANGUAGE_LAST_IDX)
        {
            clGameData.pLocalization.pLanguageIdx = 0;
        }

        // The wrapped index is what gets saved; afterwards only this panel's labels are refreshed,
        // while clSubMain sets its texts only in Start.
        clGameRefs.pProfileManager.mSetPrefsLanguage(clGameData.pLocalization.pLanguageIdx);

        UpdateMenuLanguage();
    }

    #endregion
}
