/*
 * Holds the menu camera. Awake caches its Camera and registers the object named "MenuCamera" in
 * clGameRefs.pMenuCamera so other scripts, such as clHUD, can reach it. Start then computes the
 * visible world size from the orthographic size and aspect.
 */
using UnityEngine;

public class clMenuCamera : MonoBehaviour
{
	public enum enAR
	{
		Square,
		Wide,
	}

	public struct stViewSizeInfo
	{
		public float pWidth;
		public float pHeight;
	}

	private	bool				pEnabled;
	private Transform			pTransform;

	[HideInInspector]
	public Camera 				pCamera;
	[HideInInspector]
	public stViewSizeInfo		pViewSize;
	[HideInInspector]
	public enAR					pAR;

	//=================================================================================
	//	Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	public void mSetViewSize()
	{
		// An orthographic size is half the view height. Size 5 with aspect 0.5625 gives height 10
		// and width 5.625.
		pViewSize.pHeight = 2.0f * this.pCamera.orthographicSize;
		pViewSize.pWidth = ( pViewSize.pHeight ) * this.pCamera.aspect;
	}

	//=================================================================================
	//	Call-Back Functions
	//=================================================================================
	//---------------------------------------------------------------------------------
	void Awake()
	{
		pTransform = transform;
		pCamera = GetComponent<Camera>();

		// Looks the object up by name, so the holder is whatever object is named "MenuCamera", not
		// necessarily this one.
		GameObject holder = GameObject.Find( "MenuCamera" );
		clGameRefs.pMenuCamera = new clGenericHolder<clMenuCamera>();
		clGameRefs.pMenuCamera.mAssign( ref holder );
	}
	//---------------------------------------------------------------------------------
	void Start()
	{
		float ratio = pCamera.aspect / clGameDefs.cASPECT_RATIO;
		ratio = ( ratio - 1 ) * 2.0f;
		mSetViewSize();
	}
	//---------------------------------------------------------------------------------
	void Update()
	{

	}
}
