using UnityEngine;

/// <summary>
/// Scales its transform between zero (scaled out) and the scale it had on Awake (scaled in),
/// optionally looping; the scale counterpart of clMenuColorFader.
/// </summary>
public class clMenuScaler : MonoBehaviour
{

	public enum STATE
	{
		STATE_SCALE_IN,
		STATE_IDLE,
		STATE_SCALE_OUT
	}

	public enum STYLE
	{
		STYLE_DEFAULT,
		STYLE_LOOP,
		STYLE_LOOP_ONCE
	}

	/// <summary>
	/// Idle by default, so the object keeps its prefab scale until a caller asks for a scale.
	/// </summary>
	public STATE initialState = STATE.STATE_IDLE;

	public STYLE style = STYLE.STYLE_DEFAULT;

	public STATE currentState = STATE.STATE_IDLE;

	public Vector3 scaledOutScale = Vector3.zero;

	public float interpolationTime = 0.25f;

	private Vector3 scaledInScale;

	private clInterpolator interpolator;

	private int loopCount;

	void Awake ()
	{
		currentState = initialState;
		scaledInScale = transform.localScale;
		interpolator = new clInterpolator (interpolationTime, 0.0f, 0.0f);
		loopCount = 0;
		// Sets the starting scale so the first frame does not flash the other end of the scale.
		switch (initialState) {
			case STATE.STATE_IDLE:
				break;
			case STATE.STATE_SCALE_IN:
				SetScaledOut ();
				break;
			case STATE.STATE_SCALE_OUT:
				break;
		}
	}

	/// <summary>
	/// Restarts the interpolator from zero; loop styles pass true to keep loopCount while bouncing
	/// between scales.
	/// </summary>
	public void ScaleIn (bool bypassLoopCountReset = false)
	{
		interpolator.reset ();
		interpolator.start ();
		currentState = STATE.STATE_SCALE_IN;
		if (!bypassLoopCountReset) {
			loopCount = 0;
		}
	}

	public void ScaleOut (bool bypassLoopCountReset = false)
	{
		interpolator.reset ();
		interpolator.start ();
		currentState = STATE.STATE_SCALE_OUT;
		if (!bypassLoopCountReset) {
			loopCount = 0;
		}
	}

	/// <summary>
	/// Jumps straight to the scaled-out end and stops any scale in progress, so it is not
	/// overwritten on the next frame.
	/// </summary>
	public void SetScaledOut ()
	{
		transform.localScale = scaledOutScale;
		currentState = STATE.STATE_IDLE;
	}

	void Update ()
	{
		if (currentState == STATE.STATE_IDLE) {
			return;
		}
		bool scalingIn = currentState == STATE.STATE_SCALE_IN;
		int finished = interpolator.process ();
		float t = scalingIn ? interpolator.currentIntepolationValue : 1f - interpolator.currentIntepolationValue;
		transform.localScale = Vector3.Lerp (scaledOutScale, scaledInScale, t);
		if (finished != 1) {
			return;
		}
		switch (style) {
			case STYLE.STYLE_DEFAULT:
				currentState = STATE.STATE_IDLE;
				break;
			case STYLE.STYLE_LOOP:
				ScaleTheOtherWay (scalingIn, false);
				break;
			case STYLE.STYLE_LOOP_ONCE:
				// Counts both finished scales, so it stops after two.
				loopCount++;
				if (loopCount > 1) {
					currentState = STATE.STATE_IDLE;
				} else {
					ScaleTheOtherWay (scalingIn, true);
				}
				break;
		}
	}

	private void ScaleTheOtherWay (bool scalingIn, bool bypassLoopCountReset)
	{
		if (scalingIn) {
			ScaleOut (bypassLoopCountReset);
		} else {
			ScaleIn (bypassLoopCountReset);
		}
	}
}
