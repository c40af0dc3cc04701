/*
 * Drives banner, interstitial and rewarded video ads through the HeyzapAds SDK and ties their
 * events to the game's sound and results screen. Awake starts the SDK and registers one display
 * listener per ad type. Those listeners pause and resume sound, move the game on to its results,
 * and post notifications for video events. mNoAds gates banner and interstitial calls on
 * connection, platform, the enable flag and a purchased no-ads option. mAvaliate is the counting
 * point that periodically enables the video and fetches an interstitial, while pCanShow decides
 * whether an interstitial may appear and whether its events lead to the results.
 */
using UnityEngine;
using System;

public class clAdManager : MonoBehaviour
{
		// AD COUNTER STRUCT
		public struct stCounter 
		{
			public int pBanner;
			public int pInterstitial;
			public int pVideo;
		}
		/// <summary>
		/// Counts calls to mAvaliate since the last reset; pVideo and pInterstitial are compared
		/// there with cREQUEST_COUNT_VIDEO and cREQUEST_COUNT_INTER, and pInterstitial is also
		/// cleared when a rewarded video completes.
		/// </summary>
		private stCounter pCounter;
	
		// REQUEST STRUCT
		public struct stRequest 
		{
			public bool pBanner;
			public bool pInterstitial;
			public bool pVideo;	
		}
		/// <summary>
		/// pBanner becomes true on the first banner load. pInterstitial is set by
		/// mRequestInterstitial and cleared on show, on failure or in mAvaliate. pVideo is set by
		/// mRequestVideo and cleared by mShowVideo.
		/// </summary>
		public clAdManager.stRequest pRequest;
		
		// ENABLE DISABLE
		private bool cENABLED = true;
		
		// REQUESTS
		private int cREQUEST_COUNT_BANNER = 1;	// DEVE TER SEMPRE SER 1
		private int cREQUEST_COUNT_INTER = 5;
		/// <summary>
		/// Reaching the interstitial threshold also zeroes the video counter, so the two interact.
		/// With 4 and 5, calls 1 to 4 raise pVideo to 4, which enables the video and resets it.
		/// Call 5 brings pInterstitial to 5, zeroing both counters and requesting an interstitial,
		/// and the cycle repeats every 5 calls.
		/// </summary>
		private int cREQUEST_COUNT_VIDEO = 4;

		// PAUSE VIDEO - DEFINE ONDE A VIDEO DEVE FICAR DISPONIVEL PELO MENOS PARA LOJA
		private bool pCanShow = false;
		/// <summary>
		/// mAvaliate clears this on every call and sets it only on the call where the video counter
		/// reaches its threshold, so it stays true until the next mAvaliate.
		/// </summary>
		public bool pEnableVideo = false;

		// ---------------------------------------------
		// CALL BACKS --------------------------------
		// ---------------------------------------------

		private void mAddListenerBanner()
		{
			HZBannerAd.AdDisplayListener listener = delegate(string adState, string adTag) 
			{
				// PREPARED - CALLED WHEN THE BANNER IS LOADED and READY
				if (string.CompareOrdinal(adState, "loaded") == 0 && !pRequest.pBanner) 
				{
					pRequest.pBanner = true;
					// Only the first "loaded" event gets here, because pRequest.pBanner is not
					// cleared in this class; if the game is not running at that moment, the
					// freshly shown banner is hidden again.
					if (!clGameData.pGame.pRunning) 
					{
						HZBannerAd.hide();
					}
				}
				
				// STANDARD
				if (adState.Equals("click")) 
				{
				
				}
				
				if(adState == "error"){
				}		
			};
		
			HZBannerAd.setDisplayListener(listener);
		}
		
		private void mAddListenerInterstitial()
		{
			HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) 
			{
				// AD OPEN - PAUSE THE GAME IF SHOW
				if (string.CompareOrdinal(adState, "show") == 0) 
				{
					clGameRefs.pSoundManager.mPause(true);
				}
				
				// AD CLOSED - RESUME THE SOUND AND SHOW THE GAME RESULTS
				if (string.CompareOrdinal(adState, "hide") == 0 && pCanShow) 
				{
					// Resuming sound and opening the results both depend on pCanShow, the same
					// flag mShowInterstitial checks before showing.
					clGameRefs.pSoundManager.mPause(false);
					clGameRefs.pGameManager.mShowGameResults();
				}
				
				// STANDARD
				if (adState.Equals("click")) 
				{
					
				}
				
				// A display failure clears the pending request and, when pCanShow is true, goes
				// straight to the results, so play continues as if the ad had closed;
				// "fetch_failed" below does the same.
				if (adState.Equals("failed")) 
				{ 
					pRequest.pInterstitial = false;
					if(pCanShow)
						clGameRefs.pGameManager.mShowGameResults();
				}
				
				if (adState.Equals("available")) 
				{ 
				}
				
				if (adState.Equals("fetch_failed")) 
				{ 	
					pRequest.pInterstitial = false;
					if(pCanShow)
						clGameRefs.pGameManager.mShowGameResults();
				}
				
				if (adState.Equals("audio_starting")) 
				{

				}
				
				if (adState.Equals("audio_finished")) 
				{
				
				}
			};
			
			HZInterstitialAd.setDisplayListener(listener);
		}
		
		private void mAddListenerIncentivized()
		{
			// Unlike the interstitial listener, this one pauses and resumes sound regardless of
			// pCanShow, and it forwards availability, fetch failure and a completed reward as
			// notifications through the methods below.
			HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) 
			{
				
				if (adState.Equals("show")) 
				{
					clGameRefs.pSoundManager.mPause(true);
				}
				
				if (adState.Equals("hide")) 
				{
					clGameRefs.pSoundManager.mPause(false);
				}
				
				if (adState.Equals("click")) 
				{
					
				}
				
				if (adState.Equals("failed")) 
				{ 
				}
				
				if (adState.Equals("available")) 
				{ 
					mIncentivizedVideoAvailable();
				}
				
				if (adState.Equals("fetch_failed")) 
				{
					 mIncentivizedVideoFailed();
				}
				
				if (adState.Equals("incentivized_result_complete")) 
				{
					mIncentivizedRewardComplete();
				}
				
				if (adState.Equals("incentivized_result_incomplete")) 
				{
					
				}
			};
			
			HZIncentivizedAd.setDisplayListener(listener);
		}
		
		// ---------------------------------------------
		// NO ADS! - BY CONDITIONS -------------------
		// ---------------------------------------------
	
		private bool mNoAds()
		{
			// CHECK THE ANDROID CONNECTION
			if (Application.platform == RuntimePlatform.Android && !clAndroidTools.mIsConnected()) 
				return true;
			
			// CHECK IF IT IS MOBILE OR DESKTOP
			if(!clAuxFunctions.mIsMobile()) 
				return true;

			// CHECK IF THE ADS ARE ENABLED AND NOT REMOVED BY PURCHASE
			if (!cENABLED || clGameRefs.pProfileManager.mGetNoAds())
				return true;
			
			// DEFAULT
			return false;
		}
		
		// ---------------------------------------------
		// POSTING NOTIFICATIONS ON EVENTS ------------
		// ---------------------------------------------
	
		private void mIncentivizedVideoAvailable()
		{
			clNotificationCenter.PostNotification (this, "NTF_INCENTIVISED_VIDEO_AVAILABLE");
		}
		
		private void mIncentivizedVideoFailed()
		{
			clNotificationCenter.PostNotification (this, "NTF_INCENTIVISED_VIDEO_FAILED");
		}
		
		private void mIncentivizedRewardComplete()
		{
			// Completing a rewarded video restarts the interstitial count, so the next
			// interstitial request needs a full cREQUEST_COUNT_INTER further calls to mAvaliate.
			pCounter.pInterstitial = 0;
			clNotificationCenter.PostNotification (this, "NTF_INCENTIVISED_REWARD_COMPLETE");
		}
		
		// ---------------------------------------------
		// BANNER -------------------------------------
		// ---------------------------------------------
	
		public void mRequestBanner()
		{
			if (mNoAds())
				return;
			
			mShowBanner();
		}
		
		public void mShowBanner()
		{
			// CHECK THE CONNECTION
			if (mNoAds())
				return;
			HZBannerAd.show(HZBannerAd.POSITION_BOTTOM);
		}
		
		public void mHideBanner()
		{
			HZBannerAd.hide();
		}
		
		// ---------------------------------------------
		// INTERSTITIAL -------------------------------
		// ---------------------------------------------
	
		public void mRequestInterstitial()
		{
			if (mNoAds())
				return;

			// ENABLE REQUEST
			pRequest.pInterstitial = true;

			// Awake starts the SDK with automatic fetching disabled, so an interstitial loads only
			// through this fetch; the fetch is skipped when one is already available.
			if(!HZInterstitialAd.isAvailable("default")) 
			{
				HZInterstitialAd.fetch("default");
			}
		}
		
		public void mShowInterstitial()
		{
			if(mNoAds() || !pCanShow)
				return;
			
				if (HZInterstitialAd.isAvailable("default") && pCanShow) 
				{
					pRequest.pInterstitial = false;
					HZInterstitialAd.show("default");
				}
		}
		
		public bool mIsInterstitialLoaded()
		{
			return HZInterstitialAd.isAvailable("default");
		}
		
		// ---------------------------------------------
		// VIDEO - INCENTIVIZED -----------------------
		// ---------------------------------------------
	
		public void mRequestVideo()
		{
			pRequest.pVideo = true;
			
			HZIncentivizedAd.fetch("default");
		}
		
		public Boolean mIsVideoLoaded()
		{
			return HZIncentivizedAd.isAvailable("default");
		}
		
		public void mShowVideo()
		{
			if (HZIncentivizedAd.isAvailable("default")) 
			{
				pRequest.pVideo = false;
				// STARTING VIDEO
				HZIncentivizedAd.show("default");
			}
		}
		
		// ---------------------------------------------
		// CHECK FOR AD AVAILATION ON DIFFERENT POINTS -
		// ---------------------------------------------
		
		public void mAvaliate()
		{
			// Each call reopens showing and clears the pending interstitial request and the video
			// flag before the counters decide whether to set them again.
			pCanShow = true;
			pEnableVideo = false;
			pRequest.pInterstitial = false;
			
			// COUNTER
			pCounter.pVideo ++;
			if(pCounter.pVideo >= cREQUEST_COUNT_VIDEO)
			{
				pCounter.pVideo = 0;
				pEnableVideo = true;
			}
			
			// COUNTER INTER
			pCounter.pInterstitial ++;
			if(pCounter.pInterstitial >= cREQUEST_COUNT_INTER)
			{
				pCounter.pVideo = 0;
				pCounter.pInterstitial = 0;
				mRequestInterstitial();
			}
		}
	
		public void mShowTestSuite()
		{
			HeyzapAds.showMediationTestSuite();
		}
		
		/// <summary>
		/// Mets o anuncio disponivel ou nao.
		/// </summary>
		public void mCtrlShow(bool aCanShow)
		{
			// Controls whether mShowInterstitial may show, and whether interstitial hide and
			// failure events lead to mShowGameResults.
			pCanShow = aCanShow;
		}
		
		// ---------------------------------------------
		// INITIALIZATIONS ----------------------------
		// ---------------------------------------------
		
		void Awake()
		{
			if (!cENABLED)
				return;
			
			// The listeners are registered right after the SDK starts; when cENABLED is false
			// neither happens, and mNoAds also blocks banner and interstitial calls.
			HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
			
			mAddListenerBanner();
			mAddListenerInterstitial();
			mAddListenerIncentivized();
		}

		void Start()
		{
			// Showing is allowed first, then the banner is requested, which mShowBanner places at
			// the bottom unless mNoAds applies.
			pCanShow = true;
			mRequestBanner();
		}
}
