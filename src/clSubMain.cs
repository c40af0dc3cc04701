/*
 * Runs the main menu panel: Start localizes its texts and hides the no-ads button when the profile
 * already has no ads, and RegisterObservers subscribes to button notifications named after the
 * public handler methods. The no-ads button checks connectivity, then asks the IAP manager to buy
 * the lifetime no-ads product with mBuyProductCallback. Success posts NTF_REMOVE_ADS_BUTTON, which
 * this panel also observes in order to hide the button, and failure shows an error popup.
 */
using UnityEngine;

public class clSubMain : clSubMenu
{
    public clMenuPositionComponent pMainPivot;
    public GameObject NoAdsPivot;
    public TextMesh txtLocNoAds;
    public TextMesh txtLocTapTo;

    /// <summary>
    /// The callback is passed along so the result returns here once the store reports; when no SKU
    /// matches, the manager starts nothing and the callback never runs.
    /// </summary>
    private void mBuyProduct(int aCategory, int aID)
    {
        clGameRefs.pIAPManager.mPurchaseProduct(aCategory, aID, mBuyProductCallback);
    }

    private void mBuyProductCallback(int aResult, int aCategory, int aProduct)
    {
        // Only the result code is used; codes other than OK and FAILED are ignored.
        switch (aResult)
        {
            case clIAPManager.cRESULT_OK:
                // Posted as a notification rather than hiding the pivot directly, so every
                // observer of this name reacts, this panel included.
                clNotificationCenter.PostNotification(this, "NTF_REMOVE_ADS_BUTTON");
                break;

            case clIAPManager.cRESULT_FAILED:
                clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clGUIGlobals.POPUP_IDX.POPUP_IDX_TAPTOPLAY, clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_TRANSACTION_FAILED[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx]);
                break;

            default:
                break;
        }

    }

    // Use this for initialization
    void Start()
    {
        // Each localized table is indexed by the current language index; the vector table sets a
        // per-language scale for the label.
        txtLocNoAds.text = clLocStrings.cLST_SUB_MAIN_BTN_NO_ADS[clGameData.pLocalization.pLanguageIdx];
        txtLocNoAds.transform.localScale = clLocStrings.cLVEC_SUB_MAIN_BTN_NO_ADS_TXT[clGameData.pLocalization.pLanguageIdx];

        txtLocTapTo.text = clLocStrings.cLST_SUB_MAIN_TAP_TO[clGameData.pLocalization.pLanguageIdx];

        if (pMainPivot == null)
            Debug.Log("ERROR: Main Pivot is null");

        // The button is hidden as soon as the profile reports no ads, so an already owned purchase
        // is reflected when the panel starts.
        NoAdsPivot.SetActive(!clGameRefs.pProfileManager.mGetNoAds());
    }

    public override void SpringInComponents()
    {
        pMainPivot.SpringToShowingPosition();
    }

    public override void SpringOutComponents()
    {
        pMainPivot.SpringToHiddenPosition();
    }

    public override void RegisterObservers()
    {
        // Each name matches a public method of this class; UnRegisterObservers removes the same
        // set.
        base.RegisterObservers();

        clNotificationCenter.AddObserver(this, "NTF_BTN_PLAY");
        clNotificationCenter.AddObserver(this, "NTF_BTN_OPTIONS");
        clNotificationCenter.AddObserver(this, "NTF_BTN_TELBETOR_LIKE");
        clNotificationCenter.AddObserver(this, "NTF_BTN_NO_ADS");
        clNotificationCenter.AddObserver(this, "NTF_REMOVE_ADS_BUTTON");
        clNotificationCenter.AddObserver(this, "NTF_BTN_RATE_APP");
        clNotificationCenter.AddObserver(this, "NTF_BTN_SHOP");
    }

    public override void UnRegisterObservers()
    {
        base.UnRegisterObservers();

        clNotificationCenter.RemoveObserver(this, "NTF_BTN_PLAY");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_OPTIONS");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_TELBETOR_LIKE");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_NO_ADS");
        clNotificationCenter.RemoveObserver(this, "NTF_REMOVE_ADS_BUTTON");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_RATE_APP");
        clNotificationCenter.RemoveObserver(this, "NTF_BTN_SHOP");
    }

    public void NTF_BTN_PLAY()
    {
        clGameRefs.pGameManager.mMenuPlay();
    }

    public void NTF_BTN_OPTIONS()
    {
        clGameRefs.pMenuManager.pScript.RequestMenuIndex(clMenuManager.SUB_IDX_OPTIONS);
    }

    public void NTF_BTN_TELBETOR_LIKE()
    {
        clAndroidTools.mCallTelbetorFacebook();
    }

    public void NTF_BTN_NO_ADS()
    {
        // Without a connection an error popup is shown and no purchase or waiting popup starts.
        if (!clAndroidTools.mIsConnected())
        {
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clGUIGlobals.POPUP_IDX.POPUP_IDX_TAPTOPLAY, clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx]);
            return;
        }

        mBuyProduct(clIAPManager.cSHOP_CATEGORY_LIFETIME, clIAPManager.cSHOP_PRODUCT_NOADS);
    }

    public void NTF_REMOVE_ADS_BUTTON()
    {
        NoAdsPivot.SetActive(false);
    }

    public void NTF_BTN_RATE_APP()
    {
        Application.OpenURL(clGameDefs.cRATE_APP_URL_ADR);
        // Opens the rating page and stores a rate flag of 1 in the profile; nothing here checks
        // whether the page actually opened.
        clGameRefs.pProfileManager.mSetRate(1);
    }

    public void NTF_BTN_SHOP()
    {
        clGameRefs.pMenuManager.pScript.RequestMenuIndex(clMenuManager.SUB_IDX_SHOP);
    }
}
