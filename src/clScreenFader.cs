/*
 * Draws full-screen colour fades through the immediate-mode GUI, at most one per GUI depth, from a
 * singleton created on demand. Callers poll the static mFade every frame. The first call for a
 * depth adds a fade; later calls return true while it runs and false once it is done, optionally
 * removing it. Update advances each enabled fade's alpha linearly over its duration, and OnGUI
 * draws each fade whose alpha is above 0. When no fades remain, the object destroys itself and the
 * textures it made.
 */
using UnityEngine;
using System.Collections.Generic;

public class clScreenFader : MonoBehaviour
{
	public enum enFadeState
	{
		Null,
		Fading,
		Done
	}
	
	public struct stTexture
	{
		public Color pColor;
		public Texture2D pT2D;
	}
	
	public struct stFadeGUIAlpha
	{
		public float pBegin;
		public float pCurrent;
		public float pEnd;
	}

	public struct stFadeGUI
	{
		public int pDepth;
		public stFadeGUIAlpha pAlpha;
	}

	public struct stFade
	{
		public bool pEnabled;
		public enFadeState pState;
		public float pDuration;
		public float pFrequency;
		public float pTime;
		public Texture2D pTexture;
		public stFadeGUI pGUI;
	}

	/// <summary>
	/// Each colour gets one 128x128 texture, which is 16384 pixels.
	/// </summary>
	private	const int			cTEXTURE_WIDTH	= 128;
	private	const int			cTEXTURE_HEIGHT	= 128;
	private	const int			cTEXTURE_SIZE	= cTEXTURE_WIDTH * cTEXTURE_HEIGHT;

	private	bool				pEnabled;
	/// <summary>
	/// mFade adds an entry only when its depth is absent, so mFade keeps depths unique.
	/// </summary>
	private List<stFade> 		pFadeList	= new List<stFade>();
	private List<stTexture>		pTextureList= new List<stTexture>();
	
	private static clScreenFader pInstance = null;

	//=================================================================================
	//	Accessors
	//=================================================================================
	//---------------------------------------------------------------------------------
	private static clScreenFader Instance
	{
		get
		{
			// Reuses an existing component in the scene if there is one, otherwise creates a
			// "ScreenFader" object. The new component's Awake also records itself.
			if ( pInstance == null )
			{
				pInstance = FindObjectOfType( typeof( clScreenFader ) ) as clScreenFader;
				if ( pInstance == null ) pInstance = new GameObject ("ScreenFader").AddComponent<clScreenFader>();
			}
			
			return pInstance;
		}
	}

	//=================================================================================
	//	Class Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	private Texture2D mGetTexture( Color aColor )
	{
		Texture2D texture = null;
		// A linear search by exact colour equality. Each distinct colour creates a texture that
		// lives until the fader destroys itself.
		foreach ( stTexture data in Instance.pTextureList )
			if ( data.pColor == aColor ) { texture = data.pT2D; break; }

		if ( texture == null )
		{
			stTexture stData;
			stData.pColor = aColor;
			stData.pT2D = new Texture2D( cTEXTURE_WIDTH, cTEXTURE_HEIGHT, TextureFormat.ARGB32, false );
			Color32[] colors = new Color32[cTEXTURE_SIZE];
			
			// Every pixel gets the same colour; Color converts implicitly to Color32.
			for ( int i = 0; i < cTEXTURE_SIZE; i++ ) { colors[i] = aColor; }
			
			stData.pT2D.SetPixels32( colors );
			stData.pT2D.Apply();
			pTextureList.Add( stData );
			texture = stData.pT2D;
		}

		return texture;
	}
	//---------------------------------------------------------------------------------
	private void mAddFade( int aGUIDepth, Color aColor, float aAlphaBegin, float aAlphaEnd, float aDuration )
	{
		stFade	data;

		data.pEnabled 			= true;
		data.pState				= enFadeState.Fading;
		data.pDuration 			= aDuration;
		// Example: a 0.5 s duration gives a frequency of 2, so pTime reaches 1 after 0.5 s. A zero
		// duration gives an infinite frequency, and the fade ends on its first update because Lerp
		// clamps.
		data.pFrequency 		= 1 / aDuration;
		data.pTime				= 0;
		data.pTexture			= Instance.mGetTexture( aColor );
		data.pGUI.pDepth 		= aGUIDepth;
		data.pGUI.pAlpha.pBegin	= aAlphaBegin;
		// Alpha starts at the begin value so the first OnGUI draws the correct starting level.
		data.pGUI.pAlpha.pCurrent = aAlphaBegin;
		data.pGUI.pAlpha.pEnd	= aAlphaEnd;

		Instance.pFadeList.Add( data );
	}
	//---------------------------------------------------------------------------------
	private void mUpdateFade( ref stFade aFade, float aAlphaBegin, float aAlphaEnd, float aDuration )
	{
		aFade.pEnabled 				= true;
		aFade.pState					= enFadeState.Fading;
		aFade.pDuration 			= aDuration;
		// The texture and current alpha are kept. The next Update recomputes the current alpha
		// from the new begin value and the reset pTime.
		aFade.pFrequency 			= 1 / aDuration;
		aFade.pTime					= 0;
		aFade.pGUI.pAlpha.pBegin	= aAlphaBegin;
		aFade.pGUI.pAlpha.pEnd		= aAlphaEnd;
	}
	//---------------------------------------------------------------------------------
	private void mDelFade( int aGUIDepth )
	{
		// Stops at the first match found from the end of the list.
		for ( int i = Instance.pFadeList.Count - 1; i >= 0; i-- )
		{
			stFade data = Instance.pFadeList[i];
			if ( data.pGUI.pDepth == aGUIDepth ) { Instance.pFadeList.Remove( Instance.pFadeList[i] ); break; }
		}
	}
	//---------------------------------------------------------------------------------
	public static void mFadeKill( int aGUIDepth )
	{
		Instance.mDelFade( aGUIDepth );
	}
	//---------------------------------------------------------------------------------
	public static bool mFade( int aGUIDepth, Color aColor, float aAlphaBegin, float aAlphaEnd, float aDuration, bool aKillWhenDone )
	{
		for ( int i = 0; i < Instance.pFadeList.Count; i++ )
		{
			stFade data = Instance.pFadeList[i];
			if ( data.pGUI.pDepth == aGUIDepth )
			{
				// The fade restarts only when the begin or end alpha changes; a new colour or
				// duration alone leaves the running fade untouched.
				if ( data.pGUI.pAlpha.pBegin != aAlphaBegin || data.pGUI.pAlpha.pEnd != aAlphaEnd )
				{
					Instance.mUpdateFade( ref data, aAlphaBegin, aAlphaEnd, aDuration );
					// stFade is a struct, so the updated copy must be written back into the list.
					Instance.pFadeList[i] = data;
				}

				switch ( data.pState )
				{
					// A finished fade returns false whether or not it is removed; without
					// aKillWhenDone it stays in the list and keeps drawing at its end alpha.
					case enFadeState.Done 		: if ( aKillWhenDone ) Instance.mDelFade( aGUIDepth );
						break;
					case enFadeState.Fading 	: return true;
				}

				return false;
			}
		}
		
		// A new fade counts as in progress, so the first call for a depth returns true.
		Instance.mAddFade( aGUIDepth, aColor, aAlphaBegin, aAlphaEnd, aDuration );

		return true;
	}

	//=================================================================================
	//	Call-Back Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	void Awake () 
	{
		// Only the first component to wake becomes the instance; it survives scene loads.
		if ( pInstance == null )
		{
			pInstance = this;
			DontDestroyOnLoad( gameObject );
		}	
	}
	//---------------------------------------------------------------------------------
	void Start () 
	{
		pEnabled = true;
	}
	//---------------------------------------------------------------------------------
	void Update () 
	{
		if ( pEnabled )
		{
			for ( int i = 0; i < Instance.pFadeList.Count; i++ )
			{
				stFade data = Instance.pFadeList[i];

				if ( data.pEnabled )
				{
					bool finished = false;
					// When time is paused, a fixed 16 ms step (about 60 frames per second) keeps
					// fades moving.
					float deltaT = Time.timeScale == 0 ? 16e-3f : Time.deltaTime;
					
					data.pTime += data.pFrequency * deltaT;
					// Example: begin 0, end 1, frequency 2 and a 0.1 s step give pTime 0.2 and
					// alpha 0.2.
					data.pGUI.pAlpha.pCurrent = Mathf.Lerp( data.pGUI.pAlpha.pBegin, data.pGUI.pAlpha.pEnd, data.pTime );
					
					// When begin equals end, the first check ends the fade on its first update.
					if ( data.pGUI.pAlpha.pBegin <= data.pGUI.pAlpha.pEnd && data.pGUI.pAlpha.pCurrent >= data.pGUI.pAlpha.pEnd ) finished = true;
					// Handles falling fades. For example, begin 1 and end 0 finishes once alpha
					// reaches 0 or below.
					if ( data.pGUI.pAlpha.pBegin > data.pGUI.pAlpha.pEnd && data.pGUI.pAlpha.pCurrent <= data.pGUI.pAlpha.pEnd ) finished = true;

					if ( finished )
					{
						data.pGUI.pAlpha.pCurrent = data.pGUI.pAlpha.pEnd;
						data.pEnabled = false;
						data.pState = enFadeState.Done;
					}

					// Writes back the modified struct copy, including fades that just finished.
					Instance.pFadeList[i] = data;
				}
			}

			// Once the fade list is empty, the fader destroys itself and its textures; the next call
			// to Instance creates a new one.
			if ( Instance.pFadeList.Count == 0 )
			{
				// Textures are destroyed together with the fader, so the cache does not carry over
				// to the next instance.
				foreach ( stTexture data in pTextureList ) Destroy( data.pT2D );
				pInstance = null;
				Destroy( gameObject );
			}
		}
	}
	//---------------------------------------------------------------------------------
	void OnGUI()
	{
		foreach ( stFade data in Instance.pFadeList )
			if ( data.pGUI.pAlpha.pCurrent > 0 )
			{
				// Each fade is drawn at its own depth; in the immediate-mode GUI, lower depths
				// draw on top.
				GUI.depth = data.pGUI.pDepth;
				GUI.color = new Color( 1.0f, 1.0f, 1.0f, data.pGUI.pAlpha.pCurrent );

				GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), data.pTexture ); 
				// Resets the tint so later GUI drawing in this call is not faded.
				GUI.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			}
	}
	//---------------------------------------------------------------------------------
	void OnApplicationQuit()
	{
		// Clears the static reference when the application quits.
		pInstance = null;
	}
}
