using UnityEngine;

/**	Scoped class.
*/
public class clHazard_A : clHazard																																////
{
	// Private:
	//
	/**	Set to hazard height position.
	*/	private float cPOSITION_Y = 0.44f;


	// Functions:
	// Implementing: clHazard
	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType		= aType;																									// Type.
		pID			= aID;																										// ID.
		
		mAssignMaterials( aColorID );																							// Assign the selected color to element.
		pColorID	= aColorID;																									// Save Color ID.
		pSide		= (enSide)aSide;																							// Side where item will appear.
		pBehavior	= aBehavior;																								// Type of behaviour.
		
		// X is always 0 and Y is fixed, so this hazard stays on the centre line at its set height.
		pTransform.position = new Vector3( 0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ );									// Initial hazard position.				
		
		pEnabled	= true;																										// Initialization completed.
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

					// Speed is in units per second, scaled by frame time so the hazard's speed
					// does not depend on frame rate.
					float aSpeed = clGameData.pProperties.pSpeed * pDeltaTime;
					float aPosz	 = pTransform.position.z - aSpeed;
					// X and Y are written again every frame, so outside changes to them do not
					// last.
					pTransform.position = new Vector3( 0.0f, cPOSITION_Y, aPosz );
				}
			}
		}
	}
}
