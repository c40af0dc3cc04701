/**	Scoped class.
*/
public class clItemDefs																																				////
{
	// Constants:
	//
	/// constants
	/**
	*/	public		static readonly string		cASSET_PATH	= "Items/Item_";
	/// Counters
	/**
	*/	public const int						cTYPE_COUNT		= 4;
	/// Return names from cTYPES_DEF
	/**
	*/	public const int						cITEM_A			= 0;
	/**
	*/	public const int						cITEM_B			= 1;
	/**
	*/	public const int						cITEM_C			= 2;
	/**
	*/	public const int						cITEM_D			= 3;

	// Public:
	//
	/** Defaut asset items names.
	*/	public	static clGameDefs.stAssetDef[]	cTYPES_DEF		= new clGameDefs.stAssetDef[]
	{
		new clGameDefs.stAssetDef( cITEM_A,	"Item_A",		"A" ),	// Item_A.
		new clGameDefs.stAssetDef( cITEM_B,	"Item_B",		"B" ),	// Item_B.
		new clGameDefs.stAssetDef( cITEM_C,	"Item_C",		"C" ),	// Item_C.
		new clGameDefs.stAssetDef( cITEM_D,	"Item_D",		"D" ),	// Item_D.
	};
}
