using UnityEngine;

/// <summary>
/// Springs a menu pivot between its showing position (where the prefab puts it) and a hidden
/// position off screen (showing position plus hiddenOffset). It starts hidden and idle, so a menu
/// shows it with SpringToShowingPosition.
/// </summary>
public class clMenuPositionComponent : MonoBehaviour
{

	public enum STATE
	{
		STATE_IDLE,
		STATE_SPRING_TO_SHOWING,
		STATE_SPRING_TO_HIDDEN
	}

	public STATE currentState = STATE.STATE_IDLE;

	/// <summary>
	/// Added to the showing position to get the hidden one; the default drops the menu below the
	/// screen.
	/// </summary>
	public Vector3 hiddenOffset = new Vector3 (0, -20f, 0);

	/// <summary>
	/// Seconds per move, not counting the delay. Keep it below the menu manager's 0.5 s old menu
	/// lifetime so a screen has left before it is destroyed.
	/// </summary>
	public float interpolationTime = 0.35f;

	/// <summary>
	/// How far the spring swings past the target before settling; 0 gives a plain ease out.
	/// </summary>
	public float springOvershoot = 1.0f;

	private Vector3 showingPosition;
	private Vector3 hiddenPosition;
	private Vector3 startPosition;
	private Vector3 targetPosition;

	private clInterpolator interpolator;

	void Awake ()
	{
		showingPosition = transform.localPosition;
		hiddenPosition = showingPosition + hiddenOffset;
		// Hidden from the first frame, so the menu does not flash in place before springing in.
		transform.localPosition = hiddenPosition;
		interpolator = new clInterpolator (interpolationTime, 0.0f, 0.0f);
		currentState = STATE.STATE_IDLE;
	}

	public void SpringToShowingPosition (float aDelay = 0)
	{
		StartSpring (showingPosition, aDelay);
		currentState = STATE.STATE_SPRING_TO_SHOWING;
	}

	public void SpringToHiddenPosition (float aDelay = 0)
	{
		StartSpring (hiddenPosition, aDelay);
		currentState = STATE.STATE_SPRING_TO_HIDDEN;
	}

	/// <summary>
	/// Moves from wherever the pivot is now, so a spring can be reversed half way.
	/// </summary>
	private void StartSpring (Vector3 aTarget, float aDelay)
	{
		startPosition = transform.localPosition;
		targetPosition = aTarget;
		interpolator.updateParameters (interpolationTime, 0.0f, aDelay);
		interpolator.start ();
	}

	/// <summary>
	/// Ease out with overshoot: 0 at the start, past 1 near the end, exactly 1 at the end.
	/// </summary>
	private float SpringCurve (float t)
	{
		float u = t - 1f;
		return 1f + (springOvershoot + 1f) * u * u * u + springOvershoot * u * u;
	}

	void Update ()
	{
		switch (currentState) {
			case STATE.STATE_IDLE:
				break;
			case STATE.STATE_SPRING_TO_SHOWING:
			case STATE.STATE_SPRING_TO_HIDDEN:
				// The interpolator waits out the delay, then runs on Time.deltaTime (a fixed step
				// while paused by timeScale 0, so the pause menu still moves).
				int finished = interpolator.process ();
				if (finished == clInterpolator.DIR_CHANGED) {
					transform.localPosition = targetPosition;
					currentState = STATE.STATE_IDLE;
				} else {
					transform.localPosition = startPosition + (targetPosition - startPosition) * SpringCurve (interpolator.currentIntepolationValue);
				}
				break;
		}
	}

	public bool IsIdle ()
	{
		return currentState == STATE.STATE_IDLE;
	}
}
