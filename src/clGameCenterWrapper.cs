/*
 * Wraps Google Play Games sign-in and leaderboard access behind a lazily created singleton that
 * acts only on Android. The first read of pInstance creates the object and calls mInitialize,
 * which activates the Play Games platform and starts sign-in. The sign-in callback stores its
 * result in isGooglePlaySignedIn, which mIsUserAuthenticated, mReportScore and
 * GoogleShowLeaderboard read. googlePlayActionRequestType carries a pending leaderboard request
 * across the asynchronous sign-in.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;

public class clGameCenterWrapper
{
	private static clGameCenterWrapper instance;
	private const int GOOGLE_ACTION_NONE = -1;
	private const int GOOGLE_ACTION_LEADERBOARD_SHOW = 0;
	private const int GOOGLE_ACTION_LEADERBOARD_POST_SCORE = 1;
	/// <summary>
	/// Holds the action to run after sign-in. GoogleShowLeaderboard sets it to the show value when
	/// not signed in, and the sign-in callback resets it to none whatever the outcome.
	/// </summary>
	private int googlePlayActionRequestType = GOOGLE_ACTION_NONE;
	
	private static bool isGooglePlaySignedIn;

	static string googleLeaderboardPayID = "YOUR_GOOGLE_LEADERBOARD_ID";
	static string googleLeaderboardFreeID = "YOUR_GOOGLE_LEADERBOARD_ID";

	#region INTERFACE
	
	public static clGameCenterWrapper pInstance
	{
		get
		{
			if (instance == null)
			{
				instance = new clGameCenterWrapper();
				instance.mInitialize ();
			}
			
			return instance;
		}
	}
	
	#endregion
	
	#region PUBLIC INTERFACE
	public void mInitialize()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
			GooglePlayGames.PlayGamesPlatform.Activate();
			
			GooglePlaySignIn();
		}
	}

	// ------------------------
	// MAIN
	// ------------------------

	public Boolean mIsUserAuthenticated()
	{
		bool isAuthenticated = false;
		
		if (Application.platform == RuntimePlatform.Android) 
		{
			isAuthenticated = isGooglePlaySignedIn;
		}
		
		return isAuthenticated;
	}
	
	// ------------------------
	// Leaderboard
	// ------------------------

	public void mShowLeaderboard()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			GoogleShowLeaderboard();
		}
	}
	

	public void mReportScore (long aScore, string aLeaderBoardName)
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			if (isGooglePlaySignedIn) 
			{
				// Submits to the ID held in googleLeaderboardFreeID, and only while signed in;
				// otherwise nothing is reported.
				Social.ReportScore (aScore, googleLeaderboardFreeID, (bool success) => {
					// HANDLE SUCCESS OR FAILURE
				});
			}
		}
	}
	
	public void GooglePlaySignIn()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			Social.localUser.Authenticate ((bool success) => {
				
				isGooglePlaySignedIn = success;
				if (success)
				{
					// On success, a pending leaderboard request opens the leaderboard. Otherwise,
					// and on every failure, the loader's authentication callback runs if a loader
					// exists.
					if(googlePlayActionRequestType == GOOGLE_ACTION_LEADERBOARD_SHOW)
						GoogleShowLeaderboard();

					// CALLS THE LOADER CHECKING IF ITS A REAL LOGIN FROM REQUEST - START TIME
					else if(clGameRefs.pLoader != null)
						clGameRefs.pLoader.mGameCenterAuthenticateCallback();
						
				}
				else
				{
					// CALLS THE LOADER CHECKING IF ITS A REAL LOGIN FROM REQUEST - START TIME
					if(clGameRefs.pLoader != null)
							clGameRefs.pLoader.mGameCenterAuthenticateCallback();
				}
				
				googlePlayActionRequestType = GOOGLE_ACTION_NONE;
			});
		}
	}
	
	public void GoogleShowLeaderboard()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			if (!isGooglePlaySignedIn) 
			{
				googlePlayActionRequestType = GOOGLE_ACTION_LEADERBOARD_SHOW;
				GooglePlaySignIn ();
			}
			else
			{
				((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(googleLeaderboardFreeID);
			}
		}
	}
	#endregion
}
