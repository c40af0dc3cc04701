/*
 * A plain pooled barrier: mDefaults resets an instance with new ids and colour at
 * pProperties.pStartZ, and Update then slides it toward lower z at the shared game speed.
 */
using UnityEngine;

public class clBarrier_C : clBarrier
{
	private float				cPOSITION_Y = 0.3f;

	public clBarrier_C()
	{
	
	}

	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType = aType;
		pID = aID;

		mAssignMaterials( aColorID );
		pColorID = aColorID;

		pSide = (enSide)aSide;
		pBehavior = aBehavior;

		pTransform.position = new Vector3( 0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ );

		pEnabled = true;
	}

	public override void Awake()
	{
		base.Awake();

		// tricky
		pColorID = -1;
	}

	private void Update()
	{
		// Movement stops while the barrier is disabled, while the static clGameData.pPaused is set
		// or while pGame.pRunning is false, and the position is left where it was.
		if ( pEnabled == true && clGameData.pPaused == false && clGameData.pGame.pRunning == true )
		{
			pDeltaTime = Time.deltaTime;

			// At the default speed 6 and a 1/60 s frame, this is 0.1 units per frame.
			float distance = clGameData.pProperties.pSpeed * pDeltaTime;
			float posZ = pTransform.position.z - distance;

			pTransform.position = new Vector3( 0.0f, cPOSITION_Y, posZ );
		}
	}
}
