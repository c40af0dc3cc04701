/*
 * Drives a decaying screen flash. mAddFlash raises a shared flash level, capped at 0.6, and on
 * every Update mFlash lowers it by 0.8 per second and pushes it into the vignette alpha,
 * background tint, bloom threshold, motion blur and music pitch, so a flash at the cap fades out
 * in 0.75 s. A static instance set in Awake gives other code access, and the object also spawns
 * localized get-ready and go text particles.
 */
using UnityEngine;

public class clGameFx : MonoBehaviour
{
	public const float cFLASH_MAX = 0.6f;
	public const float cFLASH_DECAY = 0.8f;
	
	//-----------------
	// Singleton Pattern
	//-----------------
	
	private static clGameFx instance = null;
	
	//-----------------
	// Flasing Background
	//-----------------
	
	public float currentFlashValue;
	/// <summary>
	/// Flash level after the previous frame's decay; it is compared with the current level to tell
	/// fading out from fading in.
	/// </summary>
	float lastFlashValue;
	bool  isAddingFlash;
	
	public SpriteRenderer camBackground;
	
	public GameObject gameCam;
	public SpriteRenderer vignnete;
	
	private UnityStandardAssets.ImageEffects.BloomOptimized bloomComponent;
	private UnityStandardAssets.ImageEffects.MotionBlur blurComponent;
	
	//-----------------
	// Text Particles
	//-----------------
	
	public GameObject textParticleGetReadyPrefab;
	public GameObject textParticleGoPrefab;
	
	
	//-----------------
	// Methods
	//-----------------
	
	void mUpdateCameraColor()
	{
		// At the 0.6 cap the vignette alpha is 0.9, the background is (0.6, 0.4, 0.4) and the
		// bloom threshold drops from 1.5 to 0.6.
		vignnete.color = new Color( 1.0f, 1.0f, 1.0f, currentFlashValue *1.5f );
		
		camBackground.color = new Color( currentFlashValue, (1.0f-currentFlashValue), (1.0f-currentFlashValue), 1.0f );
		
		bloomComponent.threshold = 1.5f - (currentFlashValue *1.5f);
		
		// Blur follows the flash only while the flash is nonzero and has not dropped by more than
		// 0.1 since the last frame; otherwise the last blur amount stays.
		if( currentFlashValue >= (lastFlashValue -0.1f) && currentFlashValue != 0f )
		{
			blurComponent.blurAmount = currentFlashValue *0.9f;
		}
		
		
		if( clGameRefs.pSoundManager != null )
		{
			// Pitch returns to 1 while the flash decays with no add this frame; otherwise it sinks
			// to 1 - 0.7 × flash, e.g. 0.58 at the cap. isAddingFlash is cleared only on this
			// path, so it stays set when there is no sound manager.
			if( lastFlashValue > currentFlashValue && isAddingFlash == false )
			{
				// Fading out
				clGameRefs.pSoundManager.mSetPitchMusic(1.0f);
			}else{
				// Fading in
				clGameRefs.pSoundManager.mSetPitchMusic(1.0f - (currentFlashValue *0.7f));
			}
			
			isAddingFlash = false;
		}
		
	}
	
	void mFlash()
	{
		if( currentFlashValue > 0 )
		{
			currentFlashValue -= cFLASH_DECAY *Time.deltaTime;
			mUpdateCameraColor();
		}
		
		// At rest the level sits at zero, and this branch reapplies the neutral look every frame.
		if( currentFlashValue <= 0 )
		{
			currentFlashValue = 0.0f;
			mUpdateCameraColor();
		}
		
		lastFlashValue = currentFlashValue;
	}
	
	//----------------
	
	public void mAddFlash( float aValue )
	{
		currentFlashValue += aValue;
		// Marks the frame so that the next color update treats the level as rising.
		isAddingFlash = true;

		if( currentFlashValue > cFLASH_MAX )
		{
			currentFlashValue = cFLASH_MAX;
		}
	}

	public void mResetFlash()
	{
		currentFlashValue = 0.0f;
		mUpdateCameraColor();
	}
	
	//-----------------
	//	MONOBEHAVIOUR
	//-----------------
	
	void Awake () 
	{
		//-------------
		clGameFx.instance = this;
	
	}
	
	// Use this for initialization
	void Start () 
	{
		// Both effects are looked up once on gameCam and are then read by mUpdateCameraColor and
		// SetCameraHD_Fx.
		blurComponent = gameCam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
		
		if(!blurComponent)
		{
			Debug.Log("ERROR: No Motion Blur found on camera!");
		}
		
		bloomComponent = gameCam.GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
		
		if(!bloomComponent)
		{
			Debug.Log("ERROR: No Bloom found on camera!");
		}
		
		mResetFlash();
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		//-------------------------------
		mFlash();
		
	}
	
	//-----------------
	//	PUBLIC ACCESSORS
	//-----------------
	
	public static clGameFx GetInstance()
	{
		return clGameFx.instance;
	}
	
	public void FireGetReadyParticle()
	{
		GameObject inst = Instantiate(textParticleGetReadyPrefab) as GameObject;
		clTextParticle tp = inst.GetComponent<clTextParticle>();
		
		if(tp)
		{
			// The text comes from the localized table at the current language index; nothing is
			// activated if the prefab lacks clTextParticle.
			tp.ActivateWithText( clLocStrings.cLST_TXT_PAR_GET_READY[clGameData.pLocalization.pLanguageIdx] );
		}
	
	}
	
	public void FireGoParticle()
	{
		GameObject inst = Instantiate(textParticleGoPrefab) as GameObject;
		clTextParticle tp = inst.GetComponent<clTextParticle>();
		
		if(tp)
		{
			tp.ActivateWithText( clLocStrings.cLST_TXT_PAR_GO[clGameData.pLocalization.pLanguageIdx] );
		}
		
	}
	
	public void SetCameraHD_Fx( bool theState )
	{
		bloomComponent.enabled = theState;
		blurComponent.enabled = theState;
	}
}
