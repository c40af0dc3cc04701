/*
 * Reports, for a logical button, whether it went down, is held or came up this frame. It reads
 * keyboard buttons on desktop devices and screen touches on all others. The constructor picks the
 * input kind once from the device type and builds the touch area, and every query returns false
 * until mEnabled(true) is called. On touch devices only Left has an area; Right always yields
 * false.
 */
using UnityEngine;

public class clControlBox
{
	public enum enControlType
	{
		Null,
		Keyboard,
		Touch,
	};
	public enum enControlButton
	{
		Null,
		Left,
		Right,
	};
	public enum enControlState
	{
		Null,
		Down,
		Press,
		Up,	
	};
	
	public 
	struct stControlTouch
	{
		public Rect pLeft;
	};

	/// <summary>
	/// Indexed by (int)enControlButton: Null maps to an empty name, Left to "Fire1" and Right to
	/// "Jump".
	/// </summary>
	private readonly string[] cCONTROL_NAME =
	{
		string.Empty,
		"Fire1",
		"Jump",
	};

	private enControlType pType;
	public	bool pEnabled;
	private stControlTouch pTouch = new stControlTouch();

	//=================================================================================
	//	LifeCycle
	//=================================================================================
	//---------------------------------------------------------------------------------
	public clControlBox( )
	{
		// Chosen once per instance; a device type read later is never rechecked.
		pType = SystemInfo.deviceType == DeviceType.Desktop ?
			enControlType.Keyboard : enControlType.Touch;

		// The area spans the full width and runs from y 0 up to Screen.height / 1.2. On a
		// 1080x1920 screen that gives Rect(0, 0, 1080, 1600). It is computed only here, so later
		// resolution changes do not resize it.
		pTouch.pLeft= new Rect( 0, 0, Screen.width, Screen.height / 1.2f );

		pEnabled = false;
	}

	//=================================================================================
	//	Class Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	public void mEnabled( bool aEnable )
	{
		pEnabled = aEnable;
	}
	//---------------------------------------------------------------------------------
	public bool mIsControlDown( enControlButton aID )
	{
		bool result = false;

		if ( pEnabled )
		{
			switch ( pType )
			{
				case enControlType.Touch	:
					// result is reassigned for each touch in the Began phase, so the last such
					// touch in the list decides the value.
					for ( int i = 0, c = Input.touchCount; i < c; i++ )
					{
						Touch touch = Input.GetTouch( i );
						if ( touch.phase == TouchPhase.Began )
						{
							switch ( aID )
							{
								case enControlButton.Left 	: result = clGeoFunctions.mPointInRect( touch.position, pTouch.pLeft );
									break;
								case enControlButton.Right 	:
									break;
							}
						}
					}
					break;
				// GetButtonDown is true only on the frame the button was pressed.
				case enControlType.Keyboard	: result = Input.GetButtonDown( cCONTROL_NAME[(int)aID] );
					break;
			}
		}

		return result;
	}
	//---------------------------------------------------------------------------------
	public bool mIsControlPress( enControlButton aID )
	{
		bool result = false;

		if ( pEnabled )
		{
			switch ( pType )
			{
				case enControlType.Touch	:
					// Unlike the down and up checks, every touch counts here whatever its phase,
					// including one that is ending this frame.
					for ( int i = 0, c = Input.touchCount; i < c; i++ )
					{
						Touch touch = Input.GetTouch( i );
						switch ( aID )
						{
							case enControlButton.Left 	: result = clGeoFunctions.mPointInRect( touch.position, pTouch.pLeft );
								break;
							case enControlButton.Right 	:
								break;
						}
					}
					break;
				case enControlType.Keyboard	: result = Input.GetButton( cCONTROL_NAME[(int)aID] );
					break;
			}
		}

		return result;
	}
	//---------------------------------------------------------------------------------
	public bool mIsControlUp( enControlButton aID )
	{
		bool result = false;

		if ( pEnabled )
		{
			switch ( pType )
			{
				case enControlType.Touch	:
					for ( int i = 0, c = Input.touchCount; i < c; i++ )
					{
						Touch touch = Input.GetTouch( i );
						// Only touches in the Ended phase count; Canceled touches never report an
						// up.
						if ( touch.phase == TouchPhase.Ended )
						{
							switch ( aID )
							{
								case enControlButton.Left 	: result = clGeoFunctions.mPointInRect( touch.position, pTouch.pLeft );
									break;
								case enControlButton.Right 	:
									break;
							}
						}
					}
					break;
				case enControlType.Keyboard	: result = Input.GetButtonUp( cCONTROL_NAME[(int)aID] );
					break;
			}
		}

		return result;
	}
}
