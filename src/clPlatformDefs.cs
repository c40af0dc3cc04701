/*
 * Defines the single platform type: its resource path prefix, its asset definition and its index.
 */
using UnityEngine;

public class clPlatformDefs
{
	public readonly static string 	cASSET_PATH	 = "Platforms/Platform_";

	public const int cTYPE_COUNT = 		1;
	public static clGameDefs.stAssetDef[] cTYPES_DEF =
	{
		new clGameDefs.stAssetDef( cPLATFORM_A, "Platform_A", "A" ),
	};

	public const int cPLATFORM_A = 		0;
}
