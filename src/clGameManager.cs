/*
 * Runs the game's top-level flow as a per-frame state machine: Update reads pPrgCtrl and passes
 * each frame to one step method (main menu fade, start sequence, speed-up check, game-over ad
 * wait, or reset), and these steps move pPrgCtrl to the next state. Event methods called by menus
 * and the player mostly record what should happen next in fields such as pMainMenu, pResetGame and
 * pResetTarget, and later frames do the work. A reset fades out, clears data and destroys the
 * holders on separate frames, then jumps to its stored target, which creates a new player and
 * returns to the menu, the shop or a new level. Touch events blend the speed between a slow value
 * and a default value, both of which rise with the score, and write speed and distance into
 * clGameData.
 */
using UnityEngine;

public class clGameManager : MonoBehaviour {

	/// <summary>
	/// Direction of the speed blend: SpeedNormal eases toward the default speed, while SpeedChange
	/// eases toward the slow speed and stops score counting.
	/// </summary>
	public enum enControlState
	{
		Null		= 0,
		SpeedNormal	= 1,
		SpeedChange	= 2		
	}

	/// <summary>
	/// Update does no work for Idle or Null; Idle is the wait after an interstitial is shown, which
	/// mShowGameResults checks for.
	/// </summary>
	private enum enPrgCtrl
	{
		Null	= 0,
		Idle	= 1,
		Start	= 2,
		MainMenu,
		Game,
		GameOver,
		Reset
	}

	private enum enMenuCtrl
	{
		Null	= 0,
		FadeIn	= 1,
		Idle	= 2,
		FadeOut = 3
	}

	private enum enStartSeq
	{
		Null	= 0,
		FadeIn	= 1,
		Enter	= 2,
		PlayerControl = 3
	}

	/// <summary>
	/// FadeOut, ResetData and DestroyObjs run in that order, each on a later frame; the state then
	/// jumps to pResetTarget, which selects the MainMenu, Shop or PlayLevel rebuild.
	/// </summary>
	private enum enResetGame
	{
		Null	= 0,
		FadeOut	= 1,
		ResetData = 2,
		DestroyObjs = 3,
		MainMenu = 4,
		Shop = 5,
		PlayLevel = 6
	}


	/// <summary>
	/// pSlow and pDefault are the two speeds the touch blend moves between; pScore is the score
	/// that must be passed before both speeds rise again.
	/// </summary>
	public struct stAcceleration
	{
		public float pSlow;
		public float pDefault;
		public float pScore;
	}

	/// <summary>
	/// pTime counts seconds since the state last changed, pDuration is that time divided by
	/// cSPEED_CHANGE_DURATION, and pSpeed is the blended result.
	/// </summary>
	public struct stSpeedCtrl
	{
		public enControlState pState;
		public float pTime;
		public float pDuration;
		public float pSpeed;
	}

	/// <summary>
	/// Seconds for a full blend; for example, after 0.1 s pDuration is 0.5.
	/// </summary>
	private const float cSPEED_CHANGE_DURATION = 0.2f;
	private const int	cACCELERATION_INTERVAL = 10;
	/// <summary>
	/// Seconds after game over before the game-over menu is forced while an interstitial is still
	/// loading; the spinner popup appears after cGAMEOVER_TIMEOUT_POPMSG.
	/// </summary>
	private const float cGAMEOVER_TIMEOUT_INTERSTITIAL = 12.0f;
	private const float cGAMEOVER_TIMEOUT_POPMSG = 2.0f;

	/// <summary>
	/// Set to true in Start; Update does nothing before that.
	/// </summary>
	private bool pEnabled = false;
	
	private enPrgCtrl pPrgCtrl = enPrgCtrl.Null;
	private enStartSeq pStartSeq = enStartSeq.Null;
	
	private enResetGame pResetGame = enResetGame.Null;
	/// <summary>
	/// Set by the button events together with pResetGame = FadeOut, and read once DestroyObjs
	/// finishes.
	/// </summary>
	private enResetGame pResetTarget = enResetGame.Null;
	
	private enMenuCtrl pMainMenu = enMenuCtrl.Null;
	
	private stSpeedCtrl pSpeedCtrl;
	
	private stAcceleration pAcceleration;
	
	/// <summary>
	/// Handle of the spinner popup; it is set to -1 (no popup) on each game over.
	/// </summary>
	private int pPopUpInterID;
	
	private float pDelayCounter = 0.0f;
	/// <summary>
	/// Frame time captured in Update; the touch event methods use the value from the latest
	/// unpaused Update.
	/// </summary>
	private float pDeltaTime = 0.0f;

	private bool pPaused = false;
	private float pMusicPitch = 1.0f;

	/// <summary>
	/// Only a rate of 1 opens the rating link; any integer that parses is stored in the profile,
	/// and a non-numeric id is ignored.
	/// </summary>
	public void mUserFeedBack(string id)
	{
		int rate;
		if (int.TryParse (id, out rate))
		{
			switch (rate)
			{
			case 0:
				
				break;
			case 1:
				Application.OpenURL(clGameDefs.cRATE_APP_URL_ADR);
				break;
			case 2:
				
				break;
			}
			
			clGameRefs.pProfileManager.mSetRate(rate);
		}
	}

	/// <summary>
	/// Loads the scene manager prefab from Resources, names the instance after the prefab and hands
	/// it to a new holder in clGameRefs, where other code reaches it through pScript.
	/// </summary>
	private void mCreateSceneManager()
	{
		string tmpString = clGameDefs.cPREFAB_MANAGER_PATH + clGameDefs.cPREFAB_MANAGER_SCENE_NAME;
		GameObject tmpObj = Instantiate (Resources.Load (tmpString)) as GameObject;
		tmpObj.name = clGameDefs.cPREFAB_MANAGER_SCENE_NAME;
		clGameRefs.pSceneManager = new clGenericHolder<clSceneManager> ();
		clGameRefs.pSceneManager.mAssign (ref tmpObj);
	}

	/// <summary>
	/// Same pattern as the scene manager, with the instance parented under the playfield's player
	/// folder; mInitiate calls this on every rebuild.
	/// </summary>
	public void mCreatePlayer()
	{
		string tmpString = clGameDefs.cPREFAB_PLAYER_PATH + clGameDefs.cPREFAB_PLAYER_NAME;
		GameObject tmpObj = Instantiate (Resources.Load (tmpString)) as GameObject;
		tmpObj.name = clGameDefs.cPREFAB_PLAYER_NAME;
		tmpObj.transform.parent = clGameRefs.pPlayfield.pScript.mGetParentFolder (clGameDefs.cGAME_ELEMENT_PLAYER);
		clGameRefs.pPlayer = new clGenericHolder<clPlayer> ();
		clGameRefs.pPlayer.mAssign (ref tmpObj);
	}

	/// <summary>
	/// The HUD prefab is loaded by name alone, with no path prefix.
	/// </summary>
	private void mCreateHUD()
	{
		string tmpString = clGameDefs.cPREFAB_HUD_NAME;
		GameObject tmpObj = Instantiate (Resources.Load (tmpString)) as GameObject;
		clGameRefs.pHUD = new clGenericHolder<clHUD> ();
		clGameRefs.pHUD.mAssign (ref tmpObj);
	}

	/// <summary>
	/// The first call finds the scene object named MenuManager and initializes it; later calls
	/// reuse the holder and only request the main menu.
	/// </summary>
	private void mCreateMainMenu()
	{
		if (clGameRefs.pMenuManager == null)
		{
			GameObject tmpObj = GameObject.Find ("MenuManager");
			clGameRefs.pMenuManager = new clGenericHolder<clMenuManager> ();
			clGameRefs.pMenuManager.mAssign (ref tmpObj);
			clGameRefs.pMenuManager.pScript.Initialize ();
		}
		else
			clGameRefs.pMenuManager.pScript.RequestMenuIndex (clMenuManager.SUB_IDX_MAIN_MENU);
	}

	private void mCreateShop()
	{
 		clGameRefs.pMenuManager.pScript.RequestMenuIndex (clMenuManager.SUB_IDX_SHOP);
	}
	
	/// <summary>
	/// Expects both the scene manager and HUD holders to exist, as they do after mPlayGame or
	/// mPlayLevel.
	/// </summary>
	private void mHoldersEnabled(bool aEnable)
	{
		clGameRefs.pSceneManager.pScript.mEnabled (aEnable);
		clGameRefs.pHUD.pScript.mEnabled (aEnable);
	}

	/// <summary>
	/// Each holder is checked on its own and its reference is cleared, so the next creation builds
	/// a new holder.
	/// </summary>
	private void mHoldersDestroy()
	{
		if (clGameRefs.pHUD != null)
		{
			Destroy (clGameRefs.pHUD.pObject);
			clGameRefs.pHUD = null;
		}
		if (clGameRefs.pSceneManager != null)
		{
			Destroy (clGameRefs.pSceneManager.pObject);
			clGameRefs.pSceneManager = null;
		}
		if (clGameRefs.pPlayer != null)
		{
			Destroy (clGameRefs.pPlayer.pObject);
			clGameRefs.pPlayer = null;
		}
	}

	/// <summary>
	/// timeScale 0 freezes time-based motion, and clGameData.pPaused makes Update skip the state
	/// machine as well.
	/// </summary>
	public void mSetPause(bool aPaused)
	{
		pPaused = aPaused;
		clGameData.pPaused = pPaused;
		
		Time.timeScale = pPaused ? 0.0f : 1.0f;
		clGameRefs.pSoundManager.mPause (pPaused);
		
		if (pPaused)
			clGameRefs.pMenuManager.pScript.RequestMenuIndex (clMenuManager.SUB_IDX_PAUSE);
		else {
			clGameRefs.pMenuManager.pScript.RequestDisableMenuCamera ();
			clGameRefs.pMenuManager.pScript.RequestClearMenu ();
		}
	}

	private void mGameCenterPostScore() 
	{
		long tmpScore = clGameRefs.pProfileManager.mGetTotalScore();
		string tmpCategory = "SCORE";
		clGameCenterWrapper.pInstance.mReportScore(tmpScore, tmpCategory);
	}
	
	/// <summary>
	/// Restores the per-run speed values and creates a new player; every state field goes to Null,
	/// so the caller sets the next state afterwards.
	/// </summary>
	private void mInitiate() 
	{
		pDelayCounter = 0.0f;
		
		// The first speed-up happens once the score passes 10.
		pAcceleration.pScore = 10.0f;
		pAcceleration.pSlow = clGameDefs.cGAME_SPEED_SLOW;
		pAcceleration.pDefault = clGameDefs.cGAME_SPEED_DEFAULT;
		
		pSpeedCtrl.pState = enControlState.SpeedNormal;
		pSpeedCtrl.pTime = 0.0f;
		
		mCreatePlayer ();

		pStartSeq = enStartSeq.Null;
		pResetGame = enResetGame.Null;
		pMainMenu = enMenuCtrl.Null;
		pPrgCtrl = enPrgCtrl.Null;
	}

	/// <summary>
	/// FadeIn runs every frame until mFade returns false, then waits in Idle until mStartGame sets
	/// FadeOut; FadeOut hides ads and starts play within one frame.
	/// </summary>
	private void mMainMenu()
	{
		switch (pMainMenu)
		{
		case enMenuCtrl.FadeIn:
			if(!clScreenFader.mFade(-10, Color.black, 1.0f, 0.0f, 1.0f, true))
				pMainMenu = enMenuCtrl.Idle;
			break;
			
		case enMenuCtrl.Idle:
			
			break;
			
		case enMenuCtrl.FadeOut:
			clGameRefs.pAdManager.mCtrlShow(false);
			pMainMenu = enMenuCtrl.Null;
			mPlayGame ();
			break;
		}
	}

	/// <summary>
	/// Starts a run from the menu and skips the fade-in by going straight to PlayerControl.
	/// </summary>
	private void mPlayGame()
	{
		clGameData.mReset ();
		clGameData.pGame.pRunning = true;
		
		mCreateSceneManager ();
		mCreateHUD ();
		
		pStartSeq = enStartSeq.PlayerControl;
		pPrgCtrl = enPrgCtrl.Start;
		
		clGameFx.GetInstance ().FireGetReadyParticle ();
	}

	/// <summary>
	/// Starts a run after a reset; the start sequence begins with FadeIn, which reverses the
	/// reset's fade to black.
	/// </summary>
	private void mPlayLevel()
	{
		clGameData.mReset ();
		clGameData.pGame.pRunning = true;
		
		mCreateSceneManager ();
		mCreateHUD ();
		
		pStartSeq = enStartSeq.FadeIn;
		pPrgCtrl = enPrgCtrl.Start;

		clGameFx.GetInstance ().FireGetReadyParticle ();
	}

	/// <summary>
	/// The tutorial branch does not call mStartGame here.
	/// </summary>
	public void mMenuPlay()
	{
		bool tmpShow;
		tmpShow = clGameRefs.pProfileManager.mGetTutorial ();

		// The tutorial flag picks the tutorial start; it is cleared and saved before the tutorial
		// menu shows so it appears once.
		clGameData.pGame.pStart = tmpShow ? clGameData.enGameStart.Tutorial : clGameData.enGameStart.Normal;

		if (tmpShow)
		{
			clGameRefs.pProfileManager.mSetTutorial (false);
			clGameRefs.pProfileManager.mSaveData ();
			clGameRefs.pMenuManager.pScript.RequestMenuIndex (clMenuManager.SUB_IDX_TUTORIAL);
		}
		else
		{
			clGameRefs.pMenuManager.pScript.RequestClearMenu();
			
			mStartGame ();
		}
	}

	/// <summary>
	/// PlayerControl puts the scene into building mode and starts the player in a single frame,
	/// then hands over to Game.
	/// </summary>
	private void mStartSequence()
	{
		switch (pStartSeq)
		{
		case enStartSeq.FadeIn:
			if (!clScreenFader.mFade(-10, Color.black, 1.0f, 0.0f, 1.0f, true))
			{
				clGameRefs.pAdManager.mShowBanner ();
				pStartSeq = enStartSeq.PlayerControl;
			}
			break;
		case enStartSeq.PlayerControl:
			clGameRefs.pSceneManager.pScript.mModeBuilding();
			clGameRefs.pPlayer.pScript.mStart();
			
			pStartSeq = enStartSeq.Null;
			pPrgCtrl = enPrgCtrl.Game;
			break;			
		}
	}

	private void mResetGame()
	{
		switch (pResetGame)
		{
		case enResetGame.FadeOut:
			// The holders are disabled only after mFade reports that the fade-out is done.
			if (!clScreenFader.mFade(-10, Color.black, 0.0f, 1.0f, 0.5f, false))
			{
				mHoldersEnabled(false);
				pResetGame = enResetGame.ResetData;
			}
			break;
		case enResetGame.ResetData:
			clGameData.mReset ();
			
			clGameRefs.pMainCamera.pScript.mReset ();
			clGameRefs.pAssetManager.mReset ();
			clGameRefs.pPatternManager.mReset ();			
			clGameRefs.pPlayfield.pScript.mReset ();

			pResetGame = enResetGame.DestroyObjs;
			break;
		case enResetGame.DestroyObjs:
			mHoldersDestroy ();
			System.GC.Collect();
			// The target stored by the button event selects which rebuild branch runs next.
			pResetGame = pResetTarget;
			break;
		case enResetGame.MainMenu:
			mInitiate ();
			mCreateMainMenu ();
			
			pMainMenu = enMenuCtrl.FadeIn;
			pPrgCtrl = enPrgCtrl.MainMenu;
			break;
		case enResetGame.Shop:
			mInitiate ();
			mCreateShop ();
			
			pMainMenu = enMenuCtrl.FadeIn;
			pPrgCtrl = enPrgCtrl.MainMenu;
			break;
		// mPlayLevel sets pPrgCtrl to Start, which ends the Reset state.
		case enResetGame.PlayLevel:
			mInitiate ();
			mPlayLevel();
			
			break;
		}
	}
	

	/// <summary>
	/// After a 0.5 s wait: if an interstitial was requested and is loaded, it is shown and the
	/// manager goes Idle until mShowGameResults; if it is not loaded, a spinner appears once at 2 s
	/// and the game-over menu is forced at 12 s; if no interstitial was requested, the menu shows
	/// at 0.5 s.
	/// </summary>
	private void mGameOver()
	{
		pDelayCounter += pDeltaTime;
		
		if (pDelayCounter >= 0.5f)
		{
			if (clGameRefs.pAdManager.pRequest.pInterstitial)
			{
				if (clGameRefs.pAdManager.mIsInterstitialLoaded())
				{
					clGameRefs.pAdManager.mShowInterstitial();
					pPrgCtrl = enPrgCtrl.Idle;
				}
				else
				{
					// The -1 check means the spinner is requested once instead of every frame
					// after 2 s.
					if (pDelayCounter >= cGAMEOVER_TIMEOUT_POPMSG &&
					    pPopUpInterID == -1)
					{
						pPopUpInterID = clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons(
							clPopupManager.POPUP_ID_JUST_SPINNER,
							string.Empty,
							string.Empty,
							string.Empty,
							false,
							0.0f);
					}
					if (pDelayCounter >= cGAMEOVER_TIMEOUT_INTERSTITIAL)
						mRequestGameOverMenu();
				}
			}
			else
				mRequestGameOverMenu();
		}
	}

	/// <summary>
	/// Dismisses the spinner if one was shown; setting pPrgCtrl to Null stops mGameOver from
	/// running again.
	/// </summary>
	private void mRequestGameOverMenu()
	{
		clGameRefs.pAdManager.mCtrlShow(false);
		
		if (pPopUpInterID > -1)
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp(pPopUpInterID);

		clGameRefs.pMenuManager.pScript.RequestMenuIndex(clMenuManager.SUB_IDX_GAME_OVER);
		pPrgCtrl = enPrgCtrl.Null;
	}

	/// <summary>
	/// Shows the game-over menu only while Idle after an interstitial, once the run has ended and
	/// only if that menu is not already active.
	/// </summary>
	public void mShowGameResults()
	{
		if (pPrgCtrl == enPrgCtrl.Idle)
		{
			if (!clGameData.pGame.pRunning)
			{
				if (clGameRefs.pMenuManager.pScript.activeSubMenuIndex != clMenuManager.SUB_IDX_GAME_OVER)
				{
					mRequestGameOverMenu();
				}
			}
		}
	}
	
	public void mStart()
	{
		mCreateMainMenu ();
		
		pMainMenu = enMenuCtrl.FadeIn;
		pPrgCtrl = enPrgCtrl.MainMenu;
	}

	public void mStartGame()
	{
		clGameRefs.pAdManager.mShowBanner ();
		pMainMenu = enMenuCtrl.FadeOut;
	}

	/// <summary>
	/// pCountScore is cleared by mUpdateValues while the player is slowed, so no points count then.
	/// </summary>
	public void mEventPlayerPoints()
	{
		if (!clGameData.pGame.pCountScore) return;

		clGameData.pProperties.pScore ++;
		clGameRefs.pHUD.pScript.mUpdateValues ();
	}

	public void mEventPlayerStar()
	{
		clGameData.pStars.pCount ++;
		clGameData.pStars.pCombo ++;
	}

	/// <summary>
	/// Clears the running flag, saves the score to the profile, then enters GameOver with a zeroed
	/// delay counter that mGameOver's timeouts measure from.
	/// </summary>
	public void mEventPlayerGameOver()
	{
		clGameRefs.pAdManager.mAvaliate();
		
		clGameData.pGame.pRunning = false;
		clGameRefs.pPlayer.pScript.mEventGameOver ();
		clGameRefs.pHUD.pScript.mEnabled (false);
		
		pPopUpInterID = -1;
		
		bool tmpBestScore = false;
		clGameRefs.pProfileManager.mSetTotalScore (clGameData.pProperties.pScore, ref tmpBestScore);
		clGameRefs.pProfileManager.mSaveData ();
		
		mGameCenterPostScore ();
		
		pPrgCtrl = enPrgCtrl.GameOver;
		pDelayCounter = 0.0f;
	}

	/// <summary>
	/// pPaused is captured before mSetPause(false) clears it, so the click sound plays only when
	/// leaving from the pause menu.
	/// </summary>
	public void mEventBtMenu()
	{
		bool tmpPaused = pPaused;
		
		clGameData.pGame.pRunning = false;
		clGameRefs.pPlayer.pScript.mDisabled ();
		mSetPause (false);
		
		if (tmpPaused)
		{
			clGameRefs.pSoundManager.mReset();
			clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_CLICK_TAP);
		}
		
		clGameRefs.pAdManager.mHideBanner ();
		
		pResetGame = enResetGame.FadeOut;
		pResetTarget = enResetGame.MainMenu;
		pPrgCtrl = enPrgCtrl.Reset;
	}

	public void mEventBtShop()
	{
		clGameRefs.pAdManager.mHideBanner ();

		pResetGame = enResetGame.FadeOut;
		pResetTarget = enResetGame.Shop;
		pPrgCtrl = enPrgCtrl.Reset;
	}

	public void mEventBtRetryLevel()
	{
		pResetTarget = enResetGame.PlayLevel;
		
		pResetGame = enResetGame.FadeOut;
		pPrgCtrl = enPrgCtrl.Reset;
	}

	public void mEventBtContinue()
	{
		mSetPause (false);
	}

	public void mEventBtRetry()
	{
		bool tmpPaused = pPaused;
		
		clGameData.pGame.pRunning = false;
		clGameRefs.pPlayer.pScript.mDisabled ();
		
		mSetPause (false);
		
		if (tmpPaused)
		{
			clGameRefs.pSoundManager.mReset();
			clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_CLICK_TAP);
		}
		
		pResetGame = enResetGame.FadeOut;
		pResetTarget = enResetGame.PlayLevel;
		pPrgCtrl = enPrgCtrl.Reset;
	}

	/// <summary>
	/// Each time the score passes pAcceleration.pScore, the threshold rises by 10 and both speeds
	/// rise by 0.1, as long as the default speed is at most turbo. For example, a score of 11 moves
	/// the threshold to 20. The check happens before the increase, so the default speed can end up
	/// to 0.1 above turbo.
	/// </summary>
	private void mGame()
	{
		if (clGameData.pProperties.pScore > pAcceleration.pScore)
		{
			if (pAcceleration.pDefault <= clGameDefs.cGAME_SPEED_TURBO)
			{
				pAcceleration.pScore += cACCELERATION_INTERVAL;
				pAcceleration.pSlow += 0.1f;
				pAcceleration.pDefault += 0.1f;
			}
		}
	}

	/// <summary>
	/// Entering this state restarts the blend, and each call adds pDeltaTime. SmoothStep clamps at
	/// 1, so after 0.2 s the speed holds at pDefault; at 0.1 s, pDuration 0.5 gives the midpoint
	/// between slow and default.
	/// </summary>
	public void mEventTouchSpeedNormal()
	{
		if (pSpeedCtrl.pState != enControlState.SpeedNormal)
		{
			pSpeedCtrl.pState = enControlState.SpeedNormal;
			pSpeedCtrl.pTime = 0.0f;
		}

		pSpeedCtrl.pTime += pDeltaTime;
		pSpeedCtrl.pDuration = pSpeedCtrl.pTime / cSPEED_CHANGE_DURATION;
		pSpeedCtrl.pSpeed = Mathf.SmoothStep (pAcceleration.pSlow, pAcceleration.pDefault, pSpeedCtrl.pDuration);
		
		mUpdateValues ();
	}

	/// <summary>
	/// Mirror of mEventTouchSpeedNormal that blends from default to slow, and adds a screen flash
	/// on every call.
	/// </summary>
	public void mEventTouchSpeedChange()
	{
		if (pSpeedCtrl.pState != enControlState.SpeedChange)
		{
			pSpeedCtrl.pState = enControlState.SpeedChange;
			pSpeedCtrl.pTime = 0.0f;
		}
		
		clGameFx.GetInstance ().mAddFlash (0.03f);
		
		pSpeedCtrl.pTime += pDeltaTime;
		pSpeedCtrl.pDuration = pSpeedCtrl.pTime / cSPEED_CHANGE_DURATION;
		pSpeedCtrl.pSpeed = Mathf.SmoothStep (pAcceleration.pDefault, pAcceleration.pSlow, pSpeedCtrl.pDuration);
		
		mUpdateValues ();
	}

	/// <summary>
	/// Distance grows by speed times frame time; for example, speed 5 over 0.02 s adds 0.1.
	/// </summary>
	private void mUpdateValues()
	{
		clGameData.pGame.pCountScore = pSpeedCtrl.pState != enControlState.SpeedChange;
		clGameData.pProperties.pSpeed = pSpeedCtrl.pSpeed;
		clGameData.pProperties.pMeters += pSpeedCtrl.pSpeed * pDeltaTime;
	}

	/// <summary>
	/// The notification center delivers NTF_PAUSE by SendMessage to the method of that name below.
	/// </summary>
	void Awake()
	{
		clNotificationCenter.AddObserver(this, "NTF_PAUSE");
	}

	/// <summary>
	/// Publishes this component in clGameRefs and sets the speed defaults; pPrgCtrl stays Null
	/// until mStart is called.
	/// </summary>
	void Start () {
		clGameRefs.pGameManager = transform.GetComponent<clGameManager> ();

		pDelayCounter = 0.0f;
		
		pAcceleration.pScore = 10.0f;
		pAcceleration.pSlow = clGameDefs.cGAME_SPEED_SLOW;
		pAcceleration.pDefault = clGameDefs.cGAME_SPEED_DEFAULT;
		
		pSpeedCtrl.pState = enControlState.SpeedNormal;
		pSpeedCtrl.pTime = 0.0f;

		pEnabled = true;

		pPrgCtrl = enPrgCtrl.Null;
	}

	/// <summary>
	/// While paused, no state runs and pDeltaTime keeps its last value.
	/// </summary>
	void Update () {
		if (pEnabled && !clGameData.pPaused)
		{
			pDeltaTime = Time.deltaTime;

			switch(pPrgCtrl)
			{
			case enPrgCtrl.Idle:
				break;
			case enPrgCtrl.MainMenu:
			{
				mMainMenu();
				break;
			}
			case enPrgCtrl.Start:
			{
				mStartSequence();
				break;
			}	
			case enPrgCtrl.Game:
			{
				mGame();
				break;
			}
			case enPrgCtrl.GameOver:
			{
				mGameOver();
				break;
			}
			case enPrgCtrl.Reset:
			{
				mResetGame();
				break;
			}
			}
		}
	}

	/// <summary>
	/// Each notification toggles the pause.
	/// </summary>
	public void NTF_PAUSE(clNotification aNotification)
	{
		mSetPause( !pPaused );
	}
}
