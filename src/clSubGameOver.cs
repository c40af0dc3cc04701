using UnityEngine;

public class clSubGameOver : clSubMenu
{
	/// <summary>
	/// Indices into pDataDesc, pDataValues and the value buffers. Both inspector arrays need at
	/// least DATA_FIELD_COUNT entries.
	/// </summary>
	public const int DV_LEVEL_SCORE = 0;
	public const int DV_TOTAL_SCORE = 1;
	public const int DV_TOTAL_STARS = 2;
	public const int DATA_FIELD_COUNT = 3;

	// Internal state machine
	private const int STATE_WAIT_STOP_MOVING = 0;
	private const int STATE_SETUP_NEXT_BANG_FIELD = 1;
	private const int STATE_BANG_FIELD = 2;
	/// <summary>
	/// Only the first two states are reached with currentState++, so WAIT_STOP_MOVING and
	/// SETUP_NEXT_BANG_FIELD must stay consecutive. The gaps before 30 and 40 are never stepped
	/// through.
	/// </summary>
	private const int STATE_BANG_OVER = 30;
	private const int STATE_IDLE = 40;

	// Incrementation variables
	private const int INCREMENT_STEPS_PER_FIELD = 5;
	private const float INCREMENT_DELAY_PER_STEP = 0.016f;

	// Rewards
	public const int cVIDEO_REWARD_STAR_AMOUNT = 10;
	public const int cGIFT_INTERVAL_IN_SECONDS = 240;

    //
    // Vars
    //
    private bool pDisplayAd;

    //
    // Localized strings
    //
    public TextMesh txtLocTitle;
	public TextMesh txtLocBtnRewardStars;

	//
	// Data value refs
	//
	public TextMesh[] pDataDesc;
	public TextMesh[] pDataValues;
	
	//
	// Housekeeping
	//
	private stScore pScore;
	private int oldStarCount;
	
	//
	// Bang effect variables
	//
	public int currentState;
	public int currentFieldIndex;
	private int[] dataTargetValues;
	private int[] dataBufferValues;
	private int currentFieldIncrementAmmount;
	private float incrementElapsedTime;
	bool soundCounterFlipState;
	
	// We add some house keeping variables here
	private float elapsedTime;
	
	// Main menu component used to slide the menu
	public clMenuPositionComponent pMainPivot;

	public Texture2D gameIconShare;
	
	// The message for date/status of the current level
	public TextMesh txtMessage;
	
	// Pivot for positioning on screen
	public Transform dataPivotTransform;


	// Free coins button
	public GameObject pFreeCoinsPivot;
	private bool freeCoinsButtonIsActive;
	private int popupIncentivised_ID;
    public TextMesh txtRewardAmount;

    // Button unlock random
    public GameObject pUnlockRandomPivot;
    public Color colorUnlockDisabled;
    private clMenuColorFader pUnlockColorFader;
    private clMenuTouchComponent pUnlockTouchComponent;

    // Free star button
    // Counts from the start of the game (Time.time 0): Time.time may not be read while the menu
    // is being loaded, when this initializer runs.
    public static double nextGiftTime = cGIFT_INTERVAL_IN_SECONDS;
    /// <summary>
    /// Gift amounts in order of turns. ExecuteGift stops advancing at the last index, so every gift
    /// after the second gives 10 stars.
    /// </summary>
    public static int[] cFREE_GIFT_STAR_AMOUNT = { 30, 20, 10 };
    public static int currentFreeGiftTurn = 0;
    public GameObject pGiftPivot;

    // Ads
    private void mShowAds() 
    {
        // Runs every frame from Update. The flag stays set while an interstitial is requested but
        // not yet loaded, so showing is retried each frame until it loads. It is cleared without
        // showing when the profile has no-ads or no interstitial was requested, so at most one
        // interstitial is shown per instance.
        if (pDisplayAd)
        {
            if (!clGameRefs.pProfileManager.mGetNoAds())
            {
                if (clGameRefs.pAdManager.pRequest.pInterstitial)
                {
                    if (clGameRefs.pAdManager.mIsInterstitialLoaded())
                    {
                        pDisplayAd = false;

                        // Show ad
                        clGameRefs.pAdManager.mShowInterstitial();
                    }
                }
                else
                {
                    pDisplayAd = false;
                }
			}
			else
			{
				pDisplayAd = false;
			}
        }
    }

	// Use this for initialization
	void Start ()
	{
        // Localization
        txtLocTitle.text = clLocStrings.cLST_SUB_GAME_OVER_TITLE[clGameData.pLocalization.pLanguageIdx];
        txtLocBtnRewardStars.text = clLocStrings.cLST_SUB_GAME_OVER_FREE[clGameData.pLocalization.pLanguageIdx];
        pDataDesc[DV_LEVEL_SCORE].text = clLocStrings.cLST_SUB_GAME_OVER_DESC_SCORE[clGameData.pLocalization.pLanguageIdx];
        pDataDesc[DV_TOTAL_SCORE].text = clLocStrings.cLST_SUB_GAME_OVER_DESC_BEST[clGameData.pLocalization.pLanguageIdx];

        // Free coins KO
        pFreeCoinsPivot.SetActive(false);
		freeCoinsButtonIsActive = false;
        txtRewardAmount.text = cVIDEO_REWARD_STAR_AMOUNT.ToString();

        // Rand button KO
        pUnlockRandomPivot.SetActive(true);
        pUnlockColorFader = pUnlockRandomPivot.GetComponent<clMenuColorFader>();
        pUnlockTouchComponent = pUnlockRandomPivot.GetComponent<clMenuTouchComponent>();
        pUnlockColorFader.enabled = false;
        pUnlockTouchComponent.SetInputEnabled(false);
        pUnlockRandomPivot.GetComponent<SpriteRenderer>().color = colorUnlockDisabled;

        // Gift KO
        pGiftPivot.SetActive(false);

        // This should be consumed on the first instance of the game over
        pDisplayAd = true;

		// Reset timer
		elapsedTime = 0.0f;
		
		// Initialize buffer and target values
		dataTargetValues = new int[DATA_FIELD_COUNT];
		dataBufferValues = new int[DATA_FIELD_COUNT];
		
		// Add stars
		oldStarCount = clGameRefs.pProfileManager.mGetShopStars();
		// oldStarCount is read before this round's stars are added. The star field then counts up
		// from the old total to the new one.
		clGameRefs.pProfileManager.mAddShopStars(clGameData.pStars.pCount);
		
		// Get the previous level high score from the profile manager
		clGameRefs.pProfileManager.mGetTotalScore(ref pScore.pPrevious, ref pScore.pBest);

		// Config the total score (fill in the score if its better than the old one)
		clGameRefs.pProfileManager.mSetTotalScore();
		
		// Save in disk
		clGameRefs.pProfileManager.mSaveData();
		
		// Set data in our local array for later
		dataTargetValues[DV_LEVEL_SCORE] = clGameData.pProperties.pScore;
		dataTargetValues[DV_TOTAL_SCORE] = pScore.pBest;
		dataTargetValues[DV_TOTAL_STARS] = clGameRefs.pProfileManager.mGetShopStars();
		
		// Reset value fields
		ResetValueFields();
		
		// Bind some values that must start being viewed right away
		dataBufferValues[DV_TOTAL_SCORE] = pScore.pPrevious;
		pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue(pScore.pPrevious);
		
		dataBufferValues[DV_TOTAL_STARS] = oldStarCount;
		pDataValues[DV_TOTAL_STARS].text = clAuxFunctions.mFormatValue(oldStarCount);

		// Internal state
		currentState = STATE_WAIT_STOP_MOVING;

		// Evaluate fill free coins state
		EvaluateFreeCoinsOpportunity();
	}
	
	//
	// Reset value fields
	//
	private void ResetValueFields()
	{
		for (int i=0; i<DATA_FIELD_COUNT; i++)
		{
			dataBufferValues[i] = 0;
			pDataValues[i].text = dataBufferValues[i].ToString();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(currentState)
		{
		case STATE_WAIT_STOP_MOVING:
			
			// Counting starts only after the menu slide has finished, so the fields are not
			// animated while moving.
			if (pMainPivot.IsIdle())
			{
				// Initialize the field index
				currentFieldIndex = -1;
				
				// Jump to next state
				currentState++;
			}
			
			break;
			
		case STATE_SETUP_NEXT_BANG_FIELD:

			// Jump to next field
			currentFieldIndex++;
			
			// Repeat until we hit something
			int lLoopPreventCounter = 0;
			// Skips fields whose target is 0, leaving their text at the value already shown. Each
			// pass either stops or advances the index, so it ends within DATA_FIELD_COUNT passes.
			while(true)
			{
				lLoopPreventCounter++;
				
				// Stop when we find the setting or when we execeed the maximum vaues, which indicates the end
				if (currentFieldIndex >= DATA_FIELD_COUNT)
				{
					break;
				}
				
				// Stop when we find a value that is not 0
				if (dataTargetValues[currentFieldIndex] != 0)
				{
					break;
				}
				
				// Model value is 0, Jump to next field
				currentFieldIndex++;
				
				// Loop prevention
				if (lLoopPreventCounter > 500)
				{
					Debug.Log("WARNING: Loop prevent trigger! Something is wrong...");
					
					// Escape loop
					break;
				}
			}
			
			// Validate if we are OK to proceed to the bang process
			if (currentFieldIndex < DATA_FIELD_COUNT)
			{
				// Trigger scales
				if (pDataDesc[currentFieldIndex] != null)
				{
					clMenuScaler lScaler = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
					if (lScaler != null)
					{
						lScaler.ScaleIn(false);
					}
				}

				if (pDataValues[currentFieldIndex] != null)
				{
					clMenuScaler lScaler =  pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
					if (lScaler != null)
					{
						lScaler.ScaleIn(false);
					}
				}
				
				// Initialize bang
				currentFieldIncrementAmmount = dataTargetValues[currentFieldIndex]/INCREMENT_STEPS_PER_FIELD;
				// Targets below 5 give a step of 0, which would never reach the target. A minimum
				// of 1 keeps the count moving, so a target of 3 takes three steps.
				if (currentFieldIncrementAmmount <= 0)
				{
					currentFieldIncrementAmmount = 1;
				}

				incrementElapsedTime = 0.0f;
				
				// Move to next state
				currentState = STATE_BANG_FIELD;
			}
			else
			{
				// No more fields to proceed
				currentState = STATE_BANG_OVER;
			}
			
			break;
			
		case STATE_BANG_FIELD:
			
			// Update elapsed timed
			incrementElapsedTime += Time.deltaTime;
			
			// Check if its time to update a new value
			if (incrementElapsedTime > INCREMENT_DELAY_PER_STEP)
			{
				// Play sound effect every two ticks
				if (soundCounterFlipState)
				{
					clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_POINTS);
				}
				soundCounterFlipState = !soundCounterFlipState;

				// Consume elapsed time
				incrementElapsedTime = 0.0f;
				
				// Increment
				dataBufferValues[currentFieldIndex] += currentFieldIncrementAmmount;
				
				// Validate crossover
				if (dataBufferValues[currentFieldIndex] >= dataTargetValues[currentFieldIndex])
				{
					// Cap the value
					dataBufferValues[currentFieldIndex] = dataTargetValues[currentFieldIndex];
					
					// Trigger scales
					if (pDataDesc[currentFieldIndex] != null)
					{
						clMenuScaler lScaler = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
						if (lScaler != null)
						{
							lScaler.ScaleOut(false);
						}
					}
					
					if (pDataValues[currentFieldIndex] != null)
					{
						clMenuScaler lScaler = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
						if (lScaler != null)
						{
							lScaler.SetScaledOut();
						}
					}

					// Jump to the next field
					currentState = STATE_SETUP_NEXT_BANG_FIELD;
				}
				
				// Update current field
				pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue(dataBufferValues[currentFieldIndex]);
			}
			
			break;			
			
		case STATE_BANG_OVER:
			
			// Jump to next state
			currentState = STATE_IDLE;
			
			break;
			
		}

        // Eval ads
        mShowAds();
	}
	
	// Show components
	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition(0.0f);
		AttachShadow();
		
		// Play game over music
		clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_GAME_OVER, true, 0);
	}
	
	// Hide components on animation down
	public override void SpringOutComponents()
	{
		pMainPivot.SpringToHiddenPosition(0.0f);
		RemoveShadow();
		
		clGameRefs.pSoundManager.mStopMusic();
	}
	
	// Register observers
	public override void RegisterObservers()
	{
		base.RegisterObservers();
		
		clNotificationCenter.AddObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.AddObserver(this, "NTF_TRY_AGAIN_BTN");
		clNotificationCenter.AddObserver(this, "NTF_GAME_CENTER");
		clNotificationCenter.AddObserver(this, "NTF_FACEBOOK_RANT");
		clNotificationCenter.AddObserver(this, "NTF_GO_SHOP_BTN");

		clNotificationCenter.AddObserver(this, "NTF_FREE_COINS_BTN");
		clNotificationCenter.AddObserver(this, "NTF_INCENTIVISED_REWARD_COMPLETE");
		clNotificationCenter.AddObserver(this, "NTF_INCENTIVISED_VIDEO_AVAILABLE");
		clNotificationCenter.AddObserver(this, "NTF_INCENTIVISED_VIDEO_FAILED");

		// Every notification added here must also be removed in UnRegisterObservers. Each name
		// matches a public method of this class.
		clNotificationCenter.AddObserver(this, "NTF_UNLOCK_BTN");

        clNotificationCenter.AddObserver(this, "NTF_GIFT_BTN");
    }
	
	// Unregister observers
	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
		
		clNotificationCenter.RemoveObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_TRY_AGAIN_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_GAME_CENTER");
		clNotificationCenter.RemoveObserver(this, "NTF_FACEBOOK_RANT");
		clNotificationCenter.RemoveObserver(this, "NTF_GO_SHOP_BTN");

		clNotificationCenter.RemoveObserver(this, "NTF_FREE_COINS_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_INCENTIVISED_REWARD_COMPLETE");
		clNotificationCenter.RemoveObserver(this, "NTF_INCENTIVISED_VIDEO_AVAILABLE");
		clNotificationCenter.RemoveObserver(this, "NTF_INCENTIVISED_VIDEO_FAILED");

		clNotificationCenter.RemoveObserver(this, "NTF_UNLOCK_BTN");

        clNotificationCenter.RemoveObserver(this, "NTF_GIFT_BTN");
    }

    // Unlock random ball
    private void UnlockRandomBall()
    {
        //Take out 100 currency points
        clProfileManagerDefs.stShop lShopData = clGameRefs.pProfileManager.mGetShopData();
        // The shop data is changed as a copy-and-set: stars, ownership and selected index are
        // written back together by mSetShopData, then saved.
        lShopData.pStars -= clSubShop.cRANDOM_BALL_COST;

        // Save purchase
        int lIndex = clGameRefs.pProfileManager.mGetRandomBallForPurchase();
        lShopData.pBall[lIndex] = true;
        lShopData.pIndex = lIndex;
        clGameRefs.pProfileManager.mSetShopData(lShopData);

        // Save
        clGameRefs.pProfileManager.mSaveData();

        // Update currency
        UpdatePlayerCurrency();

        // Show ok popup
        clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
            clPopupManager.POPUP_ID_UNLOCK_CHAR,
            clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
            string.Empty,
            clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
            string.Empty);
    }

    // Execute free gift
    private void ExecuteGift()
    {
        int lStars = cFREE_GIFT_STAR_AMOUNT[currentFreeGiftTurn];

        // Set amount
        clPopupEarnedStars.rewardAmount = lStars;

        // Show ok popup
        clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
            clPopupManager.POPUP_ID_EARNED_STARS,
            clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
            clLocStrings.cLST_POPUP_MSG_YOU_EARNED[clGameData.pLocalization.pLanguageIdx],
            clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
            string.Empty);

        // Save stars
        clGameRefs.pProfileManager.mAddShopStars(lStars);
        clGameRefs.pProfileManager.mSaveData();

        // Update currency
        UpdatePlayerCurrency();

        // Next gift amount
        if (currentFreeGiftTurn < cFREE_GIFT_STAR_AMOUNT.Length - 1)
        {
            currentFreeGiftTurn++;
        }
    }

    //
    // Cut the crap of the vicinity when interacting with buttons
    //
    private void CutTheCrap()
	{
		// Any button press skips the count-up and shows every target at once. Handlers that change
		// the star total call this first, then UpdatePlayerCurrency, so the new total is not
		// overwritten by the stale target.
		if (currentState != STATE_IDLE)
		{
			currentState = STATE_IDLE;
			for (int i=0; i<DATA_FIELD_COUNT; i++)
			{
				// Trigger scales
				if (pDataDesc[i] != null)
				{
					clMenuScaler lScaler = pDataDesc[i].gameObject.GetComponent<clMenuScaler>();
					if (lScaler != null)
					{
						lScaler.ScaleOut(false);
					}
				}
				
				if (pDataValues[i] != null)
				{
					clMenuScaler lScaler = pDataValues[i].gameObject.GetComponent<clMenuScaler>();
					if (lScaler != null)
					{
						lScaler.SetScaledOut();
					}
				}
				
				// For stars this is the total captured in Start. Later rewards are shown only
				// through UpdatePlayerCurrency.
				pDataValues[i].text = clAuxFunctions.mFormatValue(dataTargetValues[i]);
			}
		}
	}

	// Set data pivot node in the center of the screen
	private void SetDataPivotCenterScreen()
	{
		dataPivotTransform.localPosition = new Vector3(dataPivotTransform.localPosition.x,
		                                               1.14f,
		                                               dataPivotTransform.localPosition.z);
	}

	//
	// Update Player Currency
	//
	private void UpdatePlayerCurrency()
	{
		pDataValues[DV_TOTAL_STARS].text = clAuxFunctions.mFormatValue(clGameRefs.pProfileManager.mGetShopStars());
	}
	
	//
	// Evaluate if we can offer a free video to the player
	//
	private void EvaluateFreeCoinsOpportunity()
	{
        // Highest priority is video
		if (clGameRefs.pAdManager.pEnableVideo)
        {
            // Hide unlock
            pUnlockRandomPivot.SetActive(false);

            ShowFreeCoinsVideoAd();
        }
        else
        {
            // Verify criteria for unlocking random
            bool lCanOffer = (clGameRefs.pProfileManager.mGetShopStars() >= clSubShop.cRANDOM_BALL_COST);
            bool lBallsAvailable = clGameRefs.pProfileManager.mGetBallsAvailableForPurchase();
            if (lCanOffer && lBallsAvailable)
            {
                // Fade in the butRandomPivot
                pUnlockColorFader.enabled = true;
                pUnlockRandomPivot.SetActive(true);
                pUnlockTouchComponent.SetInputEnabled(true);
            }
            else
            {
                // With no balls left to buy, the method returns before the gift check, so no gift
                // is offered and the gift timer is not consumed.
                if (!lBallsAvailable)
                {
                    // Hide button
                    pUnlockRandomPivot.gameObject.SetActive(false);

                    // Descend content
                    SetDataPivotCenterScreen();
                    return;
                }

                // Evaluate gift opportunity
                bool lOfferGift = false;
                // The timer restarts only when a gift is actually offered. Missed rounds do not
                // queue extra gifts.
                if (Time.time > nextGiftTime)
                {
                    lOfferGift = true;
                    nextGiftTime = Time.time + cGIFT_INTERVAL_IN_SECONDS;
                }

                // Show free gift
                if (lOfferGift)
                {
                    // Hide unlock
                    pUnlockRandomPivot.SetActive(false);

                    // Show gift
                    pGiftPivot.SetActive(true);
                }
            }
        }
	}

    // Show free coins button
	private void ShowFreeCoinsVideoAd()
	{
		freeCoinsButtonIsActive = true;
        pFreeCoinsPivot.SetActive(true);
    }

	// Hide free coins button
	private void HideFreeCoinsVideoAd()
	{
		freeCoinsButtonIsActive = false;
		pFreeCoinsPivot.SetActive(false);
	}
	
	// Free coins button pressed
	public void NTF_FREE_COINS_BTN()
	{
		// Must ensure network is online
		if (!clAndroidTools.mIsConnected())
		{
			// Throw an error popup
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
				clPopupManager.POPUP_ID_OK_A,
				clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
				clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
				clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
				string.Empty);
		}
		else
		{
			// Cut the crap
			CutTheCrap();
			
			// Hide the free coins button
			HideFreeCoinsVideoAd();
			
			// Request a free video
			clGameRefs.pAdManager.mRequestVideo();
			
			// Show a popup informing that the reward will be available
			popupIncentivised_ID = clGameRefs.pMenuManager.pScript.pPopupManager.
				RequestPopupNoButtons(
				clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER,
				clLocStrings.cLST_POPUP_TITLE_FREE_STARS[clGameData.pLocalization.pLanguageIdx],
				clLocStrings.cLST_POPUP_MSG_PLEASE_WAIT[clGameData.pLocalization.pLanguageIdx],
				string.Empty,
				false,
				0.0f);
		}
	}
	
	// Destroy incentivised popup
	public void KillIncentivisedPopup()
	{
		// Kill the popup
		clGameRefs.pMenuManager.pScript.pPopupManager.
			RequestDismissPopUp(popupIncentivised_ID);
	}
	
	// Player made it through the whole video - he needs to be rewarded
	public void NTF_INCENTIVISED_REWARD_COMPLETE()
	{
        // Set amount
        clPopupEarnedStars.rewardAmount = cVIDEO_REWARD_STAR_AMOUNT;

		// Show ok popup
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
			clPopupManager.POPUP_ID_EARNED_STARS,
			clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
			clLocStrings.cLST_POPUP_MSG_YOU_EARNED[clGameData.pLocalization.pLanguageIdx],
			clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
            string.Empty);
		
		// Add stars
		clGameRefs.pProfileManager.mAddShopStars(cVIDEO_REWARD_STAR_AMOUNT);
		// Saved at once so the reward is kept even if the game closes before the next save.
		clGameRefs.pProfileManager.mSaveData();
		
		// Update player currency
		UpdatePlayerCurrency();
		
		// Call this again to center button pivot
		SetDataPivotCenterScreen();
	}
	
	// Incentivised video is available to play, show it if allowed
	public void NTF_INCENTIVISED_VIDEO_AVAILABLE()
	{
		// Kill Popup
		KillIncentivisedPopup();
		
		// Show video
		clGameRefs.pAdManager.mShowVideo();
	}
	
	// Incentivised video failed
	public void NTF_INCENTIVISED_VIDEO_FAILED()
	{
		// Returns the data pivot to the center of the screen
		SetDataPivotCenterScreen();
		
		// Kill Popup
		KillIncentivisedPopup();
		
		// Throw an error popup
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(
			clPopupManager.POPUP_ID_OK_A,
			clLocStrings.cLST_POPUP_TITLE_OOPS[clGameData.pLocalization.pLanguageIdx],
			clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
			clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
			string.Empty);
	}

    // Go to menu
    public void NTF_GO_MENU_BTN()
    {
        // Each leave button skips the count-up first, then hides the ad controls before the menu
        // is cleared and the game manager switches screens.
        CutTheCrap();
        clGameRefs.pAdManager.mCtrlShow(false);
        clGameRefs.pMenuManager.pScript.RequestClearMenu();
        clGameRefs.pGameManager.mEventBtMenu();
    }

    // Go to shop
    public void NTF_GO_SHOP_BTN()
    {
        CutTheCrap();
        clGameRefs.pAdManager.mCtrlShow(false);
        clGameRefs.pMenuManager.pScript.RequestClearMenu();
        clGameRefs.pGameManager.mEventBtShop();
    }

    // Try agiain
    public void NTF_TRY_AGAIN_BTN()
    {
        CutTheCrap();
        clGameRefs.pAdManager.mCtrlShow(false);
        clGameRefs.pMenuManager.pScript.RequestClearMenu();
        clGameRefs.pGameManager.mEventBtRetryLevel();
    }
	
	// Game center
	public void NTF_GAME_CENTER()
	{
		CutTheCrap();
		clGameCenterWrapper.pInstance.mShowLeaderboard();
	}
	
	// Facebook rant
	public void NTF_FACEBOOK_RANT()
	{
        CutTheCrap();
		Debug.Log ("Facebook Rant");
        
		string lMessage = clLocStrings.cLST_SHARE_OMG_I_JUST_SCORED[clGameData.pLocalization.pLanguageIdx] + " " + 
			clGameData.pProperties.pScore + " " +
			clLocStrings.cLST_SHARE_ON_SLOW_DOWN[clGameData.pLocalization.pLanguageIdx] + " ";		
		lMessage += clLocStrings.cLST_SHARE_CAN_YOU_BEAT_MY_SCORE[clGameData.pLocalization.pLanguageIdx] + "\n";

		// The message already ends in a newline, so the link follows after a blank line.
		clAndroidTools.ShareScreenshot(gameIconShare, lMessage + "\nhttps://play.google.com/store/apps/details?id=com.telbetor.slowdown", string.Empty);
        
	}

    // Unlock random pressed
    public void NTF_UNLOCK_BTN()
    {
        CutTheCrap();

        // Destroy and disable the botton
        pUnlockRandomPivot.SetActive(false);

        // Call this again to center button pivot
        SetDataPivotCenterScreen();

        // Unlock random ball
        UnlockRandomBall();
    }

    // Gift
    public void NTF_GIFT_BTN()
    {
        CutTheCrap();

        // Destroy and disable the botton
        pGiftPivot.SetActive(false);

        // Call this again to center button pivot
        SetDataPivotCenterScreen();

        // Execute gift
        ExecuteGift();
    }

	// Private structures
	private struct stScore
	{
		/// <summary>
		/// Filled in Start from the profile before the new round's score is stored: pPrevious is
		/// the earlier value, pBest the best after this round.
		/// </summary>
		public int pPrevious;
		public int pBest;
	}
	
}
