/*
 * Defines the serializable shapes of the pattern data. Each stPattern holds one difficulty's list
 * of stPatternEntry, and each entry lists stElementEntry items. The difficulty and action enums
 * are mirrored by int constants with the same values, which can serve as case labels when
 * switching on plain ints.
 */
using System;
using System.Collections.Generic;

public class clPatternBase
{
	//-----------------
	[Serializable()]
	public struct stVector3
	{
		public float pX;
		public float pY;
		public float pZ;

		public stVector3(float aX, float aY, float aZ)
		{
			pX = aX;
			pY = aY;
			pZ = aZ;
		}
	}
	
	[Serializable()]
	public struct stElementEntry
	{
		public int pType;
		public int pID;
		public stVector3 pPosition;
		public int pColorID;
		public int pSide;
		public int pBehavior;
	}
	
	[Serializable()]
	public struct stPatternEntry
	{
		//------------
		public string pName;
		public List<stElementEntry> pElement;
	}
	
	[Serializable()]
	public struct stPattern
	{
		//---------
		public int pDifficulty;
		public List<stPatternEntry> pPattern; 
	}
	
	/// <summary>
	/// These values double as indexes into per-difficulty arrays, so Easy through Hard must stay 0,
	/// 1 and 2.
	/// </summary>
	public enum enPatternDifficulty{
		Null = -1,
		Easy = 0,
		Medium = 1,
		Hard = 2
	}
	
	public const int cPATTERN_DIFFICULTY_NULL = -1;
	public const int cPATTERN_DIFFICULTY_EASY = 0;
	public const int cPATTERN_DIFFICULTY_MEDIUM = 1;
	public const int cPATTERN_DIFFICULTY_HARD = 2;

	public enum enPatternAction{
		Null = 0,
		Run = 1
	}
	
	public const int cPATTERN_ACTION_NULL = 0;
	public const int cPATTERN_ACTION_RUN = 1;
}
