/**	Scoped class.
*/
public class clHazardDefs																																			////
{
	// Constants:
	//
	/// constants
	/**
	*/	public		static readonly string		cASSET_PATH	= "Hazards/Hazard_";
	/// Behaviors
	/**
	*/	public const int						cBEHAVIOUR_NULL		= 0;	/// Object not used.
	/**
	*/	public	const int						cBEHAVIOUR_ATTACK	= 1;	/// Attack.
	/// Counters
	/**
	*/	public const int						cTYPE_COUNT		= 2;
	/// Return names from cTYPES_DEF
	/**
	*/	public const int						cHAZARD_A		= 0;
	/**
	*/	public const int						cHAZARD_B		= 1;

	// Public:
	//
	/** Defaut asset hazard type.
	*/	public	static clGameDefs.stAssetDef[]	cTYPES_DEF		= new clGameDefs.stAssetDef[]
	{
		new clGameDefs.stAssetDef( cHAZARD_A,	"Hazard_A",		"A" ),	// Hazard_A.
		new clGameDefs.stAssetDef( cHAZARD_B,	"Hazard_B",		"B" ),	// Hazard_B.
	};
}
