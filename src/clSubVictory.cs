/*
 * Results submenu that counts up the level score and the total score once the panel stops moving.
 * Start reads the previous and best total scores, updates and saves the profile, and sets the
 * targets. Update then runs a state machine that waits for the pivot, animates each nonzero field
 * in turn with sound and scaling, and ends idle. Springing in also starts the game-over music, and
 * springing out stops it.
 */
using UnityEngine;

public class clSubVictory : clSubMenu 
{
	//--------
	public const int DV_LEVEL_SCORE = 0;
	public const int DV_TOTAL_SCORE = 1;
	public const int DATA_FIELD_COUNT = 2;

	private const int     STATE_WAIT_STOP_MOVING = 0;
	private const int     STATE_SETUP_NEXT_BANG_FIELD = 1;
	private const int     STATE_BANG_FIELD = 2;
	
	private const int     STATE_BANG_OVER = 30;
	private const int     STATE_IDLE = 40;
	
	private const int 	 INCREMENT_STEPS_PER_FIELD = 10;
	private const float INCREMENT_DELAY_PER_STEP = 0.032f;
	//--------
	
	public clMenuPositionComponent pMainPivot;
	public TextMesh pHeader;
	
	public TextMesh[] pDataDesc;
	public TextMesh[] pDataValues;
	
	private stScore pScore;
	
	/// <summary>
	/// Holds one of the STATE_ values; WAIT_STOP_MOVING moves to SETUP_NEXT_BANG_FIELD with ++,
	/// which relies on those two being 0 and 1.
	/// </summary>
	public int currentState;
	public int currentFieldIndex;
	
	int[] dataTargetValues;
	int[] dataBufferValues;
	
	int currentFieldIncrementAmmount;
	float incrementElapsedTime;
	
	bool soundCounterFlipState;

	float elapsedTime;
	
	void Start()
	{
		//--------------
		elapsedTime = 0;
	
		dataTargetValues = new int[DATA_FIELD_COUNT];
		dataBufferValues = new int[DATA_FIELD_COUNT];
		
		//-------------
		clGameRefs.pProfileManager.mGetTotalScore( ref pScore.pPrevious, ref pScore.pBest );
		
		clGameRefs.pProfileManager.mSetTotalScore();
		clGameRefs.pProfileManager.mSaveData();
		
		//------------
		dataTargetValues[DV_LEVEL_SCORE] = clGameData.pProperties.pScore;
		dataTargetValues[DV_TOTAL_SCORE] = pScore.pBest;
		
		ResetValueFields();
		
		// The total field counts from the previous total toward the best one, while the level
		// score counts up from zero.
		dataBufferValues[DV_TOTAL_SCORE] = pScore.pPrevious;
		pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue(pScore.pPrevious);
		
		//-------------
		
		currentState = STATE_WAIT_STOP_MOVING;
	}
	
	void ResetValueFields()
	{
		for( int i=0; i< DATA_FIELD_COUNT; i++ )
		{
			dataBufferValues[i] = 0;
			
			pDataValues[i].text = dataBufferValues[i].ToString();
		}
	}
	
	void Update()
	{
		switch( currentState )
		{
			
		case STATE_WAIT_STOP_MOVING:
			if( pMainPivot.IsIdle() == true )
			{
				currentFieldIndex = -1;
				currentState++;
			}
			
			break;
			
		case STATE_SETUP_NEXT_BANG_FIELD:
			//-----------------
			currentFieldIndex++;
			
			// Skips fields whose target is zero, e.g. a level score of 0 goes straight to the
			// total field; past the last field the count ends. The 500-pass cap only bounds the
			// loop.
			int loopPrevent = 0;
			
			// Checks if field has any value to use! 
			for(;;)
			{
				loopPrevent++;
				
				if( currentFieldIndex >= DATA_FIELD_COUNT ) break;
				if( dataTargetValues[currentFieldIndex] != 0 ) break;
				
				currentFieldIndex++;
				
				if( loopPrevent > 500 )
				{
					Debug.Log("WARNING: Loop prevent trigger! Something is wrong...");
					break;
				}
			}
			
			//-----------------
			if( currentFieldIndex < DATA_FIELD_COUNT )
			{
				
				//---------------
				
				if( pDataDesc[currentFieldIndex] != null )
				{
					clMenuScaler ms = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
					if( ms != null )
					{
						ms.ScaleIn(false);
					}
				}
				
				if( pDataValues[currentFieldIndex] != null )
				{
					clMenuScaler ms = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
					if( ms != null )
					{
						ms.ScaleIn(false);
					}
				}
				//-------------
				
				currentFieldIncrementAmmount = dataTargetValues[currentFieldIndex] /INCREMENT_STEPS_PER_FIELD;
				if( currentFieldIncrementAmmount <= 0 ) currentFieldIncrementAmmount = 1;
				
				incrementElapsedTime = 0;
				currentState = STATE_BANG_FIELD;
				
				
			}else{
				
				currentState = STATE_BANG_OVER;
			}
			//-----------------
			
			break;
			
		case STATE_BANG_FIELD:
			
			incrementElapsedTime += Time.deltaTime;
			
			// At most one step happens per frame, and only after more than 0.032 s, so low frame
			// rates slow the count.
			if( incrementElapsedTime > INCREMENT_DELAY_PER_STEP )
			{
				//------------------ PLAY SOUND EFFECT
				
				if( soundCounterFlipState )
				{
					clGameRefs.pSoundManager.mPlaySound( clGameDefs.cSOUND_POINTS );
				}
				
				soundCounterFlipState = !soundCounterFlipState;
				
				//-----------------
				
				incrementElapsedTime = 0f;
				
				//-------
				
				dataBufferValues[currentFieldIndex] += currentFieldIncrementAmmount;

				// If the buffer already starts at or above the target, as when the previous total
				// exceeds it, the first step snaps it to the target.
				if( dataBufferValues[currentFieldIndex] >= dataTargetValues[currentFieldIndex] )
				{
					dataBufferValues[currentFieldIndex] = dataTargetValues[currentFieldIndex];
					
					//------------
					
					if( pDataDesc[currentFieldIndex] != null )
					{
						clMenuScaler ms = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
						if( ms != null )
						{
							ms.ScaleOut(false);
						}
					}
					
					if( pDataValues[currentFieldIndex] != null )
					{
						clMenuScaler ms = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
						if( ms != null )
						{
							ms.SetScaledOut();
						}
					}
					//--------------
					
					currentState =  STATE_SETUP_NEXT_BANG_FIELD;
				}
				
				
				// Written after the clamp so that the final text shows the exact target.
				pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue( dataBufferValues[currentFieldIndex] );
				
				
			}
			//-------------------
			
			
			break;
			
		case STATE_BANG_OVER:
		
			currentState = STATE_IDLE;
			break;
			
		case STATE_IDLE:
			// DO NOTHING!
			break;
		}
		
	}
	
	//----------------------------------
	
	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition();
		
		AttachShadow();
		
		clGameRefs.pSoundManager.mPlayMusic( clGameDefs.cMUSIC_GAME_OVER, true, 0 );
	}

	public override void SpringOutComponents()
	{
		pMainPivot.SpringToHiddenPosition();
		
		RemoveShadow();
		
		clGameRefs.pSoundManager.mStopMusic();
	}

	public override void RegisterObservers()
	{
		base.RegisterObservers();
		
		clNotificationCenter.AddObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.AddObserver(this, "NTF_NEXT_BTN");
		clNotificationCenter.AddObserver(this, "NTF_TRY_AGAIN_BTN");
	}

	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
		
		clNotificationCenter.RemoveObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_NEXT_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_TRY_AGAIN_BTN");
	}
	
	//----------
	
	public void NTF_GO_MENU_BTN()
	{
		
	}
	
	public void NTF_NEXT_BTN()
	{
		
	}
	
	public void NTF_TRY_AGAIN_BTN()
	{
		
	}
	
	//--------------------
	
	private struct stScore
	{
		public int pPrevious;
		public int pBest;
	}
}
