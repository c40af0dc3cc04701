/*
 * Fades a SpriteRenderer, or failing that a TextMesh, between two colours over a fixed time,
 * stepped by a clInterpolator. Awake picks the target and sets the starting colour from
 * initialState. FadeIn and FadeOut restart the interpolator and switch state, and Update writes
 * the interpolated colour each frame until the interpolator reports completion. On completion the
 * style decides what follows: go idle, bounce forever, or bounce once and then idle. Callers such
 * as clFadeShadow poll currentState or IsIdle to learn when a fade has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class clMenuColorFader : MonoBehaviour
{

	public enum STATE
	{
		STATE_FADE_IN,
		STATE_IDLE,
		STATE_FADE_OUT
	}
	
	/// <summary>
	/// LOOP alternates fades forever. LOOP_ONCE runs the reverse fade once and then idles: FadeIn,
	/// then a fade-out, then idle.
	/// </summary>
	public enum STYLE
	{
		STYLE_DEFAULT,
		STYLE_LOOP,
		STYLE_LOOP_ONCE
	}
	
	public STATE initialState = STATE.STATE_FADE_IN;
	
	public STYLE style = STYLE.STYLE_DEFAULT;
	
	public STATE currentState = STATE.STATE_FADE_IN;
	public SpriteRenderer fadeSprite = null;
	
	public TextMesh textObject = null;
	
	public Color fadedOutColor = new Color (1, 1, 1, 0);
	
	public Color fadedInColor = new Color (1, 1, 1, 1);
	
	/// <summary>
	/// Read only in Awake to build the interpolator, so changing it later has no effect on fades.
	/// </summary>
	public float interpolationTime = 1f;
	
	/// <summary>
	/// When false, only the alpha of the two colours is interpolated, and RGB always comes from
	/// fadedInColor.
	/// </summary>
	public bool lerpRgb = false;
	/// <summary>
	/// True when a SpriteRenderer is the target; otherwise colours are written to textObject.
	/// </summary>
	private bool targetIsSprite = true;
	
	private clInterpolator interpolator;
	
	/// <summary>
	/// Counts completed fades for STYLE_LOOP_ONCE. FadeIn and FadeOut reset it unless they are
	/// passed bypassLoopCountReset.
	/// </summary>
	private int loopCount;
	
	void Awake ()
	{
		currentState = initialState;
		// An inspector-assigned sprite wins. If none is set, a SpriteRenderer found on the object
		// takes precedence even over an assigned textObject.
		if (fadeSprite == null) {
			fadeSprite = gameObject.GetComponent<SpriteRenderer> ();
		}
		if (fadeSprite != null) {
			targetIsSprite = true;
		} else if (textObject == null) {
			textObject = gameObject.GetComponent<TextMesh> ();
			if (textObject == null) {
				Debug.Log ("ERROR: No sprite or Textmesh found!");
			} else {
				targetIsSprite = false;
			}
		} else {
			targetIsSprite = false;
		}
		// The interpolator only exists after Awake, so FadeIn and FadeOut must not be called
		// before it.
		interpolator = new clInterpolator (interpolationTime, 0.0f, 0.0f);
		loopCount = 0;
		// An initial fade-in starts fully faded out, and a fade-out starts fully faded in; an
		// initial idle keeps the authored colour.
		switch (initialState) {
			case STATE.STATE_IDLE:
				break;
			case STATE.STATE_FADE_IN:
				if (targetIsSprite) {
					fadeSprite.color = fadedOutColor;
				} else {
					textObject.color = fadedOutColor;
				}
				break;
			case STATE.STATE_FADE_OUT:
				if (targetIsSprite) {
					fadeSprite.color = fadedInColor;
				} else {
					textObject.color = fadedInColor;
				}    
                break;
		
		}
	}

	public void FadeIn (bool bypassLoopCountReset = false)
	{
		// Restarts the interpolation. Colours are computed from the fixed endpoints, so a fade
		// called mid-fade does not continue from the current colour.
		interpolator.reset ();
		interpolator.start ();
		currentState = STATE.STATE_FADE_IN;
		// The loop styles pass true to keep counting across bounces, while ordinary callers start
		// a fresh count.
		if (!bypassLoopCountReset) {
			loopCount = 0;
		}
	}

	public void FadeOut (bool bypassLoopCountReset = false)
	{
		interpolator.reset ();
		interpolator.start ();
		currentState = STATE.STATE_FADE_OUT;
		if (!bypassLoopCountReset) {
			loopCount = 0;
		}
	}
	
	/// <summary>
	/// Snaps the colour without touching currentState, so a running fade overwrites it on the next
	/// Update.
	/// </summary>
	public void SetFadedIn ()
	{
		if (targetIsSprite) {
			fadeSprite.color = fadedInColor;
		} else {
			textObject.color = fadedInColor;
		}
	}
	
	public void SetFadedOut ()
	{
		if (targetIsSprite) {
			fadeSprite.color = fadedOutColor;
		} else {
			textObject.color = fadedOutColor;
		}
	}
	
	/// <summary>
	/// Inspector toggles that Update consumes once each. The fade-in request is handled first, so
	/// setting both ends in a fade-out.
	/// </summary>
	public bool DEBUG_FADE_OUT_REQUEST = false;
	public bool DEBUG_FADE_IN_REQUEST = false;
	
	void Update ()
	{
		// DEBUG
		if (DEBUG_FADE_IN_REQUEST) {
			DEBUG_FADE_IN_REQUEST = false;
			FadeIn ();
		}
		if (DEBUG_FADE_OUT_REQUEST) {
			DEBUG_FADE_OUT_REQUEST = false;
			FadeOut ();
		}			
		// DEBUG
		switch (currentState) {
			case STATE.STATE_IDLE:
				break;
			case STATE.STATE_FADE_IN:
				// Update treats a return of 1 as the end of the fade; the colour is still written
				// on that frame before the state changes.
				int finishedFadeIn = interpolator.process ();
				if (!lerpRgb) {
					if (targetIsSprite) {
						// With the default colours and an interpolation value of 0.25, alpha is
						// Lerp(0, 1, 0.25) = 0.25.
						fadeSprite.color = new Color (fadedInColor.r, fadedInColor.g, fadedInColor.b, Mathf.Lerp (fadedOutColor.a, fadedInColor.a, interpolator.currentIntepolationValue));
					} else {
						textObject.color = new Color (fadedInColor.r, fadedInColor.g, fadedInColor.b, Mathf.Lerp (fadedOutColor.a, fadedInColor.a, interpolator.currentIntepolationValue));
					}    
				} else {
					if (targetIsSprite) {
						fadeSprite.color = new Color (Mathf.Lerp (fadedOutColor.r, fadedInColor.r, interpolator.currentIntepolationValue), Mathf.Lerp (fadedOutColor.g, fadedInColor.g, interpolator.currentIntepolationValue), Mathf.Lerp (fadedOutColor.b, fadedInColor.b, interpolator.currentIntepolationValue), Mathf.Lerp (fadedOutColor.a, fadedInColor.a, interpolator.currentIntepolationValue));
					} else {
						textObject.color = new Color (Mathf.Lerp (fadedOutColor.r, fadedInColor.r, interpolator.currentIntepolationValue), Mathf.Lerp (fadedOutColor.g, fadedInColor.g, interpolator.currentIntepolationValue), Mathf.Lerp (fadedOutColor.b, fadedInColor.b, interpolator.currentIntepolationValue), Mathf.Lerp (fadedOutColor.a, fadedInColor.a, interpolator.currentIntepolationValue));
					}    
				}
				if (finishedFadeIn == 1) {
					// LOOP_ONCE trace: after FadeIn resets loopCount to 0, finishing the fade-in
					// makes it 1 and starts FadeOut(true). Finishing that makes it 2, which is
					// over 1, so the fader idles.
					switch (style) {
						case STYLE.STYLE_DEFAULT:
							currentState = STATE.STATE_IDLE;
							break;
						case STYLE.STYLE_LOOP:
							// Passes no bypass flag, so loopCount resets, which matters only to
							// LOOP_ONCE.
							FadeOut ();
							break;
						case STYLE.STYLE_LOOP_ONCE:
							loopCount++;
							if (loopCount > 1) {
								currentState = STATE.STATE_IDLE;
							} else {
								FadeOut (true);
							}
							break;
					}
				}
				break;
			case STATE.STATE_FADE_OUT:
				int finishedFadeOut = interpolator.process ();
				if (!lerpRgb) {
					if (targetIsSprite) {
						// The lerp runs in reverse here: with the default colours and a value of
						// 0.25, alpha is 0.75.
						fadeSprite.color = new Color (fadedInColor.r, fadedInColor.g, fadedInColor.b, Mathf.Lerp (fadedInColor.a, fadedOutColor.a, interpolator.currentIntepolationValue));
					} else {
						textObject.color = new Color (fadedInColor.r, fadedInColor.g, fadedInColor.b, Mathf.Lerp (fadedInColor.a, fadedOutColor.a, interpolator.currentIntepolationValue));
					}    
				} else {
					if (targetIsSprite) {
						fadeSprite.color = new Color (Mathf.Lerp (fadedInColor.r, fadedOutColor.r, interpolator.currentIntepolationValue), Mathf.Lerp (fadedInColor.g, fadedOutColor.g, interpolator.currentIntepolationValue), Mathf.Lerp (fadedInColor.b, fadedOutColor.b, interpolator.currentIntepolationValue), Mathf.Lerp (fadedInColor.a, fadedOutColor.a, interpolator.currentIntepolationValue));
					} else {
						textObject.color = new Color (Mathf.Lerp (fadedInColor.r, fadedOutColor.r, interpolator.currentIntepolationValue), Mathf.Lerp (fadedInColor.g, fadedOutColor.g, interpolator.currentIntepolationValue), Mathf.Lerp (fadedInColor.b, fadedOutColor.b, interpolator.currentIntepolationValue), Mathf.Lerp (fadedInColor.a, fadedOutColor.a, interpolator.currentIntepolationValue));
					}
				}
				if (finishedFadeOut == 1) {
					switch (style) {
						case STYLE.STYLE_DEFAULT:
							currentState = STATE.STATE_IDLE;
							break;
						case STYLE.STYLE_LOOP:
							FadeIn ();
							break;
						case STYLE.STYLE_LOOP_ONCE:
							loopCount++;
							if (loopCount > 1) {
								currentState = STATE.STATE_IDLE;
							} else {
								FadeIn (true);
							}
							break;
					}
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// A looping fader reports not idle even in STATE_IDLE, which it can be in when initialState
	/// was idle.
	/// </summary>
	public bool IsIdle ()
	{
		if (style == STYLE.STYLE_LOOP) {
			// loop mode never idle
			return false;
		} else {
			return currentState == STATE.STATE_IDLE;
		}    
    }
}
