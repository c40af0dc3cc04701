/*
 * Shows the in-game score and a pause button, placed from the menu camera's size and faded in from
 * transparent. Awake caches that camera. Start positions both elements, zeroes their alpha,
 * subscribes to the pause button and enters FadeIn. While enabled and the game is not paused,
 * Update runs the fade-in until it completes and then polls the pause button every frame. Pressing
 * the button plays a click, and releasing it posts "NTF_PAUSE".
 */
using UnityEngine;
using System;

public class clHUD : MonoBehaviour
{
	[System.Serializable]
	public class clEntry
	{
		public Transform		pTransform;
		public TextMesh			pValue;
		public int				pNumber;
	}
	[System.Serializable]
	public class clBtPause
	{
		public Transform		pTransform;
		public SpriteRenderer 	pRenderer;
		public clButton			pScript;
	}

	private enum enAligment
	{
		Null,
		Left,
		Right,
		Top,
		Bottom,
	}
	private enum enPrgCtrl
	{
		Null,
		FadeIn,
		Input,
		FadeOut,
	}

	private bool 				pEnabled;
	private enPrgCtrl 			pPrgCtrl;
	private Camera 				pCamera;

	private float				pTime;
	private float				pDelay;

	/// <summary>
	/// Row 0 is used when the camera aspect is above 0.65, row 1 otherwise; the chosen row goes
	/// through mAlign against the left edge.
	/// </summary>
	private Vector2[]			cOFFSET_BTN_PAUSE	=
	{
		new Vector2( 0.4f, 4.4f ),
		new Vector2( 0.37f, 4.4f ),
	};
	/// <summary>
	/// Used as absolute world positions, not through mAlign.
	/// </summary>
	private Vector2[]			cOFFSET_SCORE		=
	{
		new Vector2( 0, 4.28f ),
		new Vector2( 0, 4.28f ),
	};
	
	public clEntry 				pScore;
	public clBtPause 			pBtPause;

	//=================================================================================
	//	LifeCycle
	//=================================================================================
	//---------------------------------------------------------------------------------

	//=================================================================================
	//	Class Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	private Vector2 mAlign( Vector2 aOffset, enAligment aAligment )
	{
		// Converts an offset into a position measured from one camera edge. Example:
		// orthographicSize 5, aspect 0.5625, Left with offset (0.37, 4.4) gives x = -2.8125 + 0.37
		// = -2.4425 and y = 4.4. Null leaves the result at zero.
		Vector2 result = Vector2.zero;

		switch ( aAligment )
		{
			case enAligment.Top		: 	result.y = pCamera.orthographicSize + aOffset.y;
										result.x = aOffset.x;
				break;
			case enAligment.Bottom 	:	result.y = -pCamera.orthographicSize + aOffset.y;
										result.x = aOffset.x;
				break;
			case enAligment.Right 	:	result.x = pCamera.aspect * pCamera.orthographicSize + aOffset.x;
										result.y = aOffset.y;
				break;
			case enAligment.Left 	: 	result.x = -pCamera.aspect * pCamera.orthographicSize + aOffset.x;
										result.y = aOffset.y;
				break;
		}

		return result;
	}
	//---------------------------------------------------------------------------------
	void mFadeIn()
	{
		// pDelay and pTime are never reset, so the fade-in runs once: nothing changes for the
		// first 0.5 s, then alpha ramps over the next 0.5 s.
		pDelay += Time.deltaTime;

		if ( pDelay > 0.5f )
		{
			Color colorScore = pScore.pValue.font.material.color;
			Color colorPause = pBtPause.pRenderer.color;

			pTime += Time.deltaTime;
			// After 0.25 s of fading, t = 0.5. SmoothStep clamps t, so alpha holds at 1 once t
			// passes 1.
			float t = pTime / 0.5f;		// 500 milliseconds

			colorScore.a = Mathf.SmoothStep( 0, 1, t );
			colorPause.a = Mathf.SmoothStep( 0, 1, t );

			pScore.pValue.font.material.color = colorScore;
			pBtPause.pRenderer.color = colorPause;

			if ( t >= 1.0f ) pPrgCtrl = enPrgCtrl.Input;
		}
	}
	//---------------------------------------------------------------------------------
	void mFadeOut()
	{
		Color colorScore = pScore.pValue.font.material.color;
		Color colorPause = pBtPause.pRenderer.color;

		pTime += Time.deltaTime;
		// Ramps both alphas from 1 to 0 over 0.25 s of accumulated pTime.
		float t = pTime / 0.25f;		// 250 milliseconds

		colorScore.a = Mathf.SmoothStep( 1, 0, t );
		colorPause.a = Mathf.SmoothStep( 1, 0, t );

		pScore.pValue.font.material.color = colorScore;
		pBtPause.pRenderer.color = colorPause;

		if ( t >= 1.0f ) pPrgCtrl = enPrgCtrl.Input;
	}
	//---------------------------------------------------------------------------------
	public void mEnabled( bool aEnabled )
	{
		pEnabled = aEnabled;
	}
	//---------------------------------------------------------------------------------
	public void mUpdateValues()
	{
		// Copies the score from global game data before formatting, so pNumber mirrors what is
		// shown.
		pScore.pNumber = clGameData.pProperties.pScore;
		pScore.pValue.text = clAuxFunctions.mFormatValue( pScore.pNumber );
	}

	//=================================================================================
	//	Call-Back Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	void mBtnPause( clButton.enControlState aState )
	{
		// Down gives immediate audio feedback; the pause is only requested on release.
		switch ( aState )
		{
			case clButton.enControlState.Down 	: clGameRefs.pSoundManager.mPlaySound( clGameDefs.cSOUND_CLICK_TAP );
				break;
			case clButton.enControlState.Up 	: clNotificationCenter.PostNotification( this, "NTF_PAUSE" );
				break;
		}
	}
	//---------------------------------------------------------------------------------
	void Awake()
	{
		// Depends on clGameRefs.pMenuCamera already holding the camera object, which clMenuCamera
		// assigns in its Awake.
		pCamera = clGameRefs.pMenuCamera.pObject.GetComponent<Camera>();
	}
	//---------------------------------------------------------------------------------
	void Start()
	{
		Vector2 offset = Vector2.zero;
		// Example: a 9:16 portrait screen has aspect 0.5625, giving index 1; a 3:4 screen at 0.75
		// gives index 0.
		int index = pCamera.aspect > 0.65f ? 0 : 1;

		offset = cOFFSET_SCORE[index];
		pScore.pTransform.position = new Vector3( offset.x, offset.y, pScore.pTransform.position.z );
	
		// Alpha starts at 0 so that mFadeIn can raise it from invisible.
		pScore.pValue.font.material.color = new Color( 1, 1, 1, 0 );
		pScore.pValue.GetComponent<Renderer>().sortingOrder = -1;
			
		pScore.pValue.text = "0";
		pScore.pNumber = 0;

		offset = mAlign( cOFFSET_BTN_PAUSE[index], enAligment.Left );
		pBtPause.pTransform.position = new Vector3( offset.x, offset.y, pBtPause.pTransform.position.z );

		pBtPause.pRenderer.color = new Color( 1, 1, 1, 0 );
		pBtPause.pRenderer.sortingOrder = -1;

		// Start runs once per component, so the handler is added a single time.
		pBtPause.pScript.mOnEvent += mBtnPause;

		mUpdateValues();

		// Setting the state last ensures Update only fades elements that are already placed and
		// transparent.
		pPrgCtrl = enPrgCtrl.FadeIn;
		pEnabled = true;
	}
	//---------------------------------------------------------------------------------
	void Update()
	{
		// A pause freezes both the fade and button polling until it ends.
		if ( pEnabled && !clGameData.pPaused )
		{
			switch ( pPrgCtrl )
			{
				case enPrgCtrl.FadeIn 	:
					mFadeIn();
					break;
				case enPrgCtrl.Input 	:
					pBtPause.pScript.mInput();
					break;
			}
		}
	}

}
