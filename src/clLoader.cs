using UnityEngine;

/// <summary>
/// The boot object, alone in the boot scene: over several frames it creates the managers, the
/// playfield with its camera and the menu from their prefabs, fills clGameRefs, loads the audio,
/// the profile data and the language, signs in to the score service, caches the level pieces a
/// step a frame, creates the first player and then starts the game manager.
/// </summary>
public class clLoader : MonoBehaviour
{
	private enum enLoadStep
	{
		Null,
		Managers,
		Playfield,
		Menu,
		Audio,
		Data,
		GameCenter,
		WaitGameCenter,
		Cache,
		Player,
		Start,
		Done,
	}

	private enLoadStep pLoadStep = enLoadStep.Null;

	//=================================================================================
	//	Class Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	private GameObject mCreate( string aPath, string aName )
	{
		GameObject lGameObject = Instantiate( Resources.Load( aPath ) ) as GameObject;
		lGameObject.name = aName;

		return lGameObject;
	}
	//---------------------------------------------------------------------------------
	private GameObject mCreateManager( string aName )
	{
		return mCreate( clGameDefs.cPREFAB_MANAGER_PATH + aName, aName );
	}
	//---------------------------------------------------------------------------------
	private void mCreateManagers()
	{
		clGameRefs.pProfileManager = mCreateManager( clGameDefs.cPREFAB_MANAGER_PROFILE_NAME ).GetComponent<clProfileManager>();
		clGameRefs.pSoundManager = mCreateManager( clGameDefs.cPREFAB_MANAGER_SOUND_NAME ).GetComponent<clSoundManager>();
		clGameRefs.pIAPManager = mCreateManager( clGameDefs.cPREFAB_MANAGER_IAP_NAME ).GetComponent<clIAPManager>();
		clGameRefs.pAdManager = mCreateManager( clGameDefs.cPREFAB_MANAGER_AD_NAME ).GetComponent<clAdManager>();
		clGameRefs.pAssetManager = mCreateManager( clGameDefs.cPREFAB_MANAGER_ASSET_NAME ).GetComponent<clAssetManager>();
		clGameRefs.pPatternManager = mCreateManager( clGameDefs.cPREFAB_MANAGER_PATTERN_NAME ).GetComponent<clPatternManager>();
		// The game manager fills clGameRefs.pGameManager itself in its Start.
		mCreateManager( clGameDefs.cPREFAB_MANAGER_GAME_NAME );
	}
	//---------------------------------------------------------------------------------
	private void mCreatePlayfield()
	{
		GameObject lPlayfield = mCreate( clGameDefs.cPREFAB_PLAYFIELD_PATH, clGameDefs.cPREFAB_PLAYFIELD_NAME );
		clGameRefs.pPlayfield = new clGenericHolder<clPlayfield>();
		clGameRefs.pPlayfield.mAssign( ref lPlayfield );
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The score service answers the sign-in started at boot here; loading goes on either way.
	/// </summary>
	public void mGameCenterAuthenticateCallback()
	{
		if ( pLoadStep == enLoadStep.WaitGameCenter ) pLoadStep = enLoadStep.Cache;
	}

	//=================================================================================
	//	Call-Back Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	void Awake()
	{
		clGameRefs.pLoader = this;
		Application.targetFrameRate = clGameDefs.cTARGET_FRAME_RATE;

		pLoadStep = enLoadStep.Managers;
	}
	//---------------------------------------------------------------------------------
	void Update()
	{
		switch ( pLoadStep )
		{
			case enLoadStep.Managers	: mCreateManagers();
										  pLoadStep = enLoadStep.Playfield;
				break;
			case enLoadStep.Playfield	: mCreatePlayfield();
										  pLoadStep = enLoadStep.Menu;
				break;
			case enLoadStep.Menu		: mCreate( clGameDefs.cPREFAB_MENU_MAIN, "MenuManager" );
										  pLoadStep = enLoadStep.Audio;
				break;
			case enLoadStep.Audio		: if ( clGameRefs.pSoundManager.mLoadAudio() ) pLoadStep = enLoadStep.Data;
				break;
			case enLoadStep.Data		: clGameData.mInitiate();
										  clGameRefs.pMainCamera.pScript.mApplyQualitySettings();
										  pLoadStep = enLoadStep.GameCenter;
				break;
			// The first access to the wrapper signs in; its answer may come at once.
			case enLoadStep.GameCenter	: pLoadStep = enLoadStep.WaitGameCenter;
										  clGameCenterWrapper.pInstance.mIsUserAuthenticated();
				break;
			case enLoadStep.Cache		: if ( !clGameRefs.pAssetManager.mPerformCache() ) pLoadStep = enLoadStep.Player;
				break;
			case enLoadStep.Player		: clGameRefs.pGameManager.mCreatePlayer();
										  pLoadStep = enLoadStep.Start;
				break;
			case enLoadStep.Start		: clGameRefs.pGameManager.mStart();
										  pLoadStep = enLoadStep.Done;
				break;
		}
	}
}
