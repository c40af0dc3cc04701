using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Horizontal row of swipe blocks: a finger drag scrolls the blocks and on release they snap,
/// eased, to the nearest block. currentIndex is the block that sits at this control's origin.
/// </summary>
public class clSwipeControl : MonoBehaviour
{

	public enum STATE
	{
		STATE_IDLE,
		STATE_DRAGGING,
		STATE_SNAPPING
	}

	public STATE currentState = STATE.STATE_IDLE;

	public List<clSwipeControlBlock> blocks = new List<clSwipeControlBlock> ();

	public int currentIndex;

	/// <summary>
	/// World units per screen pixel of finger movement.
	/// </summary>
	public float pixelsToUnits = 0.01f;

	/// <summary>
	/// Pixels a finger must travel, mostly sideways, before the touch counts as a swipe.
	/// </summary>
	public float swipeThreshold = 10f;

	public float snapTime = 0.25f;

	/// <summary>
	/// How far the row has scrolled left in world units; block i shows at its origin when this
	/// equals its originalPosition.x.
	/// </summary>
	private float scrollOffset;
	private float snapStartOffset;
	private float snapTargetOffset;

	private bool touchTracked;
	private Vector2 touchStartPosition;

	private clInterpolator interpolator;

	void Awake ()
	{
		interpolator = new clInterpolator (snapTime, 0.0f, 0.0f);
		scrollOffset = 0;
		currentIndex = 0;
	}

	/// <summary>
	/// Parents the block under this control as the next one to the right, one blockSize.x apart.
	/// </summary>
	public void AppendCustomBlock (GameObject aBlock)
	{
		clSwipeControlBlock block = aBlock.GetComponent<clSwipeControlBlock> ();
		if (block == null) {
			Debug.Log ("ERROR: appended object has no swipe control block component!");
			return;
		}
		block.index = blocks.Count;
		blocks.Add (block);
		aBlock.transform.parent = transform;
		block.originalPosition = new Vector3 (block.index * block.blockSize.x, 0, 0);
		PlaceBlock (block);
	}

	/// <summary>
	/// Jumps to the block with no easing; out of range indexes are logged and ignored.
	/// </summary>
	public void SnapToBlockIndex (int aIndex)
	{
		if (aIndex < 0 || aIndex >= blocks.Count) {
			Debug.Log ("ERROR: swipe block index out of range: " + aIndex);
			return;
		}
		currentIndex = aIndex;
		scrollOffset = blocks [aIndex].originalPosition.x;
		currentState = STATE.STATE_IDLE;
		PlaceBlocks ();
	}

	private void PlaceBlock (clSwipeControlBlock aBlock)
	{
		aBlock.transform.localPosition = aBlock.originalPosition - new Vector3 (scrollOffset, 0, 0);
	}

	private void PlaceBlocks ()
	{
		for (int i = 0; i < blocks.Count; i++) {
			PlaceBlock (blocks [i]);
		}
	}

	private int GetNearestBlockIndex ()
	{
		int nearest = 0;
		for (int i = 1; i < blocks.Count; i++) {
			if (Mathf.Abs (blocks [i].originalPosition.x - scrollOffset) < Mathf.Abs (blocks [nearest].originalPosition.x - scrollOffset)) {
				nearest = i;
			}
		}
		return nearest;
	}

	private void StartSnap (int aIndex)
	{
		currentIndex = aIndex;
		snapStartOffset = scrollOffset;
		snapTargetOffset = blocks [aIndex].originalPosition.x;
		interpolator.updateParameters (snapTime, 0.0f, 0.0f);
		interpolator.start ();
		currentState = STATE.STATE_SNAPPING;
	}

	/// <summary>
	/// Follows the first touch only. Taps and vertical moves are left alone, so block buttons
	/// still get them.
	/// </summary>
	private void ProcessTouch ()
	{
		if (Input.touchCount == 0) {
			touchTracked = false;
			return;
		}
		Touch touch = Input.GetTouch (0);
		switch (touch.phase) {
			case TouchPhase.Began:
				touchTracked = true;
				touchStartPosition = touch.position;
				break;
			case TouchPhase.Moved:
				if (!touchTracked) {
					break;
				}
				if (currentState != STATE.STATE_DRAGGING) {
					Vector2 moved = touch.position - touchStartPosition;
					if (Mathf.Abs (moved.x) > swipeThreshold && Mathf.Abs (moved.x) > Mathf.Abs (moved.y)) {
						currentState = STATE.STATE_DRAGGING;
					}
				}
				if (currentState == STATE.STATE_DRAGGING) {
					// Finger right scrolls the row right, towards the lower indexes; it cannot be
					// dragged past the first or last block.
					scrollOffset -= touch.deltaPosition.x * pixelsToUnits;
					scrollOffset = Mathf.Clamp (scrollOffset, blocks [0].originalPosition.x, blocks [blocks.Count - 1].originalPosition.x);
					PlaceBlocks ();
				}
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				touchTracked = false;
				if (currentState == STATE.STATE_DRAGGING) {
					StartSnap (GetNearestBlockIndex ());
				}
				break;
		}
	}

	void Update ()
	{
		if (blocks.Count == 0) {
			return;
		}
		ProcessTouch ();
		if (currentState == STATE.STATE_SNAPPING) {
			int finished = interpolator.process ();
			if (finished == clInterpolator.DIR_CHANGED) {
				scrollOffset = snapTargetOffset;
				currentState = STATE.STATE_IDLE;
			} else {
				// Ease out: fast start, gentle stop on the block.
				float u = 1f - interpolator.currentIntepolationValue;
				scrollOffset = Mathf.Lerp (snapStartOffset, snapTargetOffset, 1f - u * u * u);
			}
			PlaceBlocks ();
		}
	}
}
