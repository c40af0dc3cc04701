/*
 * Builds the menu screens, popups and HUD as GameObject trees in code and registers each builder
 * with clContent.mPrefab under a resource path. The sub menu and popup builders use the name
 * tables cSUB_MENUS and cPOPUPS both for the prefab path and for the root object's name, so those
 * tables must stay in the order of the SUB_IDX_* and POPUP_ID_* constants that index them.
 * mMenuMain takes the shadow by loading cPATH_SHADOW through Resources.Load, the same path mShadow
 * is registered under, and hands it to the manager and the popup manager. Small helpers make the
 * pieces every screen repeats: the pivot its content hangs under, buttons (node, BoxCollider and
 * clMenuTouchComponent with a notification), labels and sprites.
 */
using UnityEngine;

/// <summary>
/// The menu content: the menu manager prefab with its popup manager and menu camera, the sub menu
/// screens, the popups and the HUD, each as the GameObject tree its scripts look up. Every button
/// is a named object with a BoxCollider and the touch component its screen listens to.
/// </summary>
public static class clContentMenus
{
	/// <summary>
	/// One path serves both registering mShadow and loading the shadow in mMenuMain, so the two
	/// always name the same asset.
	/// </summary>
	const string cPATH_SHADOW = "Menus/MenuShadow";

	/// <summary>
	/// Prefab names in clMenuManager.SUB_IDX_* order; victory and level select are requested by
	/// nothing, so they have no prefab.
	/// </summary>
	static readonly string[] cSUB_MENUS = { "SubMain", "SubOptions", "SubGameOver", "SubVictory", "SubTutorial", "SubPause", "SubLevelSelect", "SubShop" };

	/// <summary>
	/// Popup prefab names by clPopupManager.POPUP_ID_*, and the buttons each offers.
	/// </summary>
	static readonly string[] cPOPUPS = { "PopupOK", "PopupYesNo", "PopupYesNoCancel", "PopupNoButtons", "PopupOKPitch", "PopupNoButtonsSpinner", "PopupUnlockBall", "PopupEarnedStars", "PopupJustSpinner" };
	/// <summary>
	/// Runs parallel to cPOPUPS, one letter per button that mPopup builds: "AB" gives BtnPopupA and
	/// BtnPopupB, wired to btnA and btnB, and an empty string gives no buttons. It must be as long
	/// as cPOPUPS, because mPopup indexes both by the same id.
	/// </summary>
	static readonly string[] cPOPUP_BUTTONS = { "A", "AB", "ABC", "", "A", "", "A", "A", "" };

	static readonly Color cCOLOR_ON = Color.white;
	/// <summary>
	/// A half grey, used for the sound off state and for a disabled unlock button.
	/// </summary>
	static readonly Color cCOLOR_OFF = new Color( 0.5f, 0.5f, 0.5f, 1 );

	//---------------------------------------------------------------------------------
	public static void mRegister()
	{
		clContent.mPrefab( cPATH_SHADOW, mShadow );
		clContent.mPrefab( clGameDefs.cPREFAB_MENU_MAIN, mMenuMain );

		mSubMenu( clMenuManager.SUB_IDX_MAIN_MENU, mSubMain );
		mSubMenu( clMenuManager.SUB_IDX_OPTIONS, mSubOptions );
		mSubMenu( clMenuManager.SUB_IDX_GAME_OVER, mSubGameOver );
		mSubMenu( clMenuManager.SUB_IDX_TUTORIAL, mSubTutorial );
		mSubMenu( clMenuManager.SUB_IDX_PAUSE, mSubPause );
		mSubMenu( clMenuManager.SUB_IDX_SHOP, mSubShop );

		// Every entry of cPOPUPS is registered, including the spinner-only popups that get no
		// buttons.
		for ( int i = 0; i < cPOPUPS.Length; i++ )
		{
			// lId copies i for the lambda: a for loop has one shared i, so capturing it would give
			// every builder the final value cPOPUPS.Length and index past both tables.
			int lId = i;
			clContent.mPrefab( clPopupManager.cPREFAB_POPUP_PATH + cPOPUPS[i], () => mPopup( lId ) );
		}

		clContent.mPrefab( clGameDefs.cPREFAB_HUD_NAME, mHUD );
	}

	//=================================================================================
	//	Shared pieces
	//=================================================================================
	//---------------------------------------------------------------------------------
	static void mSubMenu( int aIndex, System.Func<GameObject> aBuild )
	{
		// The path is the manager's sub menu folder plus the name at aIndex, so SUB_IDX_SHOP picks
		// "SubShop". mScreen names the root from the same entry, so a wrong index mislabels both
		// the path and the object.
		clContent.mPrefab( clMenuManager.cPREFAB_SUB_MENUS_PATH + cSUB_MENUS[aIndex], aBuild );
	}
	//---------------------------------------------------------------------------------
	static T mScreen<T>( int aIndex ) where T : clSubMenu
	{
		// The root carries only the screen script T; each builder then fills T's public fields
		// with the objects it creates under the pivot.
		return new GameObject( cSUB_MENUS[aIndex] ).AddComponent<T>();
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The pivot that springs a screen's content in and out; the content goes under it.
	/// </summary>
	static GameObject mPivot( clSubMenu aSub, out clMenuPositionComponent aMainPivot )
	{
		// The pivot is a child named MainPivot that carries clMenuPositionComponent. The out
		// parameter lets each builder store it straight into its screen's pMainPivot field while
		// also getting the GameObject to build under.
		aMainPivot = clContent.mNode( "MainPivot", aSub.gameObject ).AddComponent<clMenuPositionComponent>();

		return aMainPivot.gameObject;
	}
	//---------------------------------------------------------------------------------
	static GameObject mButton( string aName, GameObject aParent, string aNotification, Vector3 aPosition )
	{
		// Nothing sets the collider's size here, so it keeps its default. Only the tutorial's
		// full-screen button resizes its collider afterwards.
		GameObject lButton = clContent.mNode( aName, aParent, aPosition );
		lButton.AddComponent<BoxCollider>();
		// Popup buttons pass an empty notification and get theirs later from
		// clPopup.SetNotification.
		lButton.AddComponent<clMenuTouchComponent>().touchNotification = aNotification;

		return lButton;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// A column of plain buttons, given as name and notification pairs.
	/// </summary>
	static void mButtons( GameObject aParent, float aTop, params string[] aNamesAndNotifications )
	{
		// Reads name and notification two at a time, so the count must be even. Each pair drops 1
		// unit, because i steps by 2 and is scaled by 0.5: with aTop -2 the main menu gets BtnShop
		// at y -2, BtnOptions -3, BtnRate -4 and BtnLike -5.
		for ( int i = 0; i < aNamesAndNotifications.Length; i += 2 )
			mButton( aNamesAndNotifications[i], aParent, aNamesAndNotifications[i + 1], new Vector3( 0, aTop - i * 0.5f, 0 ) );
	}
	//---------------------------------------------------------------------------------
	static TextMesh mLabel( string aName, GameObject aParent )
	{
		// Labels sit at the parent's origin, so each label overlays the button it is attached to.
		return clContent.mText( aName, aParent, Vector3.zero );
	}
	//---------------------------------------------------------------------------------
	static SpriteRenderer mSprite( GameObject aObject )
	{
		return aObject.AddComponent<SpriteRenderer>();
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The star-priced random unlock button of the game over and shop screens: its script reads the
	/// fader, touch component and sprite on this one object.
	/// </summary>
	static GameObject mUnlockButton( GameObject aParent, Vector3 aPosition )
	{
		// The sprite and fader go on the button object itself, next to its collider and touch
		// component. The game over and shop screens each set their own colorUnlockDisabled beside
		// the call.
		GameObject lButton = mButton( "BtnUnlock", aParent, "NTF_UNLOCK_BTN", aPosition );
		mSprite( lButton );
		lButton.AddComponent<clMenuColorFader>();

		return lButton;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The shadow behind sub menus and popups: it fades in, and out when asked, then goes.
	/// </summary>
	static GameObject mShadow()
	{
		GameObject lShadow = new GameObject( "MenuShadow" );
		mSprite( lShadow );
		clMenuColorFader lFader = lShadow.AddComponent<clMenuColorFader>();
		// The fader runs between fully transparent black and 60 percent black, and clFadeShadow is
		// handed this same fader component.
		lFader.fadedOutColor = new Color( 0, 0, 0, 0 );
		lFader.fadedInColor = new Color( 0, 0, 0, 0.6f );
		lShadow.AddComponent<clFadeShadow>().fader = lFader;

		return lShadow;
	}

	//=================================================================================
	//	Menu manager
	//=================================================================================
	//---------------------------------------------------------------------------------
	static GameObject mMenuMain()
	{
		GameObject lRoot = new GameObject( "MenuMain" );
		clMenuManager lManager = lRoot.AddComponent<clMenuManager>();
		// The shadow is loaded by its registered path rather than by calling mShadow. The popup
		// manager keeps the clFadeShadow component, and clPopup.AttachShadow instantiates that
		// component's GameObject for each popup.
		GameObject lShadow = (GameObject)Resources.Load( cPATH_SHADOW );

		// Both tables are cloned, so a change to the manager's arrays never reaches the static
		// tables that every later build reads.
		lManager.pSubMenus = (string[])cSUB_MENUS.Clone();
		lManager.initializationMenuIndex = clMenuManager.SUB_IDX_MAIN_MENU;
		lManager.SubMenuShadowPrefab = lShadow;

		// The popup manager lives on a child of the menu root, so it is built and destroyed
		// together with the menu.
		lManager.pPopupManager = clContent.mNode( "PopupManager", lRoot ).AddComponent<clPopupManager>();
		lManager.pPopupManager.pPopupDefinitions = (string[])cPOPUPS.Clone();
		lManager.pPopupManager.pShadowPrefab = lShadow.GetComponent<clFadeShadow>();

		// clMenuCamera finds itself by this exact name.
		GameObject lCamera = clContent.mNode( "MenuCamera", lRoot, new Vector3( 0, 0, -10 ) );
		lManager.pMenuCameraObject = lCamera.AddComponent<Camera>();
		// The orthographic size is half the view height in units, which applies when the camera is
		// orthographic. Depth 1 draws this camera after cameras of lower depth.
		lManager.pMenuCameraObject.orthographicSize = 5;
		lManager.pMenuCameraObject.depth = 1;
		lCamera.AddComponent<clMenuCamera>();

		return lRoot;
	}

	//=================================================================================
	//	Sub menus
	//=================================================================================
	//---------------------------------------------------------------------------------
	static GameObject mSubMain()
	{
		clSubMain lSub = mScreen<clSubMain>( clMenuManager.SUB_IDX_MAIN_MENU );
		// pMainPivot is assigned through the out parameter before any content exists, and every
		// button below is parented to lPivot.
		GameObject lPivot = mPivot( lSub, out lSub.pMainPivot );

		GameObject lPlay = mButton( "BtnPlay", lPivot, "NTF_BTN_PLAY", new Vector3( 0, 1, 0 ) );
		lSub.txtLocTapTo = mLabel( "TxtTapTo", lPlay );

		// NoAdsPivot holds the button object itself, so anything the screen does through that
		// field also covers the button's label and collider.
		lSub.NoAdsPivot = mButton( "BtnNoAds", lPivot, "NTF_BTN_NO_ADS", new Vector3( 1.5f, -1, 0 ) );
		lSub.txtLocNoAds = mLabel( "TxtNoAds", lSub.NoAdsPivot );

		// With aTop -2 these four buttons fall at y -2, -3, -4 and -5, below the no ads button at
		// -1.
		mButtons( lPivot, -2, "BtnShop", "NTF_BTN_SHOP", "BtnOptions", "NTF_BTN_OPTIONS", "BtnRate", "NTF_BTN_RATE_APP", "BtnLike", "NTF_BTN_TELBETOR_LIKE" );

		return lSub.gameObject;
	}
	//---------------------------------------------------------------------------------
	static GameObject mSubOptions()
	{
		clSubOptions lSub = mScreen<clSubOptions>( clMenuManager.SUB_IDX_OPTIONS );
		GameObject lPivot = mPivot( lSub, out lSub.pMainPivot );

		lSub.soundColorOnState = cCOLOR_ON;
		lSub.soundColorOffState = cCOLOR_OFF;
		lSub.txtLocTitle = clContent.mText( "TxtTitle", lPivot, new Vector3( 0, 3.5f, 0 ) );
		lSub.txtCopyright = clContent.mText( "TxtCopyright", lPivot, new Vector3( 0, -4, 0 ) );

		GameObject lSound = mButton( "BtnSound", lPivot, "NTF_SOUND_BTN", new Vector3( -1, 2, 0 ) );
		// btnSfx and btnMusic are SpriteRenderers on the buttons themselves, and the music button
		// gets no label.
		lSub.btnSfx = mSprite( lSound );
		lSub.txtLocSound = mLabel( "TxtSound", lSound );
		lSub.btnMusic = mSprite( mButton( "BtnMusic", lPivot, "NTF_MUSIC_BTN", new Vector3( 1, 2, 0 ) ) );

		GameObject lVisuals = mButton( "BtnHDVisuals", lPivot, "NTF_HD_VISUALS_BTN", new Vector3( 0, 1, 0 ) );
		lSub.btnVisuals = mSprite( lVisuals );
		lSub.txtVisuals = mLabel( "TxtVisuals", lVisuals );

		// The label is built on the button mButton returns, so only the label is stored. Touches
		// on that button reach its notification through the touch component.
		lSub.txtLocResetTutorial = mLabel( "TxtResetTutorial", mButton( "BtnResetTutorial", lPivot, "NTF_RESET_TUTORIAL_BTN", new Vector3( 0, 0, 0 ) ) );
		lSub.txtLocRestorePurchases = mLabel( "TxtRestorePurchases", mButton( "BtnRestorePurchases", lPivot, "NTF_RESTORE_PURCHASES_BTN", new Vector3( 0, -1, 0 ) ) );
		lSub.txtLocLanguageButton = mLabel( "TxtLanguage", mButton( "BtnLanguage", lPivot, "NTF_BTN_LANGUAGE", new Vector3( 0, -2, 0 ) ) );
		mButton( "BtnBack", lPivot, "NTF_BACK_BTN_PRESSED", new Vector3( 0, -3, 0 ) );

		// Debug indicators of the stored ad preferences: read, never shown.
		GameObject lDebug = clContent.mNode( "DebugAds", lPivot );
		// Deactivating the parent keeps all three sprite children inactive in the hierarchy while
		// the screen still holds references to them.
		lDebug.SetActive( false );
		lSub.DEBUG_BannersBtn = mSprite( clContent.mNode( "DebugBanners", lDebug ) );
		lSub.DEBUG_InterstitialsBtn = mSprite( clContent.mNode( "DebugInterstitials", lDebug ) );
		lSub.DEBUG_RewardsBtn = mSprite( clContent.mNode( "DebugRewards", lDebug ) );

		return lSub.gameObject;
	}
	//---------------------------------------------------------------------------------
	static GameObject mSubGameOver()
	{
		clSubGameOver lSub = mScreen<clSubGameOver>( clMenuManager.SUB_IDX_GAME_OVER );
		GameObject lPivot = mPivot( lSub, out lSub.pMainPivot );

		lSub.txtLocTitle = clContent.mText( "TxtTitle", lPivot, new Vector3( 0, 3.5f, 0 ) );
		lSub.gameIconShare = new Texture2D( 4, 4 ) { name = "texGameIconShare" };

		// Score, best and stars: a description and a counting value each, pulsing while counting.
		GameObject lData = clContent.mNode( "DataPivot", lPivot, new Vector3( 0, 2, 0 ) );
		lSub.dataPivotTransform = lData.transform;
		// The arrays are sized from lFields, so pDataDesc[i] and pDataValues[i] share the row
		// order Score, Best, Stars. Rows step 0.6 down inside DataPivot, which sits at y 2: Score
		// at 0, Best at -0.6, Stars at -1.2. Descriptions sit at x -1 and values at x 1.
		string[] lFields = { "Score", "Best", "Stars" };
		lSub.pDataDesc = new TextMesh[lFields.Length];
		lSub.pDataValues = new TextMesh[lFields.Length];
		for ( int i = 0; i < lFields.Length; i++ )
		{
			lSub.pDataDesc[i] = mPulse( clContent.mText( "TxtDesc" + lFields[i], lData, new Vector3( -1, -i * 0.6f, 0 ) ) );
			lSub.pDataValues[i] = mPulse( clContent.mText( "TxtValue" + lFields[i], lData, new Vector3( 1, -i * 0.6f, 0 ) ) );
		}

		// The free coins, unlock and gift buttons all sit at the pivot's origin, on top of one
		// another, each held by its own pivot field.
		lSub.pFreeCoinsPivot = mButton( "BtnFreeCoins", lPivot, "NTF_FREE_COINS_BTN", new Vector3( 0, 0, 0 ) );
		lSub.txtLocBtnRewardStars = mLabel( "TxtFree", lSub.pFreeCoinsPivot );
		lSub.txtRewardAmount = clContent.mText( "TxtRewardAmount", lSub.pFreeCoinsPivot, new Vector3( 0, -0.4f, 0 ) );

		lSub.pUnlockRandomPivot = mUnlockButton( lPivot, new Vector3( 0, 0, 0 ) );
		lSub.colorUnlockDisabled = cCOLOR_OFF;
		lSub.pGiftPivot = mButton( "BtnGift", lPivot, "NTF_GIFT_BTN", new Vector3( 0, 0, 0 ) );

		// With aTop -1 the five buttons run from y -1 down to -5.
		mButtons( lPivot, -1, "BtnTryAgain", "NTF_TRY_AGAIN_BTN", "BtnMenu", "NTF_GO_MENU_BTN", "BtnShop", "NTF_GO_SHOP_BTN",
			"BtnLeaderboard", "NTF_GAME_CENTER", "BtnShare", "NTF_FACEBOOK_RANT" );

		return lSub.gameObject;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// Rests at full size and swells by a quarter while its field counts up.
	/// </summary>
	static TextMesh mPulse( TextMesh aText )
	{
		// The text is scaled to 1.25 before the scaler is added, and the scaler's scaledOutScale
		// is 1.
		aText.transform.localScale = Vector3.one * 1.25f;
		clMenuScaler lScaler = aText.gameObject.AddComponent<clMenuScaler>();
		lScaler.scaledOutScale = Vector3.one;
		lScaler.initialState = clMenuScaler.STATE.STATE_SCALE_IN;

		// Returns the same TextMesh, so a caller can wrap mText inline and store the result.
		return aText;
	}
	//---------------------------------------------------------------------------------
	static GameObject mSubTutorial()
	{
		clSubTutorial lSub = mScreen<clSubTutorial>( clMenuManager.SUB_IDX_TUTORIAL );
		GameObject lPivot = mPivot( lSub, out lSub.pMainPivot );

		// The lines step down by 0.6 in two groups: three lines from y 3 to 1.8, then two lines at
		// 0 and -0.6.
		lSub.txtLocTapAndHold = clContent.mText( "TxtTapAndHold", lPivot, new Vector3( 0, 3, 0 ) );
		lSub.txtLocAnywhere = clContent.mText( "TxtAnywhere", lPivot, new Vector3( 0, 2.4f, 0 ) );
		lSub.txtLocToSlowDown = clContent.mText( "TxtToSlowDown", lPivot, new Vector3( 0, 1.8f, 0 ) );
		lSub.txtLocRelease = clContent.mText( "TxtRelease", lPivot, new Vector3( 0, 0, 0 ) );
		lSub.txtLocToGoFast = clContent.mText( "TxtToGoFast", lPivot, new Vector3( 0, -0.6f, 0 ) );

		// The whole screen starts the game.
		mButton( "BtnGoGame", lPivot, "NTF_GO_GAME_BTN", Vector3.zero ).GetComponent<BoxCollider>().size = new Vector3( 8, 10, 1 );

		return lSub.gameObject;
	}
	//---------------------------------------------------------------------------------
	static GameObject mSubPause()
	{
		clSubPause lSub = mScreen<clSubPause>( clMenuManager.SUB_IDX_PAUSE );
		GameObject lPivot = mPivot( lSub, out lSub.pMainPivot );

		lSub.txtLocTitle = clContent.mText( "TxtTitle", lPivot, new Vector3( 0, 2, 0 ) );
		// aTop 1 puts Continue at y 1, Retry at 0 and Menu at -1, under the title at 2.
		mButtons( lPivot, 1, "BtnContinue", "NTF_CONTINUE_BTN", "BtnRetry", "NTF_RETRY_BTN", "BtnMenu", "NTF_GO_MENU_BTN" );

		return lSub.gameObject;
	}
	//---------------------------------------------------------------------------------
	static GameObject mSubShop()
	{
		clSubShop lSub = mScreen<clSubShop>( clMenuManager.SUB_IDX_SHOP );
		GameObject lPivot = mPivot( lSub, out lSub.pMainPivot );

		lSub.txtCurrency = clContent.mText( "TxtCurrency", lPivot, new Vector3( 0, 3.5f, 0 ) );
		lSub.swipeControl = clContent.mNode( "SwipeControl", lPivot, new Vector3( 0, 0.5f, 0 ) ).AddComponent<clSwipeControl>();
		// The block is built fresh on each shop build and is never parented, so it stays a
		// separate root that productPrefab points at.
		lSub.productPrefab = mStoreProduct();
		lSub.colorDefaultCover = cCOLOR_ON;
		lSub.colorSelectedCover = Color.yellow;

		// One texture per ball, named with two digits: i = 7 gives texBall_07. The count comes
		// from clGameDefs.cNUMBER_BALLS.
		lSub.ballTextures = new Texture2D[clGameDefs.cNUMBER_BALLS];
		for ( int i = 0; i < lSub.ballTextures.Length; i++ )
			lSub.ballTextures[i] = new Texture2D( 4, 4 ) { name = "texBall_" + i.ToString( "00" ) };

		// Here the unlock button sits at y -2 and the back button below it at -3.5, unlike the
		// game over screen, where the unlock button sits at the origin.
		lSub.pUnlockRandomPivot = mUnlockButton( lPivot, new Vector3( 0, -2, 0 ) );
		lSub.colorUnlockDisabled = cCOLOR_OFF;
		mButton( "BtnBack", lPivot, "NTF_BACK_BTN_PRESSED", new Vector3( 0, -3.5f, 0 ) );

		return lSub.gameObject;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The swipe block that the shop instantiates per pair of balls; not placed in the shop tree,
	/// so the shop keeps pointing at this asset.
	/// </summary>
	static GameObject mStoreProduct()
	{
		GameObject lBlock = new GameObject( "StoreProduct" );
		clSWBStoreProduct lProduct = lBlock.AddComponent<clSWBStoreProduct>();
		// blockItem has two slots, so each block holds two balls. The x of i - 0.5 places them at
		// -0.5 and 0.5.
		lProduct.blockSize = new Vector2( 4, 2 );
		lProduct.blockItem = new clSWBStoreProduct.clBlockItem[2];

		for ( int i = 0; i < lProduct.blockItem.Length; i++ )
		{
			GameObject lButton = mButton( "BtnBall", lBlock, "NTF_BLOCK_ITEM_TOUCH", new Vector3( i - 0.5f, 0, 0 ) );
			// It is added after mButton, so its Start finds the clMenuTouchComponent on the same
			// object.
			lButton.AddComponent<clContentProductName>();
			GameObject lOwned = clContent.mNode( "Purchased", lButton );
			GameObject lLocked = clContent.mNode( "NotPurchased", lButton );

			// touchComponent reads back the component mButton added. The cover sprite sits on the
			// button, the ball sprite on a Ball child of Purchased, and the cost label under
			// NotPurchased, and the item holds both children as pivots.
			lProduct.blockItem[i] = new clSWBStoreProduct.clBlockItem
			{
				touchComponent = lButton.GetComponent<clMenuTouchComponent>(),
				cover = mSprite( lButton ),
				purchasedPivot = lOwned,
				ballTexture = mSprite( clContent.mNode( "Ball", lOwned ) ),
				notPurchasedPivot = lLocked,
				txtCost = mLabel( "TxtCost", lLocked ),
			};
		}

		return lBlock;
	}

	//=================================================================================
	//	Popups
	//=================================================================================
	//---------------------------------------------------------------------------------
	static GameObject mPopup( int aId )
	{
		GameObject lRoot = new GameObject( cPOPUPS[aId] );
		clPopup lPopup;
		// Buttons go on the root unless the unlock popup redirects them to its OkBtnPivot child
		// through lButtons.
		GameObject lButtons = lRoot;

		switch ( aId )
		{
			// Only the unlock and earned stars popups get subclasses; every other id gets a plain
			// clPopup, and for the unlock popup, lPopup refers to the subclass instance.
			case clPopupManager.POPUP_ID_UNLOCK_CHAR:
				clPopupFunnyUnlock lUnlock = lRoot.AddComponent<clPopupFunnyUnlock>();
				lUnlock.okBtnPivot = lButtons = clContent.mNode( "OkBtnPivot", lRoot );
				mUnlockShowcase( lUnlock );
				lPopup = lUnlock;
				break;
			case clPopupManager.POPUP_ID_EARNED_STARS:
				clPopupEarnedStars lStars = lRoot.AddComponent<clPopupEarnedStars>();
				lStars.txtAmount = clContent.mText( "TxtAmount", lRoot, new Vector3( 0, 0.5f, 0 ) );
				lPopup = lStars;
				break;
			default:
				lPopup = lRoot.AddComponent<clPopup>();
				break;
		}

		// Only the bare spinner popup has no caption or message. Its fields stay null, which
		// clPopup.SetText skips over.
		if ( aId != clPopupManager.POPUP_ID_JUST_SPINNER )
		{
			lPopup.txtCaption = clContent.mText( "TxtCaption", lRoot, new Vector3( 0, 1.5f, 0 ) );
			lPopup.txtMessage = clContent.mText( "TxtMessage", lRoot, new Vector3( 0, 0.5f, 0 ) );
		}

		string lKeys = cPOPUP_BUTTONS[aId];
		for ( int i = 0; i < lKeys.Length; i++ )
		{
			// The popup manager sets the notification when it shows the popup.
			GameObject lButton = mButton( "BtnPopup" + lKeys[i], lButtons, string.Empty, new Vector3( ( i - ( lKeys.Length - 1 ) * 0.5f ) * 1.5f, -1, 0 ) );
			clMenuTouchComponent lTouch = lButton.GetComponent<clMenuTouchComponent>();
			TextMesh lLabel = mLabel( "TxtButton" + lKeys[i], lButton );
			// Only A, B and C are wired here. btnD and btnSelfCancel stay null, so their setters
			// in clPopup return without effect.
			switch ( lKeys[i] )
			{
				case 'A': lPopup.btnA = lTouch; lPopup.txtButtonA = lLabel; break;
				case 'B': lPopup.btnB = lTouch; lPopup.txtButtonB = lLabel; break;
				case 'C': lPopup.btnC = lTouch; lPopup.txtButtonC = lLabel; break;
			}
		}

		return lRoot;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The spinning unlocked ball with its shadow and impact particles; the animation that drives it
	/// is stood in for by clContentAnimEvents.
	/// </summary>
	static void mUnlockShowcase( clPopupFunnyUnlock aPopup )
	{
		GameObject lPivot = clContent.mNode( "UnlockBallPivot", aPopup.gameObject );
		clUnlockBallPivot lUnlock = lPivot.AddComponent<clUnlockBallPivot>();
		lUnlock.popupScript = aPopup;
		lUnlock.impactParticles = clContent.mNode( "ImpactParticles", lPivot );
		// The impact particles start inactive.
		lUnlock.impactParticles.SetActive( false );

		// The showcase's first renderer must be the mesh: its material is swapped for the ball's.
		GameObject lBall = clContent.mNode( "BallShowcase", lPivot );
		// With the as cast, sharedMaterial is left null if the load finds nothing or finds
		// something other than a Material.
		lBall.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load( "Materials/matBall_00", typeof( Material ) ) as Material;
		// The trail is added after the MeshRenderer, which keeps the mesh first among the object's
		// renderers.
		lBall.AddComponent<TrailRenderer>();
		lUnlock.ballShowcase = lBall.AddComponent<clBallShowcase>();
		// The shadow sprite is a sibling of the ball under the pivot, not a child of it, so it
		// does not follow the ball's own transform.
		lUnlock.ballShowcase.ballShadow = mSprite( clContent.mNode( "BallShadow", lPivot ) );

		clContentAnimEvents lAnimation = lPivot.AddComponent<clContentAnimEvents>();
		// Times pair with events by index: ANIM_EVENT_IMPACT at 0.5 seconds and
		// ANIM_EVENT_ACTIVATE_OK_BTN at 1.0 second. Both are sent to the pivot object that holds
		// clUnlockBallPivot.
		lAnimation.pTimes = new float[] { 0.5f, 1.0f };
		lAnimation.pEvents = new string[] { "ANIM_EVENT_IMPACT", "ANIM_EVENT_ACTIVATE_OK_BTN" };
	}

	//=================================================================================
	//	HUD
	//=================================================================================
	//---------------------------------------------------------------------------------
	static GameObject mHUD()
	{
		GameObject lRoot = new GameObject( "HUD" );
		clHUD lHUD = lRoot.AddComponent<clHUD>();

		// clHUD fades the score through its font's material and sorts its renderer.
		TextMesh lScore = clContent.mText( "TxtScore", lRoot, Vector3.zero );
		lScore.gameObject.AddComponent<MeshRenderer>();
		lScore.font = new Font { name = "fntHUD", material = new Material( Shader.Find( "GUI/Text Shader" ) ) { name = "matFontHUD" } };
		// clEntry pairs the score's transform with its TextMesh.
		lHUD.pScore = new clHUD.clEntry { pTransform = lScore.transform, pValue = lScore };

		GameObject lPause = clContent.mNode( "BtnPause", lRoot );
		// The pause button is built by hand with a clButton rather than through mButton, so it has
		// no clMenuTouchComponent or notification.
		lPause.AddComponent<BoxCollider>();
		lHUD.pBtPause = new clHUD.clBtPause { pTransform = lPause.transform, pRenderer = mSprite( lPause ), pScript = lPause.AddComponent<clButton>() };

		return lRoot;
	}
}

/// <summary>
/// Stands in for an animation clip's events: sends each event to this object at its time after the
/// object starts (unscaled time, as menus run during pause).
/// </summary>
public class clContentAnimEvents : MonoBehaviour
{
	/// <summary>
	/// These run parallel, with pTimes[i] as the second at which pEvents[i] fires. pTimes must be
	/// at least as long as pEvents and ascending, because an event waits until every earlier one
	/// has fired.
	/// </summary>
	public float[] pTimes;
	public string[] pEvents;

	private float pElapsed;
	private int pNext;

	void Update()
	{
		pElapsed += Time.unscaledDeltaTime;
		// A while loop rather than an if, so a long frame that passes several times fires every
		// due event in order within that frame. pNext only grows, so each event fires once, and
		// SendMessage reaches every component on this object.
		while ( pNext < pEvents.Length && pElapsed >= pTimes[pNext] )
			SendMessage( pEvents[pNext++], null, SendMessageOptions.DontRequireReceiver );
	}
}

/// <summary>
/// Names a shop product button after the product id that the shop gave it ("BtnBall07"), so every
/// copy of the shared block prefab can be told apart.
/// </summary>
public class clContentProductName : MonoBehaviour
{
	void Start()
	{
		// PadLeft pads a one-character hash to two: "7" becomes "07", giving BtnBall07, while
		// longer hashes stay as they are. A null hash would throw here, so the hash must be set
		// before Start.
		name = "BtnBall" + GetComponent<clMenuTouchComponent>().touchNotificationHash.PadLeft( 2, '0' );
	}
}
