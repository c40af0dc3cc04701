/*
 * A pooled barrier: mDefaults sets its ids, colour, side and behaviour and puts it at
 * pProperties.pStartZ, then Update lowers its z by pSpeed times the frame time on each frame.
 */
using UnityEngine;

public class clBarrier_A : clBarrier
{
	private float				cPOSITION_Y = 0.3f;

	public clBarrier_A()
	{
	
	}

	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType = aType;
		pID = aID;

		// This runs before pColorID is updated, so the call still sees the previous id, which is
		// -1 from Awake on first use.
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
		if ( pEnabled == true && clGameData.pPaused == false && clGameData.pGame.pRunning == true )
		{
			pDeltaTime = Time.deltaTime;

			float distance = clGameData.pProperties.pSpeed * pDeltaTime;
			float posZ = pTransform.position.z - distance;

			pTransform.position = new Vector3( 0.0f, cPOSITION_Y, posZ );
		}
	}
}
