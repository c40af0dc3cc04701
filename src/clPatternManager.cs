/*
 * Serves pattern elements one at a time from pattern data loaded in Awake. Each difficulty's
 * patterns play in a shuffled order. mProcess picks the next pattern and exposes its first element
 * in pElement, callers advance with mNextEntry, and when a pattern runs out a 0.5 s delay starts
 * and mProcess is re-enabled to pick another. Difficulty steps from Easy to Medium to Hard one
 * pattern at a time and then stays at Hard, and mReset restarts all this without reloading the
 * data.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

public class clPatternManager : MonoBehaviour
{
	public struct stPatternAction
	{
		public clPatternBase.enPatternAction pPrevious;
		public clPatternBase.enPatternAction pCurrent;
	}
	
	public struct stPatternInfo
	{
		//-------
		public int pDifficulty;
		public int pIndex;
	}
	
	/// <summary>
	/// Shuffled play order per difficulty; each array holds pattern entry indexes.
	/// </summary>
	public struct stPatternDiff
	{
		//--------
		public int[] pEasy;
		public int[] pMedium;
		public int[] pHard;
	}
	
	public struct stPatterns
	{
		//--------
		public stPatternDiff pRun;
	}
	
	public struct stIndexes
	{
		public int pPattern;
		public int pElement;
		public int pRun;
	}
	
	public struct stDistances
	{
		public bool pEnabled;
		public int pPatternCount;
	}
	
	/// <summary>
	/// pPattern is the current pattern's position in its shuffled order, pElement is the index of
	/// the current element within it, and pRun holds the difficulty plus the next position to play.
	/// </summary>
	public struct stPatternCtrl
	{
		//-------
		public int pPattern;
		public int pElement;
		//-------
		
		public stPatternInfo pRun;
	}
	//----------------------------------
	
	//----------------------------------
	private const float cPATTERN_GAP = 3.0f;
	private const int cPATTERN_START_INDEX = 2;
	private const float cPATTERN_POSITION_OFFSET = 1.8f;
	private const float cPATTERN_CHANGE_DIFFICULTY_DISTANCE = 60.0f;
	
	[HideInInspector] public bool pEnabled;
	
	//----------------------------------
	private clPatternDefs pPatternDefs;
	
	//----------------------------------
	private clPatternManager.stPatternAction pAction;
	
	private clPatternBase.enPatternDifficulty pDifficulty;
	
	private clPatternBase.stPatternEntry pPattern;
	public  clPatternBase.stElementEntry pElement;
	
	private clPatternManager.stPatternCtrl pPatternCtrl;
	private clPatternManager.stPatterns pPatterns;
	
	private clPatternManager.stDistances pDistances;
	
	//------------------------------
	public float pOffsetZ;

	/// <summary>
	/// While this is set, mProcess ignores the delay so the first pattern starts at once, and that
	/// first pick sets pOffsetZ to 1.8.
	/// </summary>
	private bool pWarmup;
	private float pPatternDelay;
	
	private void mLoadPatternDefs()
	{
		//-----------
		TextAsset asset = Resources.Load( clPatternDefs.cPATH_FILE_LOAD ) as TextAsset;
		// The .bytes asset loads as a TextAsset, and its bytes must deserialize to the
		// clPatternDefs type as BinaryFormatter wrote it.
		Stream stream = new MemoryStream( asset.bytes );
		
		//-
		BinaryFormatter formatter = new BinaryFormatter();
		pPatternDefs = (clPatternDefs)formatter.Deserialize( stream );
	}
	
	private void mSetStartingIndexes()
	{
		pPatternCtrl.pPattern = 0;
		pPatternCtrl.pElement = 0;
		
		//--------
		pPatternCtrl.pRun.pDifficulty = 0;
		pPatternCtrl.pRun.pIndex = 0;
		//--------
	}
	
	/// <summary>
	/// Builds the identity order 0..aSize-1; a single entry keeps its default 0.
	/// </summary>
	private void mPatternSequencer(int aSize, int aDifficulty, ref int[] aPattern)
	{
		//----------
		aPattern = new int[aSize];
		
		if( aSize > 1 )
		{
			//------
			for(int i = 0; i < aSize; i++)
			{
				aPattern[i] = i;
			}
			//--------
		}
	}
	
	private void mPatternMixer(int aSize, ref int[] aPattern)
	{
		//----------
		aPattern = new int[aSize];
		
		// Draws without replacement from 0..aSize-1, giving a random permutation, e.g. {2, 0, 1}
		// for size 3. Random.Range with ints excludes its upper bound, so pt always indexes the
		// remaining list. A single-entry array keeps its default 0.
		if( aSize > 1 )
		{
			//--------
			int cnt = 0;
			int pt = 0;
			List<int> stack = new List<int>();
			
			for(int i = 0; i < aSize; i++)
			{
				stack.Add(i);
			}
			
			// Reseeds Unity's global random generator from the clock's ticks, cut to int, on every
			// shuffle.
			UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
			while(stack.Count > 0)
			{
				pt = UnityEngine.Random.Range(0, stack.Count);
				aPattern[cnt] = stack[pt];
				cnt++;
				stack.RemoveAt(pt);
			}
			//--------
		}
	}
	
	/// <summary>
	/// This is skipped when no data is loaded; mGetPattern later indexes these arrays, so each
	/// difficulty needs at least one pattern.
	/// </summary>
	private void mPatternMixer()
	{
		//------------
		if( pPatternDefs != null)
		{
			// Each difficulty gets its own shuffled order.
			mPatternMixer(pPatternDefs.pRun[clPatternBase.cPATTERN_DIFFICULTY_EASY].pPattern.Count, ref pPatterns.pRun.pEasy);
			mPatternMixer(pPatternDefs.pRun[clPatternBase.cPATTERN_DIFFICULTY_MEDIUM].pPattern.Count, ref pPatterns.pRun.pMedium);
			mPatternMixer(pPatternDefs.pRun[clPatternBase.cPATTERN_DIFFICULTY_HARD].pPattern.Count, ref pPatterns.pRun.pHard);
			
			//------------
		}
	}
	
	/// <summary>
	/// Replaces the play-order arrays with a fresh struct before reshuffling, and rearms warmup so
	/// that the next pattern starts without a delay.
	/// </summary>
	public void mReset()
	{
		//-------------
		pPatterns = new clPatternManager.stPatterns();
		//-------------
		
		pAction.pPrevious = clPatternBase.enPatternAction.Null;
		pAction.pCurrent = clPatternBase.enPatternAction.Run;
		
		pDifficulty = clPatternBase.enPatternDifficulty.Easy;
		
		mSetStartingIndexes();
		
		mPatternMixer();
		
		//----------
		pDistances.pEnabled = true;
		pDistances.pPatternCount = 0;
		//----------
		pWarmup = true;
		//----------
		pEnabled = true;
		//----------
	}

	/// <summary>
	/// Counts patterns and promotes the difficulty on every second call while enabled. From a
	/// reset, call 1 stays Easy with count 1, call 2 moves to Medium and sets the count back to 1,
	/// call 3 moves to Hard, and call 4 turns progression off, so Easy and Medium each supply one
	/// pattern and Hard supplies the rest. Each promotion restarts the play position at 0.
	/// </summary>
	private void mSetDifficulty() 
	{
		
		if( pDistances.pEnabled == true )
		{
			pDistances.pPatternCount += 1;
			
			if( pDistances.pPatternCount > 1 )
			{
				switch( pPatternCtrl.pRun.pDifficulty )
				{
					//--------------------
					case clPatternBase.cPATTERN_DIFFICULTY_EASY:
						//------------
						pDistances.pPatternCount = 1;
						
						pDifficulty = clPatternBase.enPatternDifficulty.Medium;
						pPatternCtrl.pRun.pDifficulty = (int)pDifficulty;
						pPatternCtrl.pRun.pIndex = 0;
						//------------
						break;
					//--------------------
					case clPatternBase.cPATTERN_DIFFICULTY_MEDIUM:
						//------------
						pDistances.pPatternCount = 1;
						
						pDifficulty = clPatternBase.enPatternDifficulty.Hard;
						pPatternCtrl.pRun.pDifficulty = (int)pDifficulty;
						pPatternCtrl.pRun.pIndex = 0;
						//------------
						break;
					//-------------------
					case clPatternBase.cPATTERN_DIFFICULTY_HARD:
						//------
						pDistances.pPatternCount = 1;
						pDistances.pEnabled = false;
						//-------
						break;
					//--------------------
				}
				
			}
			
		}
	}
	
	/// <summary>
	/// While a delay is pending, each call only counts it down; the first call after it reaches
	/// zero picks the next pattern, clears pMeters, points pElement at the first element and
	/// disables itself until mNextEntry finishes that pattern.
	/// </summary>
	public void mProcess()
	{
		if (pEnabled == true)
		{
			//--------
			if( pPatternDelay > 0f && pWarmup == false )
			{
				pPatternDelay -= Time.deltaTime;
			}else{
				
				//-----------------
				clGameData.pProperties.pMeters = 0f;
				//------------------
				
				mSetDifficulty();
				
				//---------------------- SET PATTERN ACTION!
				
				mSetPatternAction( ref pPatternDefs.pRun, ref pPatterns.pRun, ref pPatternCtrl.pRun );
				pElement = pPattern.pElement[pPatternCtrl.pElement];
				
				//------------
				pEnabled = false;
				//------------	
			}
		}
	}
	
	/// <summary>
	/// Maps the play position to a pattern entry index through the current difficulty's shuffled
	/// array and reports that array's length; an unknown difficulty leaves both outputs unchanged.
	/// </summary>
	private void mGetPattern( ref clPatternManager.stPatternDiff aPatternDiff, ref clPatternManager.stPatternInfo aPatternInfo, ref int aPatternEntryIdx, ref int aPatternSetLength )
	{
		//--------------
		int patternIndex = aPatternInfo.pIndex;
		//---------
		switch( aPatternInfo.pDifficulty )
		{
		
		case clPatternBase.cPATTERN_DIFFICULTY_EASY:
			//--------
			aPatternEntryIdx = aPatternDiff.pEasy[patternIndex];
			aPatternSetLength = aPatternDiff.pEasy.Length;
			//--------
			break;
		//---------
		case clPatternBase.cPATTERN_DIFFICULTY_MEDIUM:
			//--------
			aPatternEntryIdx = aPatternDiff.pMedium[patternIndex];
			aPatternSetLength = aPatternDiff.pMedium.Length;
			//--------
			break;
		//---------
		case clPatternBase.cPATTERN_DIFFICULTY_HARD:
			//--------
			aPatternEntryIdx = aPatternDiff.pHard[patternIndex];
			aPatternSetLength = aPatternDiff.pHard.Length;
			//--------
			break;
		//---------
		}
	}
	
	private void mSetPatternAction( 
		ref clPatternBase.stPattern[] aPatternAction,  
		ref clPatternManager.stPatternDiff aPatternDiff, 
		ref clPatternManager.stPatternInfo aPatternInfo )
	{
		//------------
		int patternDifficult = aPatternInfo.pDifficulty;
		
		int patternEntryIdx = 0;
		int patternSetLength = 0;
		
		mGetPattern( ref aPatternDiff, ref aPatternInfo, ref patternEntryIdx, ref patternSetLength);
		//------------
		pPatternCtrl.pPattern = aPatternInfo.pIndex;
		// stPatternEntry is a struct, so pPattern is a copy, but its pElement list is the same
		// list object as in the loaded data.
		pPattern = aPatternAction[patternDifficult].pPattern[patternEntryIdx];
		pPatternCtrl.pElement = 0;
		
		// Wraps at the end of the order, e.g. with 3 patterns position 2 goes back to 0, so the
		// same shuffle repeats.
		aPatternInfo.pIndex = aPatternInfo.pIndex +1 < patternSetLength ? aPatternInfo.pIndex +1 : 0;
		
		if( pWarmup )
		{
			pOffsetZ = cPATTERN_POSITION_OFFSET;
			pWarmup = false;
		}
	}
	
	/// <summary>
	/// For a 3-element pattern, after the element at index 2 the index becomes 3, pElement keeps
	/// the last element, and mProcess is re-enabled with a 0.5 s delay.
	/// </summary>
	public void mNextEntry()
	{
		pPatternCtrl.pElement += 1;
		
		if( pPatternCtrl.pElement < pPattern.pElement.Count )
		{
			pElement = pPattern.pElement[pPatternCtrl.pElement];
		}else{
			//--------
			pPatternDelay = 0.5f;
			//--------
			pEnabled = true;
			//--------
		}
	}
	
	public int mGetPatternIdx()
	{
		return pPatternCtrl.pPattern;
	}
	
	/// <summary>
	/// Enabling while a pattern is still running lets the next mProcess call pick a new pattern
	/// once any delay has run out.
	/// </summary>
	public void mEnabled(bool aEnable)
	{
		pEnabled = aEnable;
	}
	
	private void Awake()
	{
		//----------------
		pAction.pPrevious = clPatternBase.enPatternAction.Null;
		pAction.pCurrent = clPatternBase.enPatternAction.Run;
		
		pDifficulty = clPatternBase.enPatternDifficulty.Easy;
		
		mSetStartingIndexes();
		
		// The data must load before mPatternMixer, which reads each difficulty's pattern count.
		mLoadPatternDefs();
		
		mPatternMixer();
		
		//----------
		pDistances.pEnabled = true;
		pDistances.pPatternCount = 0;

		//----------
		pWarmup = true;
		
		//----------
		pEnabled = true;
		//----------
	}
	
}
