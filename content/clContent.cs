using UnityEngine;

/// <summary>
/// The game's content in its plainest working form: each prefab and asset that the code loads by
/// path, built as the GameObject tree that its scripts look up and registered with Resources under
/// that path. mRegister runs once before the boot scene is built.
/// </summary>
public static class clContent
{
	//---------------------------------------------------------------------------------
	public static void mRegister()
	{
		clContentGame.mRegister();
		clContentMenus.mRegister();
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The boot scene: one GameObject holding clLoader.
	/// </summary>
	public static GameObject mBootScene()
	{
		return new GameObject( "Loader", typeof( clLoader ) );
	}

	//=================================================================================
	//	Building helpers shared by the content files
	//=================================================================================
	//---------------------------------------------------------------------------------
	public static void mPrefab( string aPath, System.Func<Object> aBuild )
	{
		Resources.Register( aPath, aBuild );
	}
	//---------------------------------------------------------------------------------
	public static GameObject mNode( string aName, GameObject aParent, Vector3 aLocalPosition )
	{
		GameObject lNode = new GameObject( aName );
		if ( aParent != null ) lNode.transform.parent = aParent.transform;
		lNode.transform.localPosition = aLocalPosition;

		return lNode;
	}
	//---------------------------------------------------------------------------------
	public static GameObject mNode( string aName, GameObject aParent )
	{
		return mNode( aName, aParent, Vector3.zero );
	}
	//---------------------------------------------------------------------------------
	public static TextMesh mText( string aName, GameObject aParent, Vector3 aLocalPosition )
	{
		return mNode( aName, aParent, aLocalPosition ).AddComponent<TextMesh>();
	}
}
