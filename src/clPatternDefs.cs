/*
 * Holds the pattern table that clPatternManager deserializes with BinaryFormatter, with one
 * stPattern per difficulty in pRun, and offers methods to append patterns and elements to it.
 * Elements always go into the most recent pattern of the chosen difficulty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Runtime.Serialization.Formatters.Binary;

[Serializable()]

public class clPatternDefs
{
	/// <summary>
	/// The save path sits under the Resources folder with a .bytes extension; the load path is
	/// relative to Resources and has no extension, as Resources.Load expects.
	/// </summary>
	public static readonly string cPATH_FILE_SAVE = "/Resources/Data/PatternDefs.bytes";
	public static readonly string cPATH_FILE_LOAD = "Data/PatternDefs";

	public clPatternBase.stPattern[] pRun;
	
	public clPatternDefs()
	{
		// Sized Hard + 1 = 3, so each difficulty value indexes its own slot directly.
		pRun = new clPatternBase.stPattern[ 
			(int)clPatternBase.enPatternDifficulty.Hard+1
		];
		
		//-------
		for( int i=0; i < (int)clPatternBase.enPatternDifficulty.Hard+1; i++ )
		{
			pRun[i] = new clPatternBase.stPattern();
			pRun[i].pDifficulty = i;
			pRun[i].pPattern = new List<clPatternBase.stPatternEntry>();
		}
		//----------
	}
	
	//----------------------
	
	private void mAddPatternEntry(ref clPatternBase.stPattern aPattern, int aDifficulty)
	{
		//----------
		clPatternBase.stPatternEntry patternEntry;
		//----------
		patternEntry = new clPatternBase.stPatternEntry();
		patternEntry.pName = string.Empty;
		patternEntry.pElement = new List<clPatternBase.stElementEntry>();
		//----------
		aPattern.pDifficulty = aDifficulty;
		aPattern.pPattern.Add(patternEntry);
		//----------
		
	}
	
	/// <summary>
	/// The pattern is passed by ref because stPattern is a struct: the list add would persist on a
	/// copy, but the pDifficulty write in mAddPatternEntry would be lost. If no pattern exists yet,
	/// one is created first.
	/// </summary>
	public void mAddElementEntry(ref clPatternBase.stPattern aPattern, int aDifficulty, clPatternBase.stElementEntry aElementEntry)
	{
		if (aPattern.pPattern.Count == 0)
		{
			mAddPatternEntry(ref aPattern, aDifficulty);
		}
		//---------------
		int last = aPattern.pPattern.Count -1;
		aPattern.pPattern[last].pElement.Add(aElementEntry);
	}
	
	public void mAddElement(int aPType, int aDifficulty, clPatternBase.stElementEntry aElementEntry)
	{
		//----------------
		
		switch( aPType )
		{
		
		case clPatternBase.cPATTERN_ACTION_RUN:
			mAddElementEntry( ref pRun[aDifficulty], aDifficulty, aElementEntry );
			break;
			
		//---------------
		}
		
	}
	
	public void mAddPattern( int aType, int aDifficulty)
	{
		switch( aType )
		{
		case clPatternBase.cPATTERN_ACTION_RUN:
			mAddPatternEntry( ref pRun[aDifficulty], aDifficulty );
			break;
		}
	}
}
