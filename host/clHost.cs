using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: builds the boot scene, runs frames of 1/60 s and feeds the
/// touches that typed commands describe, one command a line.
/// </summary>
public class clHost
{
	public const float cFRAME = 1.0f / clGameDefs.cTARGET_FRAME_RATE;

	private readonly TextWriter pOut;
	private bool pHolding;

	public clHost( TextWriter aOut )
	{
		pOut = aOut;
		UnityHost.LogSink = pOut.WriteLine;
		clContent.mRegister();
		clContent.mBootScene();
	}
	//---------------------------------------------------------------------------------
	public static void Main()
	{
		clHost lHost = new clHost( Console.Out );
		string lLine;
		while ( ( lLine = Console.ReadLine() ) != null && lHost.mCommand( lLine ) ) { }
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// Runs one command; false once the host is told to quit.
	/// </summary>
	public bool mCommand( string aLine )
	{
		string[] lWords = aLine.Trim().Split( ' ', 2, StringSplitOptions.RemoveEmptyEntries );
		if ( lWords.Length == 0 ) return true;
		string lArg = lWords.Length > 1 ? lWords[1].Trim() : string.Empty;

		switch ( lWords[0] )
		{
			case "frames"	: mFrames( int.Parse( lArg ) ); break;
			case "wait"		: mFrames( (int)Math.Round( float.Parse( lArg, System.Globalization.CultureInfo.InvariantCulture ) / cFRAME ) ); break;
			case "tap"		: mTap( lArg ); break;
			case "hold"		: pHolding = true; mTouch( TouchPhase.Began, Vector2.zero ); mFrames( 1 ); break;
			case "release"	: pHolding = false; mTouch( TouchPhase.Ended, Vector2.zero ); mFrames( 1 ); break;
			case "drag"		: mDrag( float.Parse( lArg, System.Globalization.CultureInfo.InvariantCulture ) ); break;
			case "screen"	: pOut.Write( mScreen() ); break;
			case "quit"		: return false;
			default			: pOut.WriteLine( "Unknown command: " + aLine ); break;
		}
		return true;
	}
	//---------------------------------------------------------------------------------
	public void mFrames( int aCount )
	{
		for ( int i = 0; i < aCount; i++ )
		{
			if ( pHolding ) mTouch( TouchPhase.Stationary, Vector2.zero );
			UnityHost.Step( cFRAME );
		}
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// A finger in the lower middle of the screen, inside clControlBox's play area.
	/// </summary>
	private void mTouch( TouchPhase aPhase, Vector2 aDelta, float aOffsetX = 0 )
	{
		Touch lTouch = new Touch();
		lTouch.phase = aPhase;
		lTouch.position = new Vector2( Screen.width / 2 + aOffsetX, Screen.height / 3 );
		lTouch.deltaPosition = aDelta;
		Input.SetTouches( lTouch );
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// A finger touches and lifts on the named object: the messages Unity sends a touched collider.
	/// The object shown last wins when several share the name.
	/// </summary>
	private void mTap( string aName )
	{
		GameObject lTarget = UnityHost.SceneObjects.LastOrDefault( g => g.name == aName && g.activeInHierarchy && g.GetComponent<Collider>() != null );
		if ( lTarget == null )
		{
			pOut.WriteLine( "Nothing to tap named " + aName );
			return;
		}
		lTarget.SendMessage( "OnMouseDown", SendMessageOptions.DontRequireReceiver );
		mFrames( 1 );
		lTarget.SendMessage( "OnMouseUp", SendMessageOptions.DontRequireReceiver );
		lTarget.SendMessage( "OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver );
		mFrames( 1 );
	}
	//---------------------------------------------------------------------------------
	private void mDrag( float aDeltaX )
	{
		const int cSTEPS = 10;
		mTouch( TouchPhase.Began, Vector2.zero );
		mFrames( 1 );
		// The finger's position moves with each step, as a real swipe's does.
		for ( int i = 1; i <= cSTEPS; i++ )
		{
			mTouch( TouchPhase.Moved, new Vector2( aDeltaX / cSTEPS, 0 ), aDeltaX * i / cSTEPS );
			mFrames( 1 );
		}
		mTouch( TouchPhase.Ended, Vector2.zero, aDeltaX );
		mFrames( 1 );
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// What a player sees and hears now: the menu and popups, every active text, the music.
	/// </summary>
	public string mScreen()
	{
		StringBuilder lText = new StringBuilder();
		clMenuManager lMenus = clMenuManager.GetInstance();
		lText.AppendLine( "Menu: " + ( lMenus != null && lMenus.pSubMenu != null ? lMenus.pSubMenu.name : "none" ) );
		foreach ( GameObject lObject in UnityHost.SceneObjects.Where( g => g.activeInHierarchy ) )
		{
			if ( lObject.GetComponent<clPopup>() != null ) lText.AppendLine( "Popup: " + lObject.name );
			if ( lObject.GetComponent<clHUD>() != null ) lText.AppendLine( "HUD: on" );
			TextMesh lMesh = lObject.GetComponent<TextMesh>();
			Renderer lRenderer = lObject.GetComponent<Renderer>();
			if ( lMesh != null && ( lRenderer == null || lRenderer.enabled ) && !string.IsNullOrEmpty( lMesh.text ) ) lText.AppendLine( "Text " + lObject.name + ": " + lMesh.text.Replace( "\n", " " ) );
			AudioSource lSource = lObject.GetComponent<AudioSource>();
			if ( lSource != null && lSource.isPlaying && lSource.loop ) lText.AppendLine( "Music: " + lSource.clip.name );
		}
		return lText.ToString();
	}
}
