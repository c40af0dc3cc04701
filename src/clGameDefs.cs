/*
 * Holds the game's fixed settings in one static class: screen and frame targets, speeds, start
 * depths, element ids with their type aliases, tag and layer names, prefab and particle paths,
 * audio ids and colour groups. clGameData.mReset reads the default speed and the player and
 * element depths, and the barrier definitions are built from stAssetDef. The colour shades are
 * grouped into ColorMat triples whose order matches the material names. Below the class, enType
 * and enItemType reuse the element and item ids as enum values, so renumbering a constant also
 * renumbers them.
 */
using UnityEngine;

public class clGameDefs
{
	#region SYSTEM SETTINGS

	public const string	cVERSION = "1.0.1";
	/// <summary>
	/// The virtual screen is 768 by 1024 pixels, a width-to-height ratio of 0.75.
	/// </summary>
	public const int	cSCREEN_VIRTUAL_WIDTH = 768;
	public const int	cSCREEN_VIRTUAL_HEIGHT = 1024;
	public const float	cASPECT_RATIO = 0.7496617f;
	/// <summary>
	/// At 60 frames per second, each frame lasts about 0.0167 s.
	/// </summary>
	public const int	cTARGET_FRAME_RATE = 60;

	/// <summary>
	/// Speeds are in units per second, and barriers move pSpeed times the frame time. At 60 fps,
	/// the default 6 moves 0.1 per frame, slow 3 moves 0.05 and turbo 8 about 0.133.
	/// </summary>
	public const float	cGAME_SPEED_DEFAULT = 6.0f;
	public const float	cGAME_SPEED_SLOW = 3.0f;
	public const float	cGAME_SPEED_TURBO = 8.0f;

	#endregion

	#region TAGS / LAYERS

	#region GAME ELEMENTS

	public const int	cNUMBER_BALLS = 32;
	/// <summary>
	/// mReset multiplies this by the camera's pAR, and when the product falls short of this value
	/// it adds the shortfall to the start depth.
	/// </summary>
	public const float	cPLAYER_DEFAULT_POS_Z = 3.5880f;
	/// <summary>
	/// mReset copies this into pProperties.pStartZ before the aspect adjustment, and barriers start
	/// there and then move toward lower z.
	/// </summary>
	public const float	cELEMENT_DEFAULT_POS_Z = 7.196753f;

	public const string	cRATE_APP_URL_IOS = "https://itunes.apple.com/app/id993876722";
	public const string	cRATE_APP_URL_ADR = "market://details?id=com.telbetor.slowdown";

	/// <summary>
	/// -1 marks no element, 0 to 7 name playfield elements, and particles and projectiles sit at
	/// 100 and 101, outside that range.
	/// </summary>
	public const int	cGAME_ELEMENT_NULL = -1;
	public const int	cGAME_ELEMENT_PLAYER = 0;
	public const int	cGAME_ELEMENT_FLOOR = 1;
	public const int	cGAME_ELEMENT_PLATFORM = 2;
	public const int	cGAME_ELEMENT_ITEM = 3;
	public const int	cGAME_ELEMENT_BARRIER = 4;
	public const int	cGAME_ELEMENT_HAZARD = 5;
	public const int	cGAME_ELEMENT_ENEMY = 6;
	public const int	cGAME_ELEMENT_PROP = 7;

	public const int	cGAME_ELEMENT_PARTICLE = 100;
	public const int	cGAME_ELEMENT_PROJECTILE = 101;

	/// <summary>
	/// The asset types that the asset manager pools, under the names that it switches on.
	/// </summary>
	public const int	cPLATFORM_TYPE = cGAME_ELEMENT_PLATFORM;
	/// <summary>
	/// Each alias equals its element id, so both names compare equal and renumbering an element id
	/// moves the alias with it.
	/// </summary>
	public const int	cBARRIER_TYPE = cGAME_ELEMENT_BARRIER;
	public const int	cHAZARD_TYPE = cGAME_ELEMENT_HAZARD;
	public const int	cENEMY_TYPE = cGAME_ELEMENT_ENEMY;
	public const int	cITEM_TYPE = cGAME_ELEMENT_ITEM;
	public const int	cPROP_TYPE = cGAME_ELEMENT_PROP;
	public const int	cPROJECTILE_TYPE = cGAME_ELEMENT_PROJECTILE;

	/// <summary>
	/// Tag names for scene objects must exist in the Unity project's tag list, and "Player" and
	/// "MainCamera" are tags that Unity defines itself.
	/// </summary>
	public const string	cTAG_PLAYER = "Player"; //default
	public const string	cTAG_FLOOR = "Floor";
	public const string	cTAG_PLATFORM = "Platform";
	public const string	cTAG_ITEM = "Item";
	public const string	cTAG_BARRIER = "Barrier";
	public const string	cTAG_HAZARD = "Hazard";
	public const string	cTAG_ENEMY = "Enemy";
	public const string	cTAG_PROJECTILE = "Projectile";

	public const string	cTAG_CAMERA = "MainCamera";

	/// <summary>
	/// These layer names must match layers defined in the Unity project.
	/// </summary>
	public const string	cLAYERMASK_GROUND = "Ground";
	public const string	cLAYERMASK_SOLID = "Solid";

	#endregion

	#region PREFABS

	public const string	cPREFAB_PLAYFIELD_PATH = "Playfield";
	public const string	cPREFAB_PLAYFIELD_NAME = "Playfield";

	/// <summary>
	/// Menu paths include their folder, unlike the manager names, which have no folder of their
	/// own.
	/// </summary>
	public const string	cPREFAB_MENU_MAIN = "Menus/MenuMain";
	public const string	cPREFAB_MENU_PAUSED = "Menus/MenuPaused";

	/// <summary>
	/// The prefix ends in a slash, so prefix plus name, such as "Managers/" plus "GameManager",
	/// forms "Managers/GameManager".
	/// </summary>
	public const string	cPREFAB_MANAGER_PATH = "Managers/";
	public const string	cPREFAB_MANAGER_PROFILE_NAME = "ProfileManager";
	public const string	cPREFAB_MANAGER_ASSET_NAME = "AssetManager";
	public const string	cPREFAB_MANAGER_PATTERN_NAME = "PatternManager";
	public const string	cPREFAB_MANAGER_SCENE_NAME = "SceneManager";
	public const string	cPREFAB_MANAGER_GAME_NAME = "GameManager";
	public const string	cPREFAB_MANAGER_SOUND_NAME = "SoundManager";
	public const string	cPREFAB_MANAGER_AD_NAME = "AdManager";
	public const string	cPREFAB_MANAGER_IAP_NAME = "IAPManager";

	public const string	cPREFAB_HUD_NAME = "HUD";

	/// <summary>
	/// Follows the same pattern: "Players/" plus "Player_A" forms "Players/Player_A".
	/// </summary>
	public const string	cPREFAB_PLAYER_PATH = "Players/";
	public const string	cPREFAB_PLAYER_NAME = "Player_A";

	#endregion

	#region AUDIO

	/// <summary>
	/// Music ids and sound ids are separate lists, so 0 means the default track in one and the tap
	/// click in the other.
	/// </summary>
	public const int	cMUSIC_DEFAULT = 0;
	public const int	cMUSIC_SONG_A = 1;
	public const int	cMUSIC_GAME_OVER = 2;

	public const int	cSOUND_CLICK_TAP = 0;
	public const int	cSOUND_BEAT_0 = 1;
	public const int	cSOUND_BEAT_1 = 2;
	public const int	cSOUND_CRASH = 3;
	public const int	cSOUND_WIN = 4;
	public const int	cSOUND_POINTS = 5;
	public const int	cSOUND_GO = 6;
	public const int	cSOUND_COLLECT_STAR = 7;
	public const int	cSOUND_PURCHASE_BALL = 8;
	public const int	cSOUND_SELECT_BALL = 9;

	#endregion

	#region PARTICLES

	/// <summary>
	/// The prefix ends in "PAR_", so prefix plus a particle name such as "Eat" forms
	/// "Particles/PAR_Eat".
	/// </summary>
	public const string	cPREFAB_PARTICLE_PATH = "Particles/PAR_";
	public const string	cPARTICLE_NULL = "";
	public const string	cPARTICLE_PIECE_EAT = "Eat";
	public const string	cPARTICLE_BALL_DEFAULT_EXPLODE = "BallExplodeDefault";
	public const string	cPARTICLE_BALL_BLACK_EXPLODE = "BallExplodeBlack";
	public const string	cPARTICLE_COLLECT_STAR = "CollectStar";
	public const string	cPARTICLE_PURCHASE_STAR = "Purchase";
	public const string	cPARTICLE_SELECT_BALL = "SelectBall";

	#endregion

	#region COLORS

	#region COLOR MATERIALS

	/// <summary>
	/// There are twenty-one colour groups, A to U, each with three shades numbered 0 to 2 at full
	/// alpha, and cCOLOR collects them in letter order.
	/// </summary>
	public static Color	cCOLOR_A_0 = new Color(0.996f, 0.627f, 0.596f, 1.0f);
	public static Color	cCOLOR_A_1 = new Color(0.992f, 0.498f, 0.522f, 1.0f);
	public static Color	cCOLOR_A_2 = new Color(0.988f, 0.373f, 0.447f, 1.0f);

	public static Color	cCOLOR_B_0 = new Color(1.0f, 0.988f, 0.945f, 1.0f);
	public static Color	cCOLOR_B_1 = new Color(1.0f, 0.922f, 0.749f, 1.0f);
	public static Color	cCOLOR_B_2 = new Color(0.973f, 0.824f, 0.584f, 1.0f);

	public static Color	cCOLOR_C_0 = new Color(0.843f, 1.0f, 0.949f, 1.0f);
	public static Color	cCOLOR_C_1 = new Color(0.788f, 0.902f, 0.792f, 1.0f);
	public static Color	cCOLOR_C_2 = new Color(0.733f, 0.804f, 0.639f, 1.0f);

	public static Color	cCOLOR_D_0 = new Color(0.733f, 0.765f, 0.776f, 1.0f);
	public static Color	cCOLOR_D_1 = new Color(0.584f, 0.573f, 0.604f, 1.0f);
	public static Color	cCOLOR_D_2 = new Color(0.435f, 0.38f, 0.431f, 1.0f);

	public static Color	cCOLOR_E_0 = new Color(0.647f, 0.624f, 0.427f, 1.0f);
	public static Color	cCOLOR_E_1 = new Color(0.514f, 0.486f, 0.349f, 1.0f);
	public static Color	cCOLOR_E_2 = new Color(0.38f, 0.353f, 0.271f, 1.0f);

	public static Color	cCOLOR_F_0 = new Color(0.318f, 0.855f, 0.831f, 1.0f);
	public static Color	cCOLOR_F_1 = new Color(0.157f, 0.749f, 0.733f, 1.0f);
	public static Color	cCOLOR_F_2 = new Color(0.0f, 0.643f, 0.639f, 1.0f);

	public static Color	cCOLOR_G_0 = new Color(0.851f, 0.945f, 0.722f, 1.0f);
	public static Color	cCOLOR_G_1 = new Color(0.686f, 0.878f, 0.62f, 1.0f);
	public static Color	cCOLOR_G_2 = new Color(0.247f, 0.722f, 0.604f, 1.0f);

	public static Color	cCOLOR_H_0 = new Color(1.0f, 0.486f, 0.486f, 1.0f);
	public static Color	cCOLOR_H_1 = new Color(0.91f, 0.329f, 0.329f, 1.0f);
	public static Color	cCOLOR_H_2 = new Color(0.271f, 0.137f, 0.137f, 1.0f);

	public static Color	cCOLOR_I_0 = new Color(1.0f, 0.565f, 0.357f, 1.0f);
	public static Color	cCOLOR_I_1 = new Color(0.933f, 0.443f, 0.306f, 1.0f);
	public static Color	cCOLOR_I_2 = new Color(0.871f, 0.322f, 0.255f, 1.0f);

	public static Color	cCOLOR_J_0 = new Color(0.8f, 0.769f, 0.725f, 1.0f);
	public static Color	cCOLOR_J_1 = new Color(0.671f, 0.671f, 0.686f, 1.0f);
	public static Color	cCOLOR_J_2 = new Color(0.545f, 0.576f, 0.651f, 1.0f);

	public static Color	cCOLOR_K_0 = new Color(0.573f, 0.667f, 0.671f, 1.0f);
	public static Color	cCOLOR_K_1 = new Color(0.447f, 0.537f, 0.569f, 1.0f);
	public static Color	cCOLOR_K_2 = new Color(0.325f, 0.412f, 0.471f, 1.0f);

	public static Color	cCOLOR_L_0 = new Color(0.678f, 0.6f, 0.549f, 1.0f);
	public static Color	cCOLOR_L_1 = new Color(0.616f, 0.51f, 0.439f, 1.0f);
	public static Color	cCOLOR_L_2 = new Color(0.557f, 0.42f, 0.333f, 1.0f);

	public static Color	cCOLOR_M_0 = new Color(1.0f, 0.871f, 0.106f, 1.0f);
	public static Color	cCOLOR_M_1 = new Color(0.812f, 0.675f, 0.078f, 1.0f);
	public static Color	cCOLOR_M_2 = new Color(0.627f, 0.478f, 0.051f, 1.0f);

	public static Color	cCOLOR_N_0 = new Color(0.804f, 0.761f, 0.745f, 1.0f);
	public static Color	cCOLOR_N_1 = new Color(0.553f, 0.596f, 0.604f, 1.0f);
	public static Color	cCOLOR_N_2 = new Color(0.306f, 0.435f, 0.463f, 1.0f);

	public static Color	cCOLOR_O_0 = new Color(0.988f, 0.624f, 0.247f, 1.0f);
	public static Color	cCOLOR_O_1 = new Color(0.824f, 0.435f, 0.231f, 1.0f);
	public static Color	cCOLOR_O_2 = new Color(0.659f, 0.251f, 0.216f, 1.0f);

	public static Color	cCOLOR_P_0 = new Color(0.992f, 0.455f, 0.725f, 1.0f);
	public static Color	cCOLOR_P_1 = new Color(0.808f, 0.357f, 0.529f, 1.0f);
	public static Color	cCOLOR_P_2 = new Color(0.624f, 0.263f, 0.333f, 1.0f);

	public static Color	cCOLOR_Q_0 = new Color(0.855f, 0.843f, 0.816f, 1.0f);
	public static Color	cCOLOR_Q_1 = new Color(0.655f, 0.647f, 0.643f, 1.0f);
	public static Color	cCOLOR_Q_2 = new Color(0.459f, 0.455f, 0.475f, 1.0f);

	public static Color	cCOLOR_R_0 = new Color(0.969f, 0.482f, 0.694f, 1.0f);
	public static Color	cCOLOR_R_1 = new Color(0.804f, 0.294f, 0.651f, 1.0f);
	public static Color	cCOLOR_R_2 = new Color(0.639f, 0.11f, 0.612f, 1.0f);

	public static Color	cCOLOR_S_0 = new Color(0.996f, 0.706f, 0.165f, 1.0f);
	public static Color	cCOLOR_S_1 = new Color(0.996f, 0.643f, 0.082f, 1.0f);
	public static Color	cCOLOR_S_2 = new Color(1.0f, 0.58f, 0.0f, 1.0f);

	public static Color	cCOLOR_T_0 = new Color(0.745f, 0.773f, 0.0f, 1.0f);
	public static Color	cCOLOR_T_1 = new Color(0.639f, 0.647f, 0.008f, 1.0f);
	public static Color	cCOLOR_T_2 = new Color(0.537f, 0.522f, 0.016f, 1.0f);

	public static Color	cCOLOR_U_0 = new Color(0.435f, 0.82f, 0.996f, 1.0f);
	public static Color	cCOLOR_U_1 = new Color(0.282f, 0.776f, 0.992f, 1.0f);
	public static Color	cCOLOR_U_2 = new Color(0.129f, 0.737f, 0.988f, 1.0f);

	#endregion

	#region DATA STRUCTURES

	/// <summary>
	/// Holds three shades of one colour group, and in cCOLOR pA, pB and pC take the _0, _1 and _2
	/// shades.
	/// </summary>
	public struct ColorMat
	{
		public Color	pA;
		public Color	pB;
		public Color	pC;

		/// <summary>
		/// Color is a struct, so the ref arguments are copied into the fields, and later changes to
		/// a cCOLOR_* field do not reach an existing ColorMat.
		/// </summary>
		public ColorMat(ref Color aA, ref Color aB, ref Color aC)
		{
			pA = aA;
			pB = aB;
			pC = aC;
		}
	}

	// COLOR ARRAY
	public static readonly ColorMat[] cCOLOR = new ColorMat[]
	{
		new ColorMat( ref cCOLOR_A_0, ref cCOLOR_A_1, ref cCOLOR_A_2 ),
		new ColorMat( ref cCOLOR_B_0, ref cCOLOR_B_1, ref cCOLOR_B_2 ),
		new ColorMat( ref cCOLOR_C_0, ref cCOLOR_C_1, ref cCOLOR_C_2 ),
		new ColorMat( ref cCOLOR_D_0, ref cCOLOR_D_1, ref cCOLOR_D_2 ),
		new ColorMat( ref cCOLOR_E_0, ref cCOLOR_E_1, ref cCOLOR_E_2 ),
		new ColorMat( ref cCOLOR_F_0, ref cCOLOR_F_1, ref cCOLOR_F_2 ),
		new ColorMat( ref cCOLOR_G_0, ref cCOLOR_G_1, ref cCOLOR_G_2 ),
		new ColorMat( ref cCOLOR_H_0, ref cCOLOR_H_1, ref cCOLOR_H_2 ),
		new ColorMat( ref cCOLOR_I_0, ref cCOLOR_I_1, ref cCOLOR_I_2 ),
		new ColorMat( ref cCOLOR_J_0, ref cCOLOR_J_1, ref cCOLOR_J_2 ),
		new ColorMat( ref cCOLOR_K_0, ref cCOLOR_K_1, ref cCOLOR_K_2 ),
		new ColorMat( ref cCOLOR_L_0, ref cCOLOR_L_1, ref cCOLOR_L_2 ),
		new ColorMat( ref cCOLOR_M_0, ref cCOLOR_M_1, ref cCOLOR_M_2 ),
		new ColorMat( ref cCOLOR_N_0, ref cCOLOR_N_1, ref cCOLOR_N_2 ),
		new ColorMat( ref cCOLOR_O_0, ref cCOLOR_O_1, ref cCOLOR_O_2 ),
		new ColorMat( ref cCOLOR_P_0, ref cCOLOR_P_1, ref cCOLOR_P_2 ),
		new ColorMat( ref cCOLOR_Q_0, ref cCOLOR_Q_1, ref cCOLOR_Q_2 ),
		new ColorMat( ref cCOLOR_R_0, ref cCOLOR_R_1, ref cCOLOR_R_2 ),
		new ColorMat( ref cCOLOR_S_0, ref cCOLOR_S_1, ref cCOLOR_S_2 ),
		new ColorMat( ref cCOLOR_T_0, ref cCOLOR_T_1, ref cCOLOR_T_2 ),
		new ColorMat( ref cCOLOR_U_0, ref cCOLOR_U_1, ref cCOLOR_U_2 ),
	};

	/// <summary>
	/// Names follow the same A to U order as cCOLOR, so index 3 pairs "matColorD" with the D
	/// shades. readonly fixes only the array reference, not its elements.
	/// </summary>
	public static readonly string[]	cCOLOR_NAME = new string[]
	{
		"matColorA",
		"matColorB",
		"matColorC",
		"matColorD",
		"matColorE",
		"matColorF",
		"matColorG",
		"matColorH",
		"matColorI",
		"matColorJ",
		"matColorK",
		"matColorL",
		"matColorM",
		"matColorN",
		"matColorO",
		"matColorP",
		"matColorQ",
		"matColorR",
		"matColorS",
		"matColorT",
		"matColorU",
	};

	#endregion

	#endregion

	#region OBJECTS DEFINITIONS

	/// <summary>
	/// Describes one asset kind, and clBarrierDefs fills pAssetPath with a single letter such as
	/// "A".
	/// </summary>
	public struct stAssetDef
	{
		/// <summary>
		/// In clBarrierDefs.cTYPES_DEF, this equals the entry's index.
		/// </summary>
		public int		pID;
		public string	pName;
		public string	pAssetPath;

		public stAssetDef( int aID, string aName, string aAssetPath )
		{
			pID = aID;
			pName = aName;
			pAssetPath = aAssetPath;
		}
	}

	#endregion
	#endregion
}

/// <summary>
/// Kinds of pattern element that the scene manager builds; cast to int, each is the asset type
/// of the pieces it names.
/// </summary>
public enum enType
{
	/// <summary>
	/// Action takes the barrier id and Obstacle the enemy id. No member maps to hazards, so the
	/// cast values are 2, 3, 4, 6 and 7.
	/// </summary>
	Platform	= clGameDefs.cGAME_ELEMENT_PLATFORM,
	Action		= clGameDefs.cGAME_ELEMENT_BARRIER,
	Obstacle	= clGameDefs.cGAME_ELEMENT_ENEMY,
	Item		= clGameDefs.cGAME_ELEMENT_ITEM,
	Prop		= clGameDefs.cGAME_ELEMENT_PROP,
}

/// <summary>
/// Items that the scene manager places itself, as ids into clItemDefs.
/// </summary>
public enum enItemType
{
	/// <summary>
	/// These values come from clItemDefs, so renumbering cITEM_A or cITEM_C also renumbers these
	/// members.
	/// </summary>
	StartLine	= clItemDefs.cITEM_A,
	Point		= clItemDefs.cITEM_C,
}
