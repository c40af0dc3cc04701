/*
 * Text popup that stays still until ActivateWithText sets its text and fades it in, then destroys
 * its GameObject once lifeTime seconds have passed.
 */
using UnityEngine;

public class clTextParticle : MonoBehaviour 
{
	const int STATE_IDLE 	 = 0;
	const int STATE_ACTIVE = 1;
	const int STATE_DEAD 	 = 2;
	
	//-----------------
	
	public TextMesh txtText;
	public clMenuColorFader colorFader;
	
	float elapsedTime;
	/// <summary>
	/// Starts at 0, which is STATE_IDLE, so no time is counted until activation.
	/// </summary>
	int   currentState;
	
	public float lifeTime =  1.0f;
	
	//-------------------

	void Start () 
	{
		elapsedTime = 0f;
		
	}
	
	public void ActivateWithText( string theText )
	{
		txtText.text = theText;
		
		currentState = STATE_ACTIVE;
		
		colorFader.FadeIn(false);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch( currentState )
		{
		
		case STATE_IDLE:
			break;
		
		case STATE_ACTIVE:
			
			elapsedTime += Time.deltaTime;
			
			// With the default lifeTime of 1, the object is gone about one second after
			// activation.
			if( elapsedTime >= lifeTime )
			{
				currentState = STATE_DEAD;
				
				Destroy(gameObject);
			}
			
			break;
			
		case STATE_DEAD:
			break;
		
		}
	}
}
