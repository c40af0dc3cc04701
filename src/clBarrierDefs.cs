/*
 * Lists the six barrier kinds as ids 0 to 5 and gives each an asset definition that holds the id,
 * a name and a one-letter asset path.
 */
using UnityEngine;

public class clBarrierDefs
{
	#region BARRIER DEFINITIONS

	/// <summary>
	/// Matches the six entries of cTYPES_DEF, so change both together.
	/// </summary>
	public const int					cTYPE_COUNT = 6;

	public const int					cBARRIER_A = 0;
	public const int					cBARRIER_B = 1;
	public const int					cBARRIER_C = 2;
	public const int					cBARRIER_D = 3;
	public const int					cBARRIER_E = 4;
	public const int					cBARRIER_F = 5;

	public static readonly string		cASSET_PATH = "Barriers/Barrier_";

	/// <summary>
	/// Entries are in id order, so cTYPES_DEF[cBARRIER_C] has pID 2.
	/// </summary>
	public static clGameDefs.stAssetDef[]	cTYPES_DEF = new clGameDefs.stAssetDef[]
	{
		new clGameDefs.stAssetDef( cBARRIER_A, "Barrier_A", "A" ),
		new clGameDefs.stAssetDef( cBARRIER_B, "Barrier_B", "B" ),
		new clGameDefs.stAssetDef( cBARRIER_C, "Barrier_C", "C" ),
		new clGameDefs.stAssetDef( cBARRIER_D, "Barrier_D", "D" ),
		new clGameDefs.stAssetDef( cBARRIER_E, "Barrier_E", "E" ),
		new clGameDefs.stAssetDef( cBARRIER_F, "Barrier_F", "F" ),
	};

	#endregion
}
