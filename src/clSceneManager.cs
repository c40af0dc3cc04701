/*
 * Builds the level by draining pattern elements from clPatternManager and spawning each one
 * through clAssetManager once the game's pMeters reaches the element's z. Start caches the
 * managers, spawns the start line item and hands it to the player, then waits in Idle until
 * mModeBuilding switches to Building. In Building, each running, unpaused frame calls
 * mGenerateScene. That call spawns every due element and stops at the first one still ahead, or as
 * soon as the pattern manager's pEnabled is true. Platforms, actions and obstacles also get a
 * point item when their z differs from the previous spawned element's z.
 */
using UnityEngine;
using System;

public class clSceneManager : MonoBehaviour
{
	private enum enPrgCtrl
	{
		Null,
		Idle,
		Building,
	}

	/// <summary>
	/// Tracks the z of the last two elements spawned during one mGenerateScene pass.
	/// </summary>
	private struct stPoints
	{
		public bool			pEnabled;
		public float 		pPrevious;
		public float 		pCurrent;
	}

	private enPrgCtrl 		pPrgCtrl;
	private bool			pEnabled;
	private float			pDeltaTime;
	private stPoints		pPoints;
	private Transform 		pCamera;
	private clPatternManager pPatternManager;
	private clAssetManager 	pAssetManager;

	//=================================================================================
	//	LifeCycle
	//=================================================================================
	//---------------------------------------------------------------------------------

	//=================================================================================
	//	Class Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	private void mCreateAsset( int aType, int aID, int aColorID, int aSide, int aBehavior, Vector3 aPosition )
	{
		pAssetManager.mCreateAsset( aType, aID );
		pAssetManager.mSetAssetDefaults( aType, aID, aColorID, aSide, aBehavior );
	}
	//---------------------------------------------------------------------------------
	private void mCreateAsset( int aType, int aID, Vector3 aPosition )
	{
		pAssetManager.mCreateAsset( aType, aID );
		// Properties are applied before defaults; the props' mDefaults keeps whatever x and y the
		// transform already has.
		pAssetManager.mSetAssetProperties( aType, aID, aPosition );
		pAssetManager.mSetAssetDefaults( aType, aID );
	}
	//---------------------------------------------------------------------------------
	private void mSceneReady()
	{
		// The start line is created, given defaults and activated here, then stored on the
		// player's script.
		GameObject asset = clGameRefs.pAssetManager.mCreateAsset( (int)enType.Item, (int)enItemType.StartLine );
		clItem item = asset.GetComponent<clItem>();
		item.mDefaults( (int)enType.Item, (int)enItemType.StartLine, 0, 0, 0 );
		asset.SetActive( true );
		clGameRefs.pPlayer.pScript.pStartLine = asset;
	}
	//---------------------------------------------------------------------------------
	private void mControlPoints( float aPosZ )
	{
		// The first element of a pass compares against 0. Example: elements at z 12 then 12 give
		// (0, 12), which creates a point, then (12, 12), which does not.
		if ( !pPoints.pEnabled )
		{
			pPoints.pEnabled = true;
			pPoints.pPrevious = 0;
			pPoints.pCurrent = aPosZ;
		}
		else
		{
			pPoints.pPrevious = pPoints.pCurrent;
			pPoints.pCurrent = aPosZ;
		}
	}
	//---------------------------------------------------------------------------------
	private void mCreatePointItem( Vector3 aPosition )
	{
		if ( pPoints.pPrevious != pPoints.pCurrent ) mCreateAsset( (int)enType.Item, (int)enItemType.Point, 0, (int)clMonoBase.enSide.Middle, 0, aPosition );
	}
	//---------------------------------------------------------------------------------
	public void mGenerateScene()
	{
		// The pattern manager is processed once per pass, before any elements are read.
		pPatternManager.mProcess();

		// Exits only through the two breaks: when an element is still ahead, or when the pattern
		// manager reports pEnabled.
		while( true )
		{
			if ( !pPatternManager.pEnabled )
			{
				Vector3 newPos = new Vector3( pPatternManager.pElement.pPosition.pX, pPatternManager.pElement.pPosition.pY, pPatternManager.pElement.pPosition.pZ );
				// Example: an element at pattern z 3 with pOffsetZ 40 lands at world z 43.
				newPos.z += pPatternManager.pOffsetZ;

				// With pMeters 42, an element at z 43 waits for a later frame; at 43 it spawns.
				if ( clGameData.pProperties.pMeters >= newPos.z )
				{
					mControlPoints( newPos.z );

					int type = pPatternManager.pElement.pType;
					int id = pPatternManager.pElement.pID;
					int colorID = pPatternManager.pElement.pColorID;
					int side = pPatternManager.pElement.pSide;
					int behavior = pPatternManager.pElement.pBehavior;

					switch ( type )
					{
						case (int)enType.Platform 	: mCreateAsset( type, id, colorID, side, behavior, newPos );
														mCreatePointItem( newPos );
							break;
						case (int)enType.Action 	: mCreateAsset( type, id, colorID, side, behavior, newPos );
														mCreatePointItem( newPos );
							break;
						case (int)enType.Obstacle 	: mCreateAsset( type, id, colorID, side, behavior, newPos );
														mCreatePointItem( newPos );
							break;
						case (int)enType.Item 		: mCreateAsset( type, id, colorID, side, behavior, newPos );
							break;
						case (int)enType.Prop 		: mCreateAsset( type, id, newPos );
							break;
						default						: Debug.Log( "Unknown Type: " + type );
							break;
					}

					// Advances after every spawned element, including unknown types, so one bad
					// entry cannot stall the loop.
					pPatternManager.mNextEntry();
				}
				else
				{
					// Resetting here makes the next pass start its point comparison from 0 again.
					pPoints.pEnabled = false;
					break;
				}
			}
			else
			{
				pPoints.pEnabled = false;
				break;
			}
		}
	}
	//---------------------------------------------------------------------------------
	public void mModeBuilding()
	{
		// The only way out of Idle; until it is called, Update generates nothing.
		pPrgCtrl = enPrgCtrl.Building;
	}
	//---------------------------------------------------------------------------------
	public void mEnabled( bool aEnable )
	{
		pEnabled = aEnable;
	}

	//=================================================================================
	//	Call-Back Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	void Start()
	{
		pCamera = clGameRefs.pMainCamera.pTransform;
		pPatternManager = clGameRefs.pPatternManager;
		pAssetManager = clGameRefs.pAssetManager;

		mSceneReady();

		pPrgCtrl = enPrgCtrl.Idle;
		pEnabled = true;
	}
	//---------------------------------------------------------------------------------
	void Update()
	{
		// pDeltaTime is refreshed only on frames when generation may run.
		if ( pEnabled && !clGameData.pPaused && clGameData.pGame.pRunning )
		{
			pDeltaTime = Time.deltaTime;

			switch ( pPrgCtrl )
			{
				case enPrgCtrl.Idle 		:
					break;
				case enPrgCtrl.Building 	:
					mGenerateScene();
					break;
			}
		}
	}
}
