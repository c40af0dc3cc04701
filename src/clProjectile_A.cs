/*
 * Moves a projectile toward negative z each frame at the game speed plus its own 4 units per
 * second. It moves only while enabled, unpaused and the game is running. mDefaults stores its
 * identifiers, parks it at a default spot and enables it; mSetUp then places it.
 */
using UnityEngine;

public class clProjectile_A : clProjectile
{
	private const float 	cMOVE_SPEED				= 4.0f;

	private Vector3			pPosition;

	//=================================================================================
	//	LifeCycle
	//=================================================================================
	//---------------------------------------------------------------------------------

	//=================================================================================
	//	Class Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType 			= aType;
		pID 			= aID;
		pColorID		= aColorID;
		pSide			= (enSide)aSide;
		pBehavior		= aBehavior;
		// A default spot used until mSetUp supplies the real position.
		pPosition		= new Vector3( 0, 0.5f, 0 );
		pTransform.position = pPosition;
		pEnabled		= true;
	}
	//---------------------------------------------------------------------------------
	public override void mSetUp( Vector3 aPosition, Quaternion aRotation )
	{
		pPosition 			= aPosition;
		pTransform.position = pPosition;
		pTransform.rotation = Quaternion.identity;
	}
	//---------------------------------------------------------------------------------
	private void mMove()
	{
		// Example: pSpeed 6 and a 0.02 s frame give (6 + 4) * 0.02 = 0.2 units of travel.
		float speedZ = ( clGameData.pProperties.pSpeed + cMOVE_SPEED ) * pDeltaTime;
		// x and y come from pPosition, so any other change to the transform's x or y is
		// overwritten on the next move.
		pPosition.z = ( pTransform.position.z - speedZ );
		pTransform.position = pPosition;
	}

	//=================================================================================
	//	Call-Back Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	void Update()
	{
		if ( pEnabled && !clGameData.pPaused && clGameData.pGame.pRunning )
		{
			pDeltaTime = Time.deltaTime;
			mMove();
		}
	}
}
