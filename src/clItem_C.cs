using UnityEngine;

/**	Scoped class.
*/
public class clItem_C : clItem																																		////
{
	// Inspector:
	//
	/**	Collider.
	*/	public BoxCollider						pCollider;
	/** Flying position.
	*/	private float cPOSITION_Y = 1.65f;


	// Functions:
	// Implemeting: clItem
	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType		= aType;																									// Type.
		pID			= aID;																										// ID.
		pSide		= (enSide)aSide;																							// Side where item will appear.
		pBehavior	= aBehavior;																								// Type of behaviour.

		// Y of 1.65 puts this item much higher than the other items.
		pTransform.position	= new Vector3( 0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ );										// Position to start moving item.

		// The collider is turned back on here, so a reused item can be collected again.
		pCollider.enabled = true;																								// Setup parameters.
		pEnabled = true;
	}


	/** Move to set position.
	*/	private void mMove()
	{
		float aSpeed = clGameData.pProperties.pSpeed * pDeltaTime;
		float aPosz	 = (pTransform.position.z - aSpeed);
		// X and Y are fixed every frame; only Z moves toward the player.
		pTransform.position = new Vector3( 0.0f, cPOSITION_Y, aPosz );
	}


	// Callbacks:
	//
	private void Update()																																		////
	{
		if ( pEnabled == true )
		{
			if ( clGameData.pPaused == false )
			{
				if ( clGameData.pGame.pRunning == true )
				{
					pDeltaTime = Time.deltaTime;

					mMove();
				}
			}
		}
	}
}
