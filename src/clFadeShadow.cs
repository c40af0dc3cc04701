/*
 * Fades a shadow in through its clMenuColorFader, holds it, then fades it out and destroys it,
 * after reparenting itself under the menu manager in Start. Update polls the fader's state every
 * frame. RequestfadeOut only sets a flag, so a request made during the fade-in waits until the
 * shadow reaches idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class clFadeShadow : MonoBehaviour
{
	public clMenuColorFader fader;

	public const int STATE_FADE_IN = 0;
	public const int STATE_IDLE = 1;
	public const int STATE_FADE_OUT = 2;
	public const int STATE_WAIT_DIE = 3;

	public int currentState;

	// Use this for initialization
	void Start ()
	{
		gameObject.transform.parent = clMenuManager.GetInstance ().gameObject.transform;
		currentState = STATE_FADE_IN;
		fader.FadeIn ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (currentState) {
			case STATE_FADE_IN:
				if (fader.currentState == clMenuColorFader.STATE.STATE_IDLE) {
					currentState = STATE_IDLE;
				}
				break;
			case STATE_IDLE:
				if (fadeOutWasRequested) {
					fader.FadeOut ();
					currentState = STATE_FADE_OUT;
				}
				break;
			case STATE_FADE_OUT:
				if (fader.currentState == clMenuColorFader.STATE.STATE_IDLE) {
					currentState = STATE_WAIT_DIE;
					// The object goes 0.1 seconds later, and the wait-die state does nothing in
					// the meantime.
					DestroyObject(gameObject,0.1f);
				}
				break;
			case STATE_WAIT_DIE:
				break;
		}
	}
	
	private bool fadeOutWasRequested = false;

	public void RequestfadeOut() {
		fadeOutWasRequested = true;
	}
}
