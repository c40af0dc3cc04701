/*
 * Defines the single projectile type: its resource path prefix, its asset definition and its
 * index.
 */
using UnityEngine;

public class clProjectileDefs
{
	public readonly static string 	cASSET_PATH	 = "Projectiles/Projectile_";

	public const int cTYPE_COUNT = 		1;
	public static clGameDefs.stAssetDef[] cTYPES_DEF =
	{
		new clGameDefs.stAssetDef( cPROJECTILE_A, "Projectile_A", "A" ),
	};

	public const int cPROJECTILE_A = 		0;
}
