/*
 * Defines the two prop types, A and B: their resource path prefix, their asset definitions and
 * their indices, which match the array order.
 */
using UnityEngine;

public class clPropDefs
{
	public readonly static string 	cASSET_PATH	 = "Props/Prop_";

	public const int cTYPE_COUNT = 		2;
	public static clGameDefs.stAssetDef[] cTYPES_DEF =
	{
		new clGameDefs.stAssetDef( cPROP_A, "Prop_A", "A" ),
		new clGameDefs.stAssetDef( cPROP_B, "Prop_B", "B" ),
	};

	public const int cPROP_A = 		0;
	public const int cPROP_B = 		1;
}
