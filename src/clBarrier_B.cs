using UnityEngine;

public class clBarrier_B : clBarrier
{
	private float				cPOSITION_Y = 0.3f;
	/// <summary>
	/// pTime drives the current quarter turn, pDelay the pause between turns, and pAngle the total
	/// angle reached so far.
	/// </summary>
	private float				pTime;				// FOR ANGLE
	private float				pDelay;				// DELAY TO AVOID TOO QUICK TURN
	private float				pAngle;				// TURN BY 90 DEGREES

	public GameObject			pMesh;
	public Transform			pShadow;
	private int					pShaCtrl;
	private float				pShaTime;

	public clBarrier_B()
	{
	
	}

	/// <summary>
	/// Resets a pooled barrier. The colour is applied to pMesh, and the rotation and shadow are set
	/// back to their start state.
	/// </summary>
	public override void mDefaults( int aType, int aID, int aColorID, int aSide, int aBehavior )
	{
		pType = aType;
		pID = aID;

		// MUST FILL THIS LIST FOR SPECIAL OBJECTS LIKE THIS ONE
		mAssignMaterials( ref pMesh, aColorID );
		pColorID = aColorID;

		pSide = (enSide)aSide;
		pBehavior = aBehavior;

		// POSITION
		pTransform.position = new Vector3( 0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ );

		// ROTATION
		pMesh.transform.localRotation = Quaternion.identity;

		// SHADOW
		pShadow.transform.localScale = new Vector3( 0.6f, 0.25f, 1.0f );
		// Shadow phase 0 shrinks the shadow and phase 1 grows it back.
		pShaCtrl = 0;
		pShaTime = 0.0f;

		// INITIAL DATA
		pTime = 0.0f;
		pDelay = 0.0f;
		pAngle = 0.0f;
		pEnabled = true;
	}

	private void mMove()
	{
		float distance = clGameData.pProperties.pSpeed * pDeltaTime;
		float posZ = pTransform.position.z - distance;

		pTransform.position = new Vector3( 0.0f, cPOSITION_Y, posZ );
	}

	/// <summary>
	/// After a pause of more than 0.25 s, the mesh turns 90 degrees over 0.5 s with easing at both
	/// ends. Then pAngle moves on by 90, so the turns add up: 90, 180 and so on.
	/// </summary>
	private void mRotate()
	{
		pDelay += pDeltaTime;

		if ( pDelay > 0.25f )
		{
			pTime += pDeltaTime;
			// aux can go past 1 on a long frame; SmoothStep clamps its input, so the angle never
			// overshoots.
			float aux = pTime / 0.5f;
			float angle = Mathf.SmoothStep( pAngle, pAngle + 90.0f, aux );

			pMesh.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, angle, 0.0f ) );

			// STOP CONDITION
			if ( aux >= 1.0f )
			{
				pDelay = 0.0f;
				pTime = 0.0f;
				pAngle += 90.0f;
			}

			// TRIGGER SHADOW ROUTINE
			mShadow();
		}
	}

	/// <summary>
	/// Each shadow phase lasts 0.25 s, taking the scale between (0.6, 0.25) and 0. It only runs
	/// during a turn, so a full shrink and grow cycle fits inside one 0.5 s turn.
	/// </summary>
	private void mShadow()
	{
		pShaTime += pDeltaTime;
		float aux = pShaTime / 0.25f;


		float scaleX = 0.0f;
		float scaleY = 0.0f;

		if ( pShaCtrl == 0 )
		{
			scaleX = Mathf.SmoothStep( 0.6f, 0.0f, aux );
			scaleY = Mathf.SmoothStep( 0.25f, 0.0f, aux );
		}

		if ( pShaCtrl == 1 )
		{
			scaleX = Mathf.SmoothStep( 0.0f, 0.6f, aux );
			scaleY = Mathf.SmoothStep( 0.0f, 0.25f, aux );
		}

		pShadow.transform.localScale = new Vector3( scaleX, scaleY, 1.0f );

		if ( aux >= 1.0f )
		{
			pShaTime = 0.0f;
			pShaCtrl = ( pShaCtrl == 0 ? 1 : 0 );
		}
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

			mMove();
			mRotate();
		}
	}
}
