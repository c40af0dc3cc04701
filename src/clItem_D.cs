using UnityEngine;

/**	Scoped class.
*/
public class clItem_D : clItem																																		////
{
	// Private:
	//
	/// constants
	/**
	*/	private const float						cPOSITION_Y				= 0.57f;			// Position on enemy height.
	/**
	*/	private const float						cPOSITION_COMBO_OFFSET	= 0.6f;				// Position offset after collect.

	/** Angle for rotation.
	*/	private float							pRotateY;
	/**	Enabled combo.
	*/	private bool							pCheckCombo;


	// Inspector:
	//
	/**	Collider.
	*/	public BoxCollider						pCollider;


	// Functions:
	// Implemeting: clItem
	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType		= aType;																									// Type.
		pID			= aID;																										// ID.
		pSide		= (enSide)aSide;																							// Side where item will appear.
		pBehavior	= aBehavior;																								// Type of behaviour.

		pTransform.position	= new Vector3( 0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ );										// Position to start moving item.
		// The rotation is reset so a reused item does not start at the angle it last had.
		pTransform.rotation = Quaternion.identity;																				// Initial rotation.
		pRotateY = 0.0f;

		// Turns the one-time combo check back on for this new run of the item.
		pCheckCombo		= true;																									// Enabled combo.
		pCollider.enabled = true;																								// Setup parameters.
		pEnabled		= true;
	}


	/** Interaction with player.
	*	Show particle.
	*/	public override void mTrigger()
	{
		// Deactivating the object stops its Update, so a collected item never reaches mCheckCombo
		// and the combo is kept.
		pTransform.gameObject.SetActive( false );																				// Disable item on touch.

		Vector3 aPosition = pTransform.position;																				// Copy active position.
		// The effect is placed at a fixed height of 0.4 and 0.25 units nearer the player than the
		// item.
		aPosition.y = 0.4f;																										// Change position.
		aPosition.z += -0.25f;																									// Move to forward.
		mFireParticle( clGameDefs.cPARTICLE_COLLECT_STAR, aPosition );																				// Show particle.
	
		clGameRefs.pSoundManager.mPlaySound( clGameDefs.cSOUND_COLLECT_STAR );																				// Play sound.
	}


	/** Rotate item.
	*/	private void mRotate()
	{
		// Spins at 150 degrees per second; this uses Time.deltaTime directly, not pDeltaTime.
		pRotateY	+= 150.0f * Time.deltaTime;																					// Change angle.
		if ( pRotateY > 360.0f )																								// Coorection.
		{
			pRotateY = (pRotateY - 360.0f);																						// Remove some degrees.
		}

		pTransform.rotation = Quaternion.Euler( new Vector3( 0.0f, pRotateY, 0.0f ) );											// Add movement to item.
	}


	/** Move to set position.
	*/	private void mMove()
	{
		float aSpeed = clGameData.pProperties.pSpeed * pDeltaTime;
		float aPosz	 = (pTransform.position.z - aSpeed);
		pTransform.position = new Vector3( 0.0f, cPOSITION_Y, aPosz );
	}
	
	
	/** Check combo with active items nummbers.
	*/	private void mCheckCombo()
	{
		if ( pCheckCombo == true )
		{
			// The combo resets only once the item is more than 0.6 units past the player on Z,
			// which allows a short margin for a late pick-up.
			if ( ( pTransform.position.z + cPOSITION_COMBO_OFFSET ) < clGameRefs.pPlayer.pTransform.position.z )
			{
				// Clearing the flag makes the reset happen once per run, not every frame after
				// passing.
				pCheckCombo = false;															// Once.
				clGameData.pStars.pCombo = 0;													// Reset to 0.
			}
		}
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
					mRotate();
					mCheckCombo();
				}
			}
		}
	}
	
	
	// UTILITY:
	//
	/**	Show particle.
	*/	private void mFireParticle( string aParticle, Vector3 aPosition )
	{
		// An empty particle name skips the load altogether.
		if ( aParticle.Length > 0 )
		{
			string aPath = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;																					// Path to load prefab.
			// If the prefab is missing, Resources.Load returns null and Instantiate throws before
			// the null check below.
			GameObject aParticleGame = Instantiate( Resources.Load( aPath ) ) as GameObject;
			
			if ( aParticleGame != null )
			{
				// Setting the name drops the "(Clone)" suffix Unity adds to instantiated objects.
				aParticleGame.name = aParticle;																						// Remove clone name.
				aParticleGame.transform.parent = clGameRefs.pPlayfield.pScript.mGetParentFolder( clGameDefs.cGAME_ELEMENT_PARTICLE );									// Save particle into folder.
				aParticleGame.transform.position = aPosition;
			}
		}
	}
}
