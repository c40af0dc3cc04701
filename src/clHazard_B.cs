using UnityEngine;

/**	Scoped class.
*/
public class clHazard_B : clHazard																																////
{
	// Internal:
	//
	/// constants
	/**	Program current.
	*/	private enum							enPrgCtrl	{ Null, Idle, Show, Hide }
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
	/** Previous program state.
	*/	private enPrgCtrl						pPrevious;

	/** Time parameters.
	*/	private stTime							pTime;
	/**	Set hazard position.
	*/	private Vector3							pPosition;

	/**	Constants.
	*/	private float cPOSITION_Y	= 0.262f;										// Set to hazard height position.
	/**	Constants.
	*/	private float cHIDE_POSY_Y	= -0.12f;										// Set to hidden position on hazard height.	
	/**	Constants.
	*/	private float cMOVE_DURATION = 0.25f;										// Set to selected movement time on the Z axis.


																																								////
	// ### Methods ###
	// Implementing: clHazard
	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType		= aType;																									// Type.
		pID			= aID;																										// ID.
		mAssignMaterials( aColorID );																							// Assign the selected color to element.
		pColorID	= aColorID;																									// Save Color ID.
		pSide		= (enSide)aSide;																							// Side where item will appear.
		pBehavior	= aBehavior;																								// Type of behaviour.

		pTime.pCurrent	= 0.0f;																									// Reset current time.
		// A gate of 0.5 s is stored but mAttack never reads the timer.
		pTime.pGate	= 0.5f;																										// Setup parameters.

		// pPosition keeps Y at cPOSITION_Y; mMove only sets X and Z, so the height stays as set
		// here.
		pPosition	= new Vector3( 0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ );											// Hazard hit position.
		pTransform.position = pPosition;																						// Move to the new position.		
		
		pEnabled	= true;																										// Initialization completed.
	}


	/** Action to attack.
	*/	private void mAttack()
	{
		// pPrgCtrl is never set in this class, so it keeps its default value, Null, and no case
		// runs.
		switch ( pPrgCtrl )
		{
			case enPrgCtrl.Idle:																								// Program idle.
			{

			} break;

			case enPrgCtrl.Show:																								// Action.
			{

			} break;
		}
	}


	/** Move to set position.
	*/	private void mMove()
	{
		float aSpeed = clGameData.pProperties.pSpeed * pDeltaTime;

		// X is set to zero each frame, so this hazard always stays in the centre lane.
		pPosition.x = 0.0f;
		pPosition.z = (pTransform.position.z - aSpeed);
		pTransform.position = pPosition;
	}


	// Callbacks:
	//
	public override void Awake()																																////
	{
		base.Awake();

		// A colour ID of -1 makes sure the first mDefaults call loads the materials.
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

					// mAttack runs before mMove, so any height change it makes shows in the same
					// frame.
					mAttack();
					mMove();
				}
			}
		}
	}
}
