/*
 * Second scenery prop with the same behaviour as clProp_A. It starts at the game's start z with
 * its current x and y. It then moves toward negative z by game speed times frame time while
 * enabled, unpaused and the game is running.
 */
using UnityEngine;

public class clProp_B : clProp
{
	private const float 	cPOSITION_Y		= 0.35f;

	private readonly float[]cPOSITION_X		=
	{
		-1.38f,
		1.4f,
	};

	private Vector3			pPosition;

	//=================================================================================
	//	LifeCycle
	//=================================================================================
	//---------------------------------------------------------------------------------

	//=================================================================================
	//	Class Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	public override void mDefaults( int aType, int aID )
	{
		pType 		= aType;
		pID 		= aID;
		// x and y are left as they are; z is reset to the shared start z.
		pTransform.position = new Vector3( pTransform.position.x, pTransform.position.y, clGameData.pProperties.pStartZ );
		pPosition 	= pTransform.position;
		pEnabled	= true;
	}
	//---------------------------------------------------------------------------------
	private void mMove()
	{
		// Example: pSpeed 8 and a 0.025 s frame move the prop 0.2 units toward negative z.
		float speedZ = -( clGameData.pProperties.pSpeed * pDeltaTime );
		pPosition.z = ( pTransform.position.z + speedZ );
		pTransform.position = pPosition;
	}

	//=================================================================================
	//	Call-Back Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	void Update()
	{
		// Movement is skipped while paused or when the game is not running.
		if ( pEnabled && !clGameData.pPaused && clGameData.pGame.pRunning )
		{
			pDeltaTime = Time.deltaTime;
			mMove();
		}
	}
}
