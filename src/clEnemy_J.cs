using UnityEngine;

/**	Scoped class.
*/
public class clEnemy_J : clEnemy																																////
{
	// Internal:
	//
	/// constants
	/**
	*/	private const float 					cROTATE_SPEED 			= 180.0f;
																																								////
	// Inspector:
	//
	[ System.Serializable ] public class clShadow																														////
	{
		/** Enemy shadow left.
		*/
		public Transform						pLeft;
		/** Enemy shadow right.
		*/
		public Transform						pRight;
	}

	/** Enemy base elements.
	*/	public GameObject[]						pBase;
	/** Enemy arm elements.
	*/	public GameObject[]						pArm;
	/** Enemy shadows.
	*/	public clShadow							pShadow;


	// Privete:
	//
	/**	Enemy flying position.
	*/	private Vector3						pPosition;
	/**	Angle for rotation.
	*/	private float						pRotateY;


	// Public:
	//
	/** Constructor.
	*/	public clEnemy_J()
	{
		// ENEMY_J.
	}


	// Functions:
	//
	// Implementing: clEnemy
	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType		= aType;																									// Type.
		pID			= aID;																										// ID.

		// Only the first two entries of pBase and pArm are coloured, so both arrays need at least
		// two elements set in the inspector.
		for ( int i = 0; i < 2; i++ )
		{
			mAssignMaterials( ref pBase[ i ], aColorID );																			// Assign the selected color to element.
			mAssignMaterials( ref pArm[ i ], aColorID );																			// Assign the selected color to element.
		}
		
		pColorID	= aColorID;																									// Save Color ID.
		pSide		= (enSide)aSide;																							// Side where enemy will attack.
		pBehavior	= aBehavior;																								// Type of behaviour.

		// X and Y are zero here and mMove only changes Z, so this enemy always travels along the
		// centre line at ground height.
		pPosition	= new Vector3( 0, 0, clGameData.pProperties.pStartZ );														// Enemy position attack.
		pTransform.position = pPosition;																						// Move to the new position.
		
		// Arm and shadow transforms are reset because a reused enemy keeps the spin from its last
		// run otherwise.
		pArm[ 0 ].transform.localPosition = Vector3.zero;
		pArm[ 0 ].transform.localRotation = Quaternion.identity;
		pArm[ 1 ].transform.localPosition = Vector3.zero;
		pArm[ 1 ].transform.localRotation = Quaternion.identity;
		pShadow.pLeft.localRotation	= Quaternion.identity;																		// Initial parameter for left shadow.
		pShadow.pRight.localRotation = Quaternion.identity;																		// Initial parameter for right shadow.
		
		pRotateY	= 0;																										// Reset rotate angle.
		pEnabled	= true;																										// Initialization completed.
	}


	/** Set some action animations.
	*/	private void mAction()																																		////
	{
		// Advances the spin angle by 180 degrees per second of frame time, so one full turn of the
		// arms takes two seconds.
		pRotateY += cROTATE_SPEED * pDeltaTime;
		// Wraps the angle back below 360 so it stays small; Euler treats 370 and 10 degrees the
		// same, so the visible rotation does not jump.
		if ( pRotateY > 360.0f )
		{
			pRotateY -= 360.0f;
		}


		// Behaviour 0 turns the left arm one way and the right arm the other, and behaviour 1
		// mirrors that; any other value leaves the arms still while the enemy keeps moving.
		switch ( pBehavior )
		{
			case 0:
			{
				pArm[ 0 ].transform.localRotation = Quaternion.Euler( new Vector3( 0, pRotateY,	 0 ) );
				pArm[ 1 ].transform.localRotation = Quaternion.Euler( new Vector3( 0, -pRotateY, 0 ) );

				// Each shadow turns with its own arm, so the shadows match the arms on screen.
				pShadow.pLeft.localRotation	  = Quaternion.Euler( new Vector3( 0, pRotateY,  0 ) );
				pShadow.pRight.localRotation = Quaternion.Euler( new Vector3( 0, -pRotateY, 0 ) );
			} break;

			case 1:
			{
				pArm[ 0 ].transform.localRotation = Quaternion.Euler( new Vector3( 0, -pRotateY, 0 ) );
				pArm[ 1 ].transform.localRotation = Quaternion.Euler( new Vector3( 0,  pRotateY, 0 ) );

				pShadow.pLeft.localRotation	  = Quaternion.Euler( new Vector3( 0, -pRotateY, 0 ) );
				pShadow.pRight.localRotation = Quaternion.Euler( new Vector3( 0,  pRotateY, 0 ) );
			} break;
		}
	}


	/** Move to set position.
	*/	private void mMove()
	{
		float aSpeed = clGameData.pProperties.pSpeed * pDeltaTime;

		// The new Z comes from the live transform while X and Y come from the cached pPosition, so
		// any outside change to X or Y is undone each frame.
		pPosition.z = (pTransform.position.z - aSpeed);
		pTransform.position = pPosition;
	}


	// Callbacks:
	//
	public override void Awake()																																////
	{
		base.Awake();

		// A colour ID of -1 matches no real colour, so the first mDefaults call always loads
		// materials.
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

					// Moving first and then animating means both use the same pDeltaTime taken
					// this frame.
					mMove();
					mAction();
				}
			}
		}
	}
}
