using UnityEngine;

/**	Scoped class.
*/
public class clEnemy_K : clEnemy																																////
{
	// Internal:
	//
	/// constants
	/**
	*/	private const float 					cUP_POSITION_Y 		= 0.15f;
	/**
	*/	private const float 					cUP_DURATION 		= 0.5f;
	/**
	*/	private const float 					cDOWN_POSITION_Y 	= 0f;
	/**
	*/	private const float 					cDOWN_DURATION 		= 0.25f;

	/** Program controller.
	*/	private enum							enPrgCtrl	{ Null, Idle, Down, Up }	
	/** Structure time parameters.
	*/	public struct stTime
	{
		/** Current time.
		*/	public float						pCurrent;
		/** Time to wait.
		*/	public float						pGate;
	}


	// Private:
	//
	/** Program controller.
	*/	private enPrgCtrl						pPrgCtrl;
	/** Previos program state.
	*/	private enPrgCtrl						pPrevious;
	/** Time parameters.
	*/	private stTime							pTime;

	/**	Enemy flying position.
	*/	private	Vector3							pPosition;

																																								////
	// ### Constructor ###
	/** Constructor.
	*/	public clEnemy_K()
	{
		// ENEMY_K.
	}


	// ### Methods ###
	// Implementing: clEnemy
	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType		= aType;																									// Type.
		pID			= aID;																										// ID.
		
		mAssignMaterials( aColorID );																							// Assign the selected color to element.
		pColorID	= aColorID;																									// Save Color ID.
		pSide		= (enSide)aSide;																							// Side where enemy will attack.
		pBehavior	= aBehavior;																								// Type of behaviour.

		pTime.pCurrent	= 0.0f;																									// Reset current time.
		// The pause between bobs is 0.05 seconds; Idle only ends once the elapsed time is strictly
		// greater than it.
		pTime.pGate = 0.05f;																									// Setup parameters.

		pPosition		= new Vector3( 0.0f, cUP_POSITION_Y, clGameData.pProperties.pStartZ );									// Enemy position attack.
		pTransform.position = pPosition;																						// Move to the new position.		
		
		// Setting the previous state to Up makes the first move out of Idle go Down, which fits
		// the start height of cUP_POSITION_Y.
		pPrevious	= enPrgCtrl.Up;																								// Restart program controller.
		pPrgCtrl	= enPrgCtrl.Idle;

		pEnabled	= true;																										// Initialization completed.
	}


	/** Action previous to attack.
	*/	private void mAction() 																																		////
	{
		switch ( pPrgCtrl )
		{
			case enPrgCtrl.Idle: 																								// Program IDLE.
			{
				pTime.pCurrent	+= pDeltaTime;																					// Count the total elapsed time.

				if ( pTime.pCurrent > pTime.pGate )																				// Check the time.
				{
					pTime.pCurrent = 0.0f;																						// Timeout reached.
					// Idle flips between Down and Up, so the enemy keeps bobbing: down for 0.25 s,
					// pause, up for 0.5 s, pause.
					pPrgCtrl	= ( pPrevious == enPrgCtrl.Up )	? enPrgCtrl.Down : enPrgCtrl.Up;									// Up or Down position.
					pPrevious	= pPrgCtrl;																						// Save previous position.
				}
			} break;

			case enPrgCtrl.Down:																								// Program down.
			{
				pTime.pCurrent	+= pDeltaTime;
				// The ratio goes past 1 after the set time; SmoothStep clamps it, so Y lands
				// exactly on the end value.
				float aDelta	= (pTime.pCurrent / cDOWN_DURATION);
				pPosition.y	= Mathf.SmoothStep( cUP_POSITION_Y, cDOWN_POSITION_Y, aDelta );										// Down position.

				// Exact float equality works here only because SmoothStep returns the end value
				// once the ratio reaches 1.
				if ( pPosition.y == cDOWN_POSITION_Y )
				{
					pTime.pCurrent	= 0.0f;
					pPrgCtrl	= enPrgCtrl.Idle;
				}
			} break;

			case enPrgCtrl.Up:																									// Program up.
			{
				pTime.pCurrent	+= pDeltaTime;
				float aDelta	= (pTime.pCurrent / cUP_DURATION);
				pPosition.y	= Mathf.SmoothStep( cDOWN_POSITION_Y, cUP_POSITION_Y, aDelta );										// Up position.

				if ( pPosition.y == cUP_POSITION_Y )
				{
					pTime.pCurrent	= 0.0f;
					pPrgCtrl	= enPrgCtrl.Idle;
				}
			} break;
		}
	}


	/** Move to set position.
	*/	private void mMove()
	{
		float aSpeed = clGameData.pProperties.pSpeed * pDeltaTime;

		pPosition.z = (pTransform.position.z - aSpeed);
		pTransform.position = pPosition;
	}


	// Callbacks:
	//
	public override void Awake()																																////
	{
		base.Awake();

		pColorID = -1;
	}


	private void Update()																																		////
	{
		if ( pEnabled == true )
		{
			if ( clGameData.pPaused == false )
			{
				if ( clGameData.pGame.pRunning == true )
				{
					pDeltaTime = Time.deltaTime;
					
					// The bob updates pPosition.y before mMove writes pPosition to the transform,
					// so the new height shows this same frame.
					mAction();
					mMove();
				}
			}
		}
	}
}
