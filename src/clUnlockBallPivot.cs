/*
 * Receives animation events for the ball-unlock popup: the impact flips the showcase ball's spin,
 * hides its trail, plays a sound and shows particles, and a later event enables the OK button.
 */
using UnityEngine;

public class clUnlockBallPivot : MonoBehaviour 
{
	//---------------------
	
	public clBallShowcase ballShowcase;
	public clPopupFunnyUnlock popupScript;
	
	public GameObject impactParticles;
	
	bool hasSetOkBtnActive;
	
	//---------------------
	
	public void ANIM_EVENT_IMPACT()
	{
		ballShowcase.ImpactEvent();
		
		clGameRefs.pSoundManager.mPlaySound( clGameDefs.cSOUND_PURCHASE_BALL );
		
		impactParticles.SetActive(true);
	}
	
	public void ANIM_EVENT_ACTIVATE_OK_BTN()
	{
		// The OK button is enabled only once, even if the event fires again.
		if( hasSetOkBtnActive == true ) return;
		
		hasSetOkBtnActive = true;
		
		popupScript.Enable_Ok_Btn();
	}
}
