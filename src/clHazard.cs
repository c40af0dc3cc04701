/*
 * Recolors a hazard's renderer by looking at the letter or digit that ends each of its first three
 * material names and swapping that slot for a material matching a chosen color. mAssignMaterials
 * loads the swap from Resources by the color's name plus a slot digit, while
 * mAssignSharedMaterials builds new unlit materials from the cCOLOR table indexed by pColorID.
 */
using UnityEngine;

/**	Scoped class.
*/
public class clHazard : clMonoBase																																////
{
	// Internal:
	//
	/// constants
	/**
	*/	public enum								enColors	{ A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U }
	/**
	*/	public		const int					cNUMBER_OF_MATERIALS	= 3;																// Total material to assign in the original BASE material.
	/**
	*/	public		const bool					cVALIDATE	= true;


	// Public:
	//
	/** Hazard color.
	*/	public enColors							pColor;


	// Functions:
	//
	/** Get material color.
	*/	private Material mGetMaterial( Color aColor )
	{
		// Each call creates a new Material instance.
		Material aMaterial = new Material( Shader.Find( "Unlit/Color" ) );
		aMaterial.SetColor( "_Color", aColor );

		return aMaterial;
	}


	/** Get color name.
	*/	private string mGetColorName( string aName )
	{
		string aColor = string.Empty;

		// For "matColorB (Instance)" the first space is at index 9, so Substring(8, 1) returns
		// "B"; a name with no space returns its last character instead.
		int aPosition = aName.IndexOf( " " );
		if ( aPosition > -1 )
		{
			aColor = aName.Substring( (aPosition - 1), 1 );
		}
		else
		{
			// No instance :(
			aColor = aName.Substring( (aName.Length - 1), 1 );
		}

		return aColor;
	}


	/** Assign materials at runtime.
	*/	protected void mAssignMaterials( int aColorID )
	{
		// Skips reloading when the color is unchanged; pColorID must be updated by the caller
		// afterwards for this check to work.
		if ( aColorID == pColorID )
		{
			return;
		}

		string aFilename = "Materials/" + clGameDefs.cCOLOR_NAME[ aColorID ];
		// The renderer returns a copy of its material array, so the edited array has to be
		// assigned back at the end.
		Material[] aMaterials = GetComponent<Renderer>().materials;
		for ( int i = 0; i < cNUMBER_OF_MATERIALS; i++ )
		{
			string aColor = mGetColorName(GetComponent<Renderer>().materials[i].name);
			
			// Slot names ending in "0" or "A" load "Materials/<color name>0", "1" or "B" load
			// suffix 1, and "2" or "C" load suffix 2; any other ending leaves the slot unchanged.
			if ( string.CompareOrdinal( aColor, "0" ) == 0 || string.CompareOrdinal( aColor, "A" ) == 0 )
			{
				aMaterials[i] = Resources.Load( (aFilename + "0"), typeof( Material ) ) as Material;
			}
			
			if ( string.CompareOrdinal( aColor, "1" ) == 0 || string.CompareOrdinal( aColor, "B" ) == 0 )
			{
				aMaterials[i] = Resources.Load( (aFilename + "1"), typeof( Material ) ) as Material;
			}

			if ( string.CompareOrdinal( aColor, "2" ) == 0 || string.CompareOrdinal( aColor, "C" ) == 0 )
			{
				aMaterials[i] = Resources.Load( (aFilename + "2"), typeof( Material ) ) as Material;
			}
		}
		
		GetComponent<Renderer>().materials = aMaterials;
	}


	/** Assign materials at runtime.
	*	Using shared materials.
	*/	protected void mAssignSharedMaterials()
	{
		Material[] aMaterials = new Material[ cNUMBER_OF_MATERIALS ];
		for ( int i = 0; i < cNUMBER_OF_MATERIALS; i++ )
		{
			// Unlike mGetColorName, this always takes the last character of the name.
			string aColor = GetComponent<Renderer>().sharedMaterials[i].name.Substring( (GetComponent<Renderer>().sharedMaterials[i].name.Length - 1), 1 );

			if ( string.CompareOrdinal( aColor, "A" ) == 0 )
			{
				// pColorID must already hold a valid index into cCOLOR before this runs.
				aMaterials[i] = mGetMaterial( clGameDefs.cCOLOR[ pColorID ].pA );
				aMaterials[i].name = "matColorA";
			}
			
			if ( string.CompareOrdinal( aColor, "B" ) == 0 )
			{
				aMaterials[i] = mGetMaterial( clGameDefs.cCOLOR[ pColorID ].pB );
				aMaterials[i].name = "matColorB";
			}

			if ( string.CompareOrdinal( aColor, "C" ) == 0 )
			{
				aMaterials[i] = mGetMaterial( clGameDefs.cCOLOR[ pColorID ].pC );
				aMaterials[i].name = "matColorC";
			}
		}
		
		GetComponent<Renderer>().sharedMaterials = aMaterials;
	}
}
