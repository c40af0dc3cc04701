/*
 * Keeps the mutable game state in static fields that every script shares: the language codes and
 * indices, a pause flag, and structs for run properties, stars, game flags, the player and
 * localization. mReset replaces the per-run structs with defaults and pushes the start depth back
 * on narrow screens. Until mReset runs, pStartZ is 0. mInitiate chooses a language once from the
 * device locale and saves it, or reloads the saved choice.
 */
using UnityEngine;

public class clGameData
{
	#region COUNTRY SETTINGS

	public const string				cLANGUAGE_CODE_ENGLISH = "en";
	public const string				cLANGUAGE_CODE_PORTUGUES = "pt";
	public const string				cLANGUAGE_CODE_FRENCH = "fr";
	public const string				cLANGUAGE_CODE_CHINESE = "zh";

	public static int				cLANGUAGE_IDX_EN = 0;		// EN && DEFAULT
	public static int				cLANGUAGE_IDX_PT = 1;		// PT
	public static int				cLANGUAGE_IDX_BR = 2;		// BR
	public static int				cLANGUAGE_IDX_FR = 3;		// FR
	public static int				cLANGUAGE_IDX_CN = 4;		// CN
	public static int				cLANGUAGE_LAST_IDX = cLANGUAGE_IDX_CN;

	#endregion

	#region GLOBALS

	/// <summary>
	/// This is a separate flag from pGame.pPaused, and the barrier Update methods check this one.
	/// </summary>
	public static bool				pPaused = false;

	#endregion

	#region IMPORTANT DATA

	public enum enGameQuality
	{
		Null = 0,
		Low,
		Med,
		High,
	}

	public struct stProperties
	{
		public int		pScore;
		public float	pSpeed;
		public float	pMeters;
		public float	pStartZ;

		public stProperties( int aScore, float aSpeed, float aMeters, float aStartZ )
		{
			pScore = aScore;
			pSpeed = aSpeed;
			pMeters = aMeters;
			pStartZ = aStartZ;
		}
	};

	public static enGameQuality		pQuality = enGameQuality.High;
	public static stProperties		pProperties = new stProperties( 0, clGameDefs.cGAME_SPEED_DEFAULT, 0.0f, 0.0f );

	public struct stStars
	{
		public int					pCount;
		public int					pCombo;
	};

	public enum enGameStart
	{
		Null = 0,
		Tutorial,
		Normal,
	};

	public struct stGame
	{
		public enGameStart			pStart;
		public bool					pRunning;
		public bool					pCountScore;
		public bool					pRated;
		public bool					pPaused;
	};

	public struct stPlayer
	{
		public float				pPosZ;
	};

	public struct stLocalization
	{
		public string				pCountry;
		public string				pLanguage;
		public int					pLanguageIdx;
	}

	public static stStars			pStars = new stStars();
	public static stGame			pGame = new stGame();
	public static stPlayer			pPlayer = new stPlayer();
	public static stLocalization	pLocalization = new stLocalization();

	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// pGame is rebuilt, so pRunning becomes false and barriers stay still until it is set again.
	/// pLocalization is left as it is, and clGameRefs.pMainCamera.pScript must already exist.
	/// </summary>
	public static void mReset()
	{
		pPaused = false;

		pProperties = new stProperties();
		pStars = new stStars();
		pGame = new stGame();
		pPlayer = new stPlayer();

		// DEFAULT DATA
		pProperties.pScore = 0;
		pProperties.pSpeed = clGameDefs.cGAME_SPEED_DEFAULT;
		pProperties.pMeters = 0.0f;
		pProperties.pStartZ = clGameDefs.cELEMENT_DEFAULT_POS_Z;

		// ADJUSTMENT FOR WIDER GAMEPLAY AREA
		float	camAR = clGameRefs.pMainCamera.pScript.pAR * clGameDefs.cPLAYER_DEFAULT_POS_Z;

		// When pAR is below 1, the product falls short of the player depth and the gap is added to
		// the start depth: pAR 0.75 gives camAR 2.691, a gap of 0.897 and a pStartZ of about
		// 8.094.
		if ( camAR < clGameDefs.cPLAYER_DEFAULT_POS_Z )
		{
			camAR = clGameDefs.cPLAYER_DEFAULT_POS_Z - camAR;
			pProperties.pStartZ += camAR;
		}
	}

	/// <summary>
	/// A profile with no data takes its index from the locale and saves it, while an existing
	/// profile reloads the saved index without reading the locale.
	/// </summary>
	public static void mInitiate()
	{
		if ( clGameRefs.pProfileManager.pDataExists == false )
		{
			pLocalization.pCountry = clAndroidTools.mGetAndroidLocaleCountryCode();
			pLocalization.pLanguage = clAndroidTools.mGetAndroidLocaleLanguageCode();

			switch ( pLocalization.pLanguage )
			{
			case cLANGUAGE_CODE_PORTUGUES:
				// The country is matched exactly: only "PT" gives the PT index, and any other
				// country value gives BR.
				switch ( pLocalization.pCountry )
				{
				case "PT":
					pLocalization.pLanguageIdx = cLANGUAGE_IDX_PT;
					break;
				default:
					pLocalization.pLanguageIdx = cLANGUAGE_IDX_BR;
					break;
				}
				break;
			case cLANGUAGE_CODE_FRENCH:
				pLocalization.pLanguageIdx = cLANGUAGE_IDX_FR;
				break;
			case cLANGUAGE_CODE_CHINESE:
				pLocalization.pLanguageIdx = cLANGUAGE_IDX_CN;
				break;
			// Any language other than pt, fr or zh falls back to index 0.
			default:
				pLocalization.pLanguageIdx = cLANGUAGE_IDX_EN;
				break;
			}

			clGameRefs.pProfileManager.mSetPrefsLanguage( pLocalization.pLanguageIdx );
		}
		else
		{
			pLocalization.pLanguageIdx = clGameRefs.pProfileManager.mGetPrefsLanguage();
		}
	}

	#endregion
}
