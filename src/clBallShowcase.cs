/*
 * Shows the selected shop ball spinning around its X axis, with a shadow sprite that follows its
 * depth and shrinks as its parent rises. Start loads the ball's material from Resources by the
 * profile's shop index, Update spins the ball and adjusts the shadow while the game is not paused,
 * and ImpactEvent reverses the spin and turns off the trail.
 */
using UnityEngine;

public class clBallShowcase : MonoBehaviour 
{
	const float cROTATE_SPEED = 360.0f;
	
	//---------
	
	bool pEnabled;
	float pDeltaTime;
	
	int pBallIdx;
	
	float pRotateX;
	float pRotateDir;
	
	//-------
	
	public void mSetDefaults( Vector3 aPosition, int aBallIdx )
	{
		// Start overwrites pBallIdx with the profile's shop index, so this value only survives
		// when it is set after Start has run.
		pBallIdx = aBallIdx;
		pRotateX = 0f;
		transform.position = aPosition;
		transform.rotation = Quaternion.identity;
	}
	
	void mAssignMaterials()
	{
	
		string szStrIndex = clAuxFunctions.mFormatValue(pBallIdx, 2);
		
		string matSz = "Materials/matBall_" + szStrIndex;
		
		// change the material at runtime
		Material[] newMat = transform.GetComponent<Renderer>().materials;
		// Only the first material slot is replaced, and the array is written back because
		// Renderer.materials hands out a copy.
		newMat[0] = Resources.Load( matSz, typeof(Material)) as Material;
		transform.GetComponent<Renderer>().materials = newMat;
	}

	
	void mRotate()
	{
		// cROTATE_SPEED is both the degrees per second and the wrap bound, which keeps pRotateX
		// within 0 to 360; e.g. at 5 degrees spinning backward with a 0.016 s frame, 5 - 5.76 =
		// -0.76, which wraps to 359.24.
		pRotateX += (cROTATE_SPEED *pDeltaTime) *pRotateDir;
		
		if( pRotateDir > 0 )
		{
			if( pRotateX > cROTATE_SPEED )
			{
				pRotateX -= cROTATE_SPEED;
			}
		}else{
			
			if( pRotateX < 0 )
			{
				pRotateX += cROTATE_SPEED;
			}
		}
		
		transform.rotation = Quaternion.Euler( new Vector3( pRotateX, 0f, 0f ) );
		
	}
	
	//--------------
	
	void Start()
	{
		pBallIdx = clGameRefs.pProfileManager.mGetShopIndex();
		
		mAssignMaterials();
		
		pEnabled = true;
		
		pRotateDir = -1;
	}
		
	void Update() 
	{
		if( pEnabled == true && clGameData.pPaused == false )
		{
		
			pDeltaTime = Time.deltaTime;
			
			//----
			
			mRotate();
			
			//-----
			
			ballShadow.transform.position = new Vector3( ballShadow.transform.position.x, ballShadow.transform.position.y, transform.position.z );
			
			//-----
			if( ballShadow.transform.localPosition.z < -1.75f )
			{
				ballShadow.enabled = false;
			}else{
				ballShadow.enabled = true;
			}
			
			//-----
			float baseY = transform.parent.localPosition.y;
			// A parent local Y from -2 to 1.5 maps to 0..1 (InverseLerp clamps it), shrinking the
			// shadow from (1, 0.37) to nothing; at Y = -0.25 the scale is (0.5, 0.185).
			float tFactor = Mathf.InverseLerp( -2.0f, 1.5f, baseY );
			
			float xFactor = Mathf.Lerp( 1.0f, 0.0f, tFactor );
			float yFactor = Mathf.Lerp( 0.37f, 0.0f, tFactor );
			
			ballShadow.transform.localScale = new Vector3( xFactor, yFactor, 1f );
			
		}
		//-----------------
	}
	
	public void ImpactEvent()
	{
		pRotateDir = -pRotateDir;
		
		TrailRenderer tr = GetComponent<TrailRenderer>();
		
		tr.enabled = false;
	}
	
	//-------------------------------
	
	public SpriteRenderer ballShadow;
}
