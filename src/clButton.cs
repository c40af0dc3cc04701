using UnityEngine;

/// <summary>
/// A touch button polled by its owner: touches that reached its collider since the last mInput
/// are raised through mOnEvent, the press first, then the release.
/// </summary>
public class clButton : MonoBehaviour
{
	public enum enControlState
	{
		Null,
		Down,
		Up,
	};

	public delegate void dlOnEvent( enControlState aState );
	public event dlOnEvent mOnEvent;

	private bool pDown;
	private bool pUp;

	//---------------------------------------------------------------------------------
	public void mInput()
	{
		if ( pDown )
		{
			pDown = false;
			if ( mOnEvent != null ) mOnEvent( enControlState.Down );
		}
		if ( pUp )
		{
			pUp = false;
			if ( mOnEvent != null ) mOnEvent( enControlState.Up );
		}
	}

	//=================================================================================
	//	Call-Back Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	void OnMouseDown()
	{
		pDown = true;
	}
	//---------------------------------------------------------------------------------
	void OnMouseUpAsButton()
	{
		pUp = true;
	}
}
