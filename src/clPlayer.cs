/*
 * Runs the player ball: a phase machine (Idle, Prepare, Run, Victory, GameOver) stepped in Update,
 * plus per-frame rolling of the mesh, a downward ground raycast and a blob shadow sized from the
 * bounce. mStart moves from Idle to Prepare, and crossing the start line enables the controls and
 * enters Run. mEventVictory and mEventGameOver switch to the end phases. Barrier, hazard, enemy
 * and projectile triggers stop the music and report game over, and items award points or stars.
 * Collisions play alternating beat sounds or start the in-game song. All per-frame work is skipped
 * while the player is disabled or the game is paused.
 */
using UnityEngine;
using System;

public class clPlayer : clMonoBase {
	private const float cSHADOW_OFFSET_Y = 0.001f;
	private readonly Vector3 cSHADOW_SCALE_MIN = new Vector3(0.2f, 0.2f, 0.2f);
	private readonly Vector3 cSHADOW_SCALE_MAX = new Vector3(1.0f, 1.0f, 1.0f);
	private readonly float cSHADOW_ALPHA_MIN = 0.8f;
	private readonly float cSHADOW_ALPHA_MAX = 1.0f;
	private float cGAMEOVER_TIMEOUT = 0.5f;
	
	/// <summary>
	/// Null is set when game over finishes, together with pEnabled false, which halts Update
	/// entirely.
	/// </summary>
	private enPrgCtrl pPrgCtrl;
	private int pLayerMask;
	
	/// <summary>
	/// Bounce tracking from the ground raycast: extremes, last distance, travel direction and the
	/// times of the latest direction turns.
	/// </summary>
	private stDistance pDistance;
	private stRayGround pRayGround;
	private stShadowCtrl pShadowCtrl;
	
	private float pStartZ;
	private float pVictoryTime;
	private float pGameOverTime;	
	private clControlBox pControlBox;
	private int pBallIdx;
	private float pRotate;
	private float pOrthoSize;
	
	
	public Rigidbody pRigidBody;						// cached rigidbody
	public SphereCollider pCollider;					// cached sphere collider	
	public clSpriteShadow pShadow;								
	public clBlobShadow pBlobShadow;						
	public Transform pMesh;								

	[HideInInspector]
	public GameObject pStartLine;

	[Serializable]
	public class clSpriteShadow {
		public Transform pTransform;
		public SpriteRenderer pRenderer;
	}

	[Serializable]
	public class clBlobShadow {
		public Transform pTransform;
		public Projector pProjector;
	}
	
	public enum enDirection {
		Null = 0,
		Up = 1,
		Down = 2
	}

	private enum enPrgCtrl {
		Null = 0,
		Idle = 1,
		Prepare = 2,
		Run = 3,
		Victory = 4,
		GameOver = 5
	}
	
	public enum enShadowState {
		Null = 0,
		FadeIn = 1,
		FadeOut = 2
	}
	
	public struct stDistance {
		public float pMin;
		public float pMax;
		public float pPrevious;
		public enDirection pDirection;
		public stDuration pDuration;
	}
	
	public struct stDuration {
		public float pMin;	
		public float pMax;	
		public float pAvg;
	}
	
	public struct stRayGround {
		public bool pHit;
		public float pDistance;
		public Vector3 pPoint;
		public Transform pTransform;
		public Vector3 pNormal;
	}
	
	public struct stShadowCtrl {
		public enShadowState pState;
		public float pTime;
		public float pDuration;
		public Vector3 pScale;
		public float pAlpha;
		public bool pRaycast;
	}
	
	// ======================================= PRIVATE METHODS

	private void mRotate () {
		// Spins at 500 degrees per second around X; at 60 fps each frame adds about 8.3 degrees,
		// and the angle wraps back below 360.
		pRotate += 500 * pDeltaTime;
		if (pRotate > 360) pRotate -= 360;
		pMesh.transform.rotation = Quaternion.Euler(new Vector3(pRotate, 0, 0));
	}
			
	/// <summary>
	/// Casts straight down from the position offset by aOffset in x and y, against the ground layer
	/// only. On a miss, distance, point and normal keep their previous values.
	/// </summary>
	protected void mRaycastGround (Vector2 aOffset, float aDistance) {
		Vector3 lOrigin = new Vector3 (pTransform.position.x + aOffset.x, pTransform.position.y + aOffset.y, pTransform.position.z);
		Vector3 lDirection = -Vector3.up;
		Ray lRay = new Ray (lOrigin, lDirection);
		RaycastHit lRaycastHit = new RaycastHit();
		if (Physics.Raycast(lRay, out lRaycastHit, aDistance, pLayerMask)){
			pRayGround.pHit = true;
			pRayGround.pDistance = lRaycastHit.distance;
			pRayGround.pPoint = lRaycastHit.point;
			pRayGround.pTransform = lRaycastHit.transform;
			pRayGround.pNormal = lRaycastHit.normal;
		} 
		else {
			pRayGround.pHit = false;
			pRayGround.pTransform = null;
		}
	}		
	
	private void mGameOver () {
		pGameOverTime += pDeltaTime;
		// pGameOverTime starts at 0 and only grows, so this fires on the first game-over frame.
		if (pGameOverTime >= 0) {
			gameObject.SetActive (false);
			pEnabled = false;			
			pPrgCtrl = enPrgCtrl.Null;
			switch (pBallIdx) {
				// Ball index 31 gets its own explosion, and every other ball uses the default one.
				case 31:  mFireParticle (clGameDefs.cPARTICLE_BALL_BLACK_EXPLODE, transform.position);	break;
				default: 	mFireParticle (clGameDefs.cPARTICLE_BALL_DEFAULT_EXPLODE, transform.position);	break;
			}
		}
	}	
	
	private void mSetDistance () {
		if (pRayGround.pDistance > pDistance.pMax) pDistance.pMax = pRayGround.pDistance;
		if (pRayGround.pDistance < pDistance.pMin) pDistance.pMin = pRayGround.pDistance;
		// A shrinking distance records the time of the turn to Down in pDuration.pMin, and a
		// growing one records the turn to Up in pDuration.pMax; equal readings, such as after a
		// missed raycast, keep the direction. pAvg is the gap between the latest two turns, so
		// turning down at 2.0 s and up at 2.4 s gives 0.4 s.
		if (pDistance.pPrevious > pRayGround.pDistance) {
			if (pDistance.pDirection != enDirection.Down) pDistance.pDuration.pMin = Time.time;
			pDistance.pDirection = enDirection.Down;
		}
		if (pDistance.pPrevious < pRayGround.pDistance) {
			if (pDistance.pDirection != enDirection.Up) pDistance.pDuration.pMax = Time.time;
			pDistance.pDirection = enDirection.Up;
		}
		pDistance.pDuration.pAvg = Mathf.Abs(pDistance.pDuration.pMax - pDistance.pDuration.pMin);
		pDistance.pPrevious = pRayGround.pDistance;
	}
	
	private void mCastShadow () {
		// A direction change restarts the shadow timer; with no direction yet, the state stays
		// Null and pOrthoSize stays 0.
		if (pDistance.pDirection == enDirection.Up && pShadowCtrl.pState != enShadowState.FadeOut) {
			pShadowCtrl.pState = enShadowState.FadeOut;
			pShadowCtrl.pTime = 0;
		}
		if (pDistance.pDirection == enDirection.Down && pShadowCtrl.pState != enShadowState.FadeIn) {
			pShadowCtrl.pState = enShadowState.FadeIn;
			pShadowCtrl.pTime = 0;
		}
		switch (pShadowCtrl.pState) {
			case enShadowState.FadeIn:
				pShadowCtrl.pTime += pDeltaTime;
				// Elapsed time over the last half-bounce time. With pAvg 0.4 s and 0.1 s elapsed
				// this gives 0.25, so the size is 0.1 + 0.22 × 0.25 = 0.155. Mathf.Lerp clamps t,
				// so a zero pAvg (infinite ratio) gives the end size.
				pShadowCtrl.pDuration = pShadowCtrl.pTime / pDistance.pDuration.pAvg;
				pOrthoSize = Mathf.Lerp(0.1f, 0.32f, pShadowCtrl.pDuration);
				break;
		
			case enShadowState.FadeOut:
				pShadowCtrl.pTime += pDeltaTime;
				pShadowCtrl.pDuration = pShadowCtrl.pTime / pDistance.pDuration.pAvg;
				pOrthoSize = Mathf.Lerp(0.32f, 0.1f, pShadowCtrl.pDuration);
				break;
		}
		if (pPrgCtrl != enPrgCtrl.GameOver) {
			// The projector sits at a fixed x of 0 and y of 2 and follows only the player's z; it
			// stops following during game over.
			pBlobShadow.pTransform.position = new Vector3(0,2,pTransform.position.z);
			pBlobShadow.pProjector.orthographicSize = pOrthoSize;
		}
	}
	
	private void mControls () {
		if (pControlBox.pEnabled) {
			// Checked every frame: holding Left requests the speed change, and releasing it
			// returns to normal speed.
			bool lKeyPress = pControlBox.mIsControlPress(clControlBox.enControlButton.Left);
			if (lKeyPress) clGameRefs.pGameManager.mEventTouchSpeedChange();
			else clGameRefs.pGameManager.mEventTouchSpeedNormal();
		}
	}
		
	private void mStartLine () {
		// Runs once per start because hasCrossedLine blocks repeats; a missing or inactive start
		// line keeps the player in Prepare.
		if (!hasCrossedLine && pStartLine != null && pStartLine.activeSelf) {
			if (pTransform.position.z >= pStartLine.transform.position.z) {
				pControlBox.mEnabled(true);
				clGameFx.GetInstance().FireGoParticle();
				clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_GO);
				hasCrossedLine = true;
				pPrgCtrl = enPrgCtrl.Run;
			}
		}
	}
	
	// ===================================== PUBLIC METHODS
	
	public void mStart () {
		pPrgCtrl = enPrgCtrl.Prepare;
		pEnabled = true;
		// Re-arms the start line, the beat alternation and the collision sounds.
		ResetMusicControl();
	}
	
	/// <summary>
	/// Unlike mEventGameOver, this leaves pPrgCtrl unchanged; clearing pEnabled stops the Update
	/// work.
	/// </summary>
	public void mDisabled() {
		pControlBox.mEnabled(false);
		pCollider.enabled = false;
		pRigidBody.isKinematic = true;
		pEnabled = false;
	}
	
	public void mAssignMaterials (int aIndex) {
		pBallIdx = aIndex;
		string lFormat = clAuxFunctions.mFormatValue (aIndex, 2);
		string lMaterial = "Materials/matBall_" + lFormat;
		// Renderer.materials returns a copy, so the array is edited and assigned back to replace
		// the first material.
		Material[] lMaterials = pMesh.GetComponent<Renderer>().materials;
		lMaterials[0] = Resources.Load(lMaterial, typeof(Material)) as Material;
		pMesh.GetComponent<Renderer>().materials = lMaterials;
	}
	
	public void mEventVictory () {
		pControlBox.mEnabled (false);
		pPrgCtrl = enPrgCtrl.Victory;
	}
	
	public void mEventGameOver () {
		// The collider is disabled and the body made kinematic so the ball stops interacting
		// physically; mGameOver then runs on the next Update.
		pControlBox.mEnabled (false);
		pCollider.enabled = false;
		pRigidBody.isKinematic = true;
		pPrgCtrl = enPrgCtrl.GameOver;
	}
	
	private bool hasCrossedLine;
	public bool beatZero;
	
	// ===================================== CLASS METHODS
	
	public override void Awake () {		
		base.Awake ();
		// Shifting 1 by the layer index turns the named ground layer into a raycast mask.
		pLayerMask = 1 << LayerMask.NameToLayer(clGameDefs.cLAYERMASK_GROUND);
	}	
	
	// Use this for initialization
	private void Start () {
		// Extreme starting values make the first ground reading replace both the minimum and the
		// maximum.
		pDistance.pMin = float.MaxValue;
		pDistance.pMax = float.MinValue;
		pControlBox = new clControlBox ();
		pStartZ = -(clGameRefs.pMainCamera.pScript.pAR * clGameDefs.cPLAYER_DEFAULT_POS_Z);
		pTransform.position = new Vector3(pTransform.position.x, pTransform.position.y, pStartZ);
		clGameData.pPlayer.pPosZ = pStartZ;
		pPrgCtrl = enPrgCtrl.Idle;
		pEnabled = true;
		// The ball skin comes from the profile's shop index.
		pBallIdx = clGameRefs.pProfileManager.mGetShopIndex ();
		mAssignMaterials (pBallIdx);
		
		ResetMusicControl();
	}
		
	// Update is called once per frame
	private void Update () {
		if (pEnabled && ! clGameData.pPaused) {
			// Helpers below read pDeltaTime during the same frame.
			pDeltaTime = Time.deltaTime;
			switch (pPrgCtrl) {
				case enPrgCtrl.Idle: 									break;
				case enPrgCtrl.Prepare:		mStartLine ();				break;
				case enPrgCtrl.Run: 		mControls ();				break;
				case enPrgCtrl.Victory:
					pVictoryTime += pDeltaTime;
					// Bounciness falls linearly from 1 to 0 over one second of victory, for
					// example 0.5 after half a second, and Lerp holds it at 0 afterwards.
					float lDuration = pVictoryTime / 1.0f;
					pCollider.material.bounciness = Mathf.Lerp (1, 0, lDuration);
					break;
				case enPrgCtrl.GameOver: 	mGameOver ();				break;
			}
			// Order matters: mSetDistance reads this frame's raycast, and mCastShadow reads the
			// direction it sets.
			mRotate ();
			mRaycastGround (new Vector2(0, 0), 10.0f);
			mSetDistance ();
			mCastShadow ();
		}
	}
	
	private void OnTriggerEnter (Collider aOther) {
		switch (aOther.tag) {
			case clGameDefs.cTAG_BARRIER:
				// Stopping playback also silences collision beats until ResetMusicControl runs.
				StopMusicPlayback();
				clGameRefs.pSoundManager.mPlaySound (clGameDefs.cSOUND_CRASH);
				clGameRefs.pGameManager.mEventPlayerGameOver();
				break;
			case clGameDefs.cTAG_HAZARD:
				StopMusicPlayback();
				clGameRefs.pSoundManager.mPlaySound (clGameDefs.cSOUND_CRASH);
				clGameRefs.pGameManager.mEventPlayerGameOver();
				break;
			case clGameDefs.cTAG_ENEMY:
				StopMusicPlayback();
				clGameRefs.pSoundManager.mPlaySound (clGameDefs.cSOUND_CRASH);
				clGameRefs.pGameManager.mEventPlayerGameOver();
				break;
			case clGameDefs.cTAG_ITEM:
				// The collider is disabled first so the item cannot trigger again.
				aOther.enabled = false;
				
				clItem lScript = aOther.transform.GetComponent<clItem>();
				switch (lScript.pID){
					// Item A and any unlisted item do nothing; only D calls the item's own mTrigger.
					case clItemDefs.cITEM_A: break;
					case clItemDefs.cITEM_C: clGameRefs.pGameManager.mEventPlayerPoints (); break;
					case clItemDefs.cITEM_D: lScript.mTrigger (); clGameRefs.pGameManager.mEventPlayerStar (); break;
				}
				break;
			case clGameDefs.cTAG_PROJECTILE:
				StopMusicPlayback();
				clGameRefs.pSoundManager.mPlaySound (clGameDefs.cSOUND_CRASH);
				clGameRefs.pGameManager.mEventPlayerGameOver();
				break;
		}
	}
	
	private void ResetMusicControl() {
		hasCrossedLine = false;
		beatZero = true;
		checkCollisionEvents = true;
	}
	
	private void StopMusicPlayback() {
		clGameRefs.pSoundManager.mStopMusic();
		checkCollisionEvents = false;
	}
	
	private bool checkCollisionEvents;
	
	private void OnCollisionEnter(Collision collision) {
		
		// After a crash, collisions stay silent until ResetMusicControl runs again.
		if (!checkCollisionEvents) {
			return;
		}
		
		// While idle, each bounce alternates between beat 0 and beat 1.
		if (pPrgCtrl == enPrgCtrl.Idle) {
			clGameRefs.pSoundManager.mPlaySound (beatZero ? clGameDefs.cSOUND_BEAT_0 : clGameDefs.cSOUND_BEAT_1);
			beatZero = !beatZero;
		}
		
		if (pPrgCtrl == enPrgCtrl.Prepare || pPrgCtrl == enPrgCtrl.Run) {
			
			// After the start line, a bounce starts the in-game song if that track is not already
			// playing. Before the line, bounces keep alternating beats, and once the song plays
			// this branch only toggles beatZero without a sound.
			if (!clGameRefs.pSoundManager.mIsMusicPlaying("01_InGame") && hasCrossedLine) {
				clGameRefs.pSoundManager.mStopMusic();
				clGameRefs.pSoundManager.mPlayMusic(clGameDefs.cMUSIC_SONG_A, true, 0);
			} else {
				
				if (!hasCrossedLine) {
					clGameRefs.pSoundManager.mPlaySound (beatZero ? clGameDefs.cSOUND_BEAT_0 : clGameDefs.cSOUND_BEAT_1);
				}
				
				beatZero = !beatZero;
			}
		}
	}
	
	protected void mFireParticle (string aParticle, Vector3 aPosition) {
		// An empty name does nothing, and if the loaded resource is not a GameObject nothing is
		// placed.
		if (aParticle.Length > 0) {
			string lRes = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
			GameObject lParticle = GameObject.Instantiate (Resources.Load(lRes)) as GameObject;
			if (lParticle != null) {
				lParticle.name = aParticle;
				lParticle.transform.parent = clGameRefs.pPlayfield.pScript.mGetParentFolder (clGameDefs.cGAME_ELEMENT_PARTICLE);
				lParticle.transform.position = aPosition;
			}
		}
	}
}
