using UnityEngine;

/// <summary>
/// Small geometry helpers shared by the game code.
/// </summary>
public class clGeoFunctions
{
	//---------------------------------------------------------------------------------
	/// <summary>
	/// True when the point lies inside the rect, edges included, e.g. (0,0) is inside a rect that
	/// starts at (0,0).
	/// </summary>
	public static bool mPointInRect( Vector2 aPoint, Rect aRect )
	{
		return aPoint.x >= aRect.xMin && aPoint.x <= aRect.xMax &&
			   aPoint.y >= aRect.yMin && aPoint.y <= aRect.yMax;
	}
}
