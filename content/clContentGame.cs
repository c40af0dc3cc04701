using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static clContent;

/// <summary>
/// The game side of the content: managers, the playfield with its camera, the player, the level
/// pieces, materials, particles, audio clips and the pattern data.
/// </summary>
public static class clContentGame
{
	private const float cMUSIC_SECONDS = 4.0f;
	private const float cSOUND_SECONDS = 0.25f;
	/// <summary>
	/// Channel 0 plays music, the others sounds; the game over score count starts a sound every
	/// other frame, so a quarter-second sound needs about eight channels.
	/// </summary>
	private const int cSOUND_CHANNELS = 8;

	private static readonly (string pName, Type pScript)[] cMANAGERS =
	{
		( clGameDefs.cPREFAB_MANAGER_PROFILE_NAME,	typeof( clProfileManager ) ),
		( clGameDefs.cPREFAB_MANAGER_SOUND_NAME,	typeof( clSoundManager ) ),
		( clGameDefs.cPREFAB_MANAGER_IAP_NAME,		typeof( clIAPManager ) ),
		( clGameDefs.cPREFAB_MANAGER_AD_NAME,		typeof( clAdManager ) ),
		( clGameDefs.cPREFAB_MANAGER_ASSET_NAME,	typeof( clAssetManager ) ),
		( clGameDefs.cPREFAB_MANAGER_PATTERN_NAME,	typeof( clPatternManager ) ),
		( clGameDefs.cPREFAB_MANAGER_GAME_NAME,		typeof( clGameManager ) ),
		( clGameDefs.cPREFAB_MANAGER_SCENE_NAME,	typeof( clSceneManager ) ),
	};

	/// <summary>
	/// Clips in index order (clGameDefs cMUSIC_* and cSOUND_*): the two-digit prefix keeps
	/// Resources.LoadAll's path order; clPlayer looks the in-game music up as "01_InGame".
	/// </summary>
	private static readonly string[] cMUSICS = { "00_Menu", "01_InGame", "02_GameOver" };
	private static readonly string[] cSOUNDS =
	{
		"00_ClickTap", "01_Beat0", "02_Beat1", "03_Crash", "04_Win",
		"05_Points", "06_Go", "07_CollectStar", "08_PurchaseBall", "09_SelectBall",
	};

	private static readonly string[] cPARTICLES =
	{
		clGameDefs.cPARTICLE_PIECE_EAT, clGameDefs.cPARTICLE_BALL_DEFAULT_EXPLODE, clGameDefs.cPARTICLE_BALL_BLACK_EXPLODE,
		clGameDefs.cPARTICLE_COLLECT_STAR, clGameDefs.cPARTICLE_PURCHASE_STAR, clGameDefs.cPARTICLE_SELECT_BALL,
	};
	private const string cPARTICLE_GET_READY = "GetReady";
	private const string cPARTICLE_GO = "Go";

	//=================================================================================
	//	Registration
	//=================================================================================
	//---------------------------------------------------------------------------------
	public static void mRegister()
	{
		foreach ( var lManager in cMANAGERS ) mPrefab( clGameDefs.cPREFAB_MANAGER_PATH + lManager.pName, () => mBuildManager( lManager.pName, lManager.pScript ) );
		mPrefab( clGameDefs.cPREFAB_PLAYFIELD_PATH, mBuildPlayfield );
		mPrefab( clGameDefs.cPREFAB_PLAYER_PATH + clGameDefs.cPREFAB_PLAYER_NAME, mBuildPlayer );
		mRegisterPieces();
		mRegisterMaterials();

		foreach ( string lName in cPARTICLES ) mPrefab( clGameDefs.cPREFAB_PARTICLE_PATH + lName, () => new GameObject( lName ) );
		mPrefab( clGameDefs.cPREFAB_PARTICLE_PATH + cPARTICLE_GET_READY, () => mBuildTextParticle( cPARTICLE_GET_READY ) );
		mPrefab( clGameDefs.cPREFAB_PARTICLE_PATH + cPARTICLE_GO, () => mBuildTextParticle( cPARTICLE_GO ) );

		foreach ( string lName in cMUSICS ) mPrefab( "Musics/" + lName, () => mClip( lName, cMUSIC_SECONDS ) );
		foreach ( string lName in cSOUNDS ) mPrefab( "Sounds/" + lName, () => mClip( lName, cSOUND_SECONDS ) );

		mPrefab( clPatternDefs.cPATH_FILE_LOAD, mBuildPatternData );
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// Every level piece the asset manager loads: cASSET_PATH + pAssetPath of each definition,
	/// with its script, tag and the children its script's public fields name (see mWire).
	/// </summary>
	private static void mRegisterPieces()
	{
		mPiece( clPlatformDefs.cASSET_PATH + "A", typeof( clPlatform ), clGameDefs.cTAG_PLATFORM );

		mPiece( clBarrierDefs.cASSET_PATH + "A", typeof( clBarrier_A ), clGameDefs.cTAG_BARRIER );
		mPiece( clBarrierDefs.cASSET_PATH + "B", typeof( clBarrier_B ), clGameDefs.cTAG_BARRIER, "pMesh", "pShadow" );
		mPiece( clBarrierDefs.cASSET_PATH + "C", typeof( clBarrier_C ), clGameDefs.cTAG_BARRIER );
		mPiece( clBarrierDefs.cASSET_PATH + "D", typeof( clBarrier_D ), clGameDefs.cTAG_BARRIER );
		mPiece( clBarrierDefs.cASSET_PATH + "E", typeof( clBarrier_E ), clGameDefs.cTAG_BARRIER );
		mPiece( clBarrierDefs.cASSET_PATH + "F", typeof( clBarrier_F ), clGameDefs.cTAG_BARRIER );

		mPiece( clHazardDefs.cASSET_PATH + "A", typeof( clHazard_A ), clGameDefs.cTAG_HAZARD );
		mPiece( clHazardDefs.cASSET_PATH + "B", typeof( clHazard_B ), clGameDefs.cTAG_HAZARD );

		mPiece( clEnemyDefs.cASSET_PATH + "A", typeof( clEnemy_A ), clGameDefs.cTAG_ENEMY, "pArm", "pShadow.pBase", "pShadow.pArm" );
		mPiece( clEnemyDefs.cASSET_PATH + "B", typeof( clEnemy_B ), clGameDefs.cTAG_ENEMY, "pShadow" );
		mPiece( clEnemyDefs.cASSET_PATH + "C", typeof( clEnemy_C ), clGameDefs.cTAG_ENEMY, "pMesh", "pShadow.pBase", "pShadow.pTower" );
		mPiece( clEnemyDefs.cASSET_PATH + "D", typeof( clEnemy_D ), clGameDefs.cTAG_ENEMY, "pArm", "pShadow.pBase", "pShadow.pArm" );
		mPiece( clEnemyDefs.cASSET_PATH + "E", typeof( clEnemy_E ), clGameDefs.cTAG_ENEMY, "pDoors[0]", "pDoors[1]" );
		mPiece( clEnemyDefs.cASSET_PATH + "F", typeof( clEnemy_F ), clGameDefs.cTAG_ENEMY, "pArm", "pShadow" );
		mPiece( clEnemyDefs.cASSET_PATH + "G", typeof( clEnemy_G ), clGameDefs.cTAG_ENEMY, "pHead", "pTube" );
		mPiece( clEnemyDefs.cASSET_PATH + "H", typeof( clEnemy_H ), clGameDefs.cTAG_ENEMY, "pMesh" );
		mPiece( clEnemyDefs.cASSET_PATH + "I", typeof( clEnemy_I ), clGameDefs.cTAG_ENEMY, "pMesh", "pShadow" );
		mPiece( clEnemyDefs.cASSET_PATH + "J", typeof( clEnemy_J ), clGameDefs.cTAG_ENEMY, "pBase[0]", "pBase[1]", "pArm[0]", "pArm[1]", "pShadow.pLeft", "pShadow.pRight" );
		mPiece( clEnemyDefs.cASSET_PATH + "K", typeof( clEnemy_K ), clGameDefs.cTAG_ENEMY );

		mPiece( clItemDefs.cASSET_PATH + "A", typeof( clItem_A ), clGameDefs.cTAG_ITEM );
		mPiece( clItemDefs.cASSET_PATH + "B", typeof( clItem_B ), clGameDefs.cTAG_ITEM );
		mPiece( clItemDefs.cASSET_PATH + "C", typeof( clItem_C ), clGameDefs.cTAG_ITEM );
		mPiece( clItemDefs.cASSET_PATH + "D", typeof( clItem_D ), clGameDefs.cTAG_ITEM );

		mPiece( clPropDefs.cASSET_PATH + "A", typeof( clProp_A ), null );
		mPiece( clPropDefs.cASSET_PATH + "B", typeof( clProp_B ), null );

		mPiece( clProjectileDefs.cASSET_PATH + "A", typeof( clProjectile_A ), clGameDefs.cTAG_PROJECTILE );
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// "Materials/matColor&lt;A..U&gt;&lt;0..2&gt;", the shades mAssignMaterials loads, and
	/// "Materials/matBall_NN" for each shop ball.
	/// </summary>
	private static void mRegisterMaterials()
	{
		for ( int i = 0; i < clGameDefs.cCOLOR_NAME.Length; i++ )
		{
			clGameDefs.ColorMat lColor = clGameDefs.cCOLOR[i];
			Color[] lShades = { lColor.pA, lColor.pB, lColor.pC };
			for ( int lShade = 0; lShade < lShades.Length; lShade++ )
			{
				string lName = clGameDefs.cCOLOR_NAME[i] + lShade;
				Color lTint = lShades[lShade];
				mPrefab( "Materials/" + lName, () => new Material( Shader.Find( "Unlit/Color" ) ) { name = lName, color = lTint } );
			}
		}
		for ( int i = 0; i < clGameDefs.cNUMBER_BALLS; i++ )
		{
			string lName = "matBall_" + clAuxFunctions.mFormatValue( i, 2 );
			mPrefab( "Materials/" + lName, () => new Material( Shader.Find( "Standard" ) ) { name = lName } );
		}
	}

	//=================================================================================
	//	Builders
	//=================================================================================
	//---------------------------------------------------------------------------------
	private static GameObject mBuildManager( string aName, Type aScript )
	{
		GameObject lManager = new GameObject( aName, aScript );
		if ( aScript == typeof( clSoundManager ) )
			for ( int i = 0; i <= cSOUND_CHANNELS; i++ ) lManager.AddComponent<AudioSource>();

		return lManager;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The playfield: clPlayfield's folders, the floor the ball bounces on (layer Ground), the
	/// main camera with its image effects, and clGameFx with its sprites and text particles.
	/// </summary>
	private static GameObject mBuildPlayfield()
	{
		GameObject lRoot = new GameObject( clGameDefs.cPREFAB_PLAYFIELD_NAME );
		clPlayfield lPlayfield = lRoot.AddComponent<clPlayfield>();
		lPlayfield.pFolder = new clPlayfield.clTransform();
		// One child per folder field, named after it: pPlayers gives "Players".
		foreach ( FieldInfo lField in typeof( clPlayfield.clTransform ).GetFields() )
			lField.SetValue( lPlayfield.pFolder, mNode( lField.Name.Substring( 1 ), lRoot ).transform );

		GameObject lFloor = mNode( "Floor", lRoot, new Vector3( 0.0f, -0.1f, 0.0f ) );
		lFloor.tag = clGameDefs.cTAG_FLOOR;
		lFloor.layer = LayerMask.NameToLayer( clGameDefs.cLAYERMASK_GROUND );
		BoxCollider lGround = lFloor.AddComponent<BoxCollider>();
		lGround.size = new Vector3( 4.0f, 0.2f, 40.0f );
		// Fully bouncy like the ball, so the bounce (the two averaged) keeps its height.
		lGround.material = new PhysicMaterial { name = "matFloorBounce", bounciness = 1.0f };

		// Side view: the camera looks along -x, so the lane's z runs across the screen.
		GameObject lCamera = mNode( "MainCamera", lRoot, new Vector3( 10.0f, 1.0f, 0.0f ) );
		lCamera.tag = clGameDefs.cTAG_CAMERA;
		lCamera.transform.localRotation = Quaternion.Euler( 0.0f, -90.0f, 0.0f );
		lCamera.AddComponent<Camera>().orthographicSize = 5.0f;
		lCamera.AddComponent<BloomOptimized>();
		lCamera.AddComponent<MotionBlur>();
		lCamera.AddComponent<clMainCamera>();

		clGameFx lFx = mNode( "GameFx", lRoot ).AddComponent<clGameFx>();
		lFx.gameCam = lCamera;
		lFx.camBackground = mNode( "Background", lCamera, new Vector3( 0.0f, 0.0f, 20.0f ) ).AddComponent<SpriteRenderer>();
		lFx.vignnete = mNode( "Vignette", lCamera, new Vector3( 0.0f, 0.0f, 1.0f ) ).AddComponent<SpriteRenderer>();
		lFx.textParticleGetReadyPrefab = Resources.Load( clGameDefs.cPREFAB_PARTICLE_PATH + cPARTICLE_GET_READY ) as GameObject;
		lFx.textParticleGoPrefab = Resources.Load( clGameDefs.cPREFAB_PARTICLE_PATH + cPARTICLE_GO ) as GameObject;

		return lRoot;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The ball: a bouncy sphere body (tagged Player) above the floor, its spinning mesh
	/// (material slot 0 takes the shop ball), a shadow sprite and the blob shadow projector.
	/// </summary>
	private static GameObject mBuildPlayer()
	{
		GameObject lRoot = new GameObject( clGameDefs.cPREFAB_PLAYER_NAME );
		lRoot.tag = clGameDefs.cTAG_PLAYER;
		// Dropped from the height of the point items (clItem_C, y 1.65), the top of its bounce.
		lRoot.transform.position = new Vector3( 0.0f, 1.8f, 0.0f );

		clPlayer lPlayer = lRoot.AddComponent<clPlayer>();
		lPlayer.pRigidBody = lRoot.AddComponent<Rigidbody>();
		lPlayer.pCollider = lRoot.AddComponent<SphereCollider>();
		lPlayer.pCollider.radius = 0.15f;
		lPlayer.pCollider.material = new PhysicMaterial { name = "matBallBounce", bounciness = 1.0f };

		lPlayer.pMesh = mNode( "Mesh", lRoot ).transform;
		lPlayer.pMesh.gameObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { Resources.Load( "Materials/matBall_00" ) as Material };

		GameObject lShadow = mNode( "Shadow", lRoot );
		lPlayer.pShadow = new clPlayer.clSpriteShadow { pTransform = lShadow.transform, pRenderer = lShadow.AddComponent<SpriteRenderer>() };

		GameObject lBlob = mNode( "BlobShadow", lRoot, new Vector3( 0.0f, 1.0f, 0.0f ) );
		lBlob.transform.localRotation = Quaternion.Euler( 90.0f, 0.0f, 0.0f );
		lPlayer.pBlobShadow = new clPlayer.clBlobShadow { pTransform = lBlob.transform, pProjector = lBlob.AddComponent<Projector>() };

		return lRoot;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// A pop-up text that clGameFx instantiates: its TextMesh faded in by clMenuColorFader.
	/// </summary>
	private static GameObject mBuildTextParticle( string aName )
	{
		GameObject lRoot = new GameObject( aName );
		lRoot.transform.position = new Vector3( 0.0f, 2.0f, 0.0f );
		clMenuColorFader lFader = lRoot.AddComponent<clMenuColorFader>();
		lFader.textObject = lRoot.AddComponent<TextMesh>();
		clTextParticle lParticle = lRoot.AddComponent<clTextParticle>();
		lParticle.txtText = lFader.textObject;
		lParticle.colorFader = lFader;

		return lRoot;
	}
	//---------------------------------------------------------------------------------
	private static AudioClip mClip( string aName, float aSeconds )
	{
		const int cFREQUENCY = 44100;
		return AudioClip.Create( aName, (int)( aSeconds * cFREQUENCY ), 1, cFREQUENCY, false );
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The renderer of a piece or part: cNUMBER_OF_MATERIALS slots named with the letter that
	/// mAssignMaterials maps to shade 0, 1 and 2.
	/// </summary>
	private static void mColorRenderer( GameObject aObject )
	{
		Material[] lSlots = new Material[clMonoBase.cNUMBER_OF_MATERIALS];
		for ( int i = 0; i < lSlots.Length; i++ ) lSlots[i] = new Material( Shader.Find( "Unlit/Color" ) ) { name = "matColor" + (char)( 'A' + i ) };
		aObject.AddComponent<MeshRenderer>().sharedMaterials = lSlots;
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// Registers one level piece: its script, tag and collider on the root (a trigger, since
	/// clPlayer meets pieces in OnTriggerEnter; the platform is solid ground instead), a coloured
	/// renderer, and one child per part path, wired into the script's field of that path.
	/// </summary>
	private static void mPiece( string aPath, Type aScript, string aTag, params string[] aParts )
	{
		mPrefab( aPath, () =>
		{
			GameObject lRoot = new GameObject( aPath.Substring( aPath.LastIndexOf( '/' ) + 1 ) );
			if ( aTag != null ) lRoot.tag = aTag;
			Component lScript = lRoot.AddComponent( aScript );
			mColorRenderer( lRoot );

			BoxCollider lCollider = lRoot.AddComponent<BoxCollider>();
			lCollider.size = Vector3.one * ( aTag == clGameDefs.cTAG_ITEM ? 0.4f : 0.6f );
			lCollider.isTrigger = aScript != typeof( clPlatform );
			if ( !lCollider.isTrigger )
			{
				lRoot.layer = LayerMask.NameToLayer( clGameDefs.cLAYERMASK_GROUND );
				lCollider.size = new Vector3( 3.0f, 0.2f, 10.0f );
			}
			aScript.GetField( "pCollider" )?.SetValue( lScript, lCollider );

			foreach ( string lPart in aParts )
			{
				// "pShadow.pBase" gives the child "Shadow_Base", "pDoors[0]" gives "Doors0".
				GameObject lChild = mNode( lPart.Substring( 1 ).Replace( ".p", "_" ).Replace( "[", "" ).Replace( "]", "" ), lRoot );
				mColorRenderer( lChild );
				mWire( lScript, lPart, lChild );
			}

			return lRoot;
		} );
	}
	//---------------------------------------------------------------------------------
	/// <summary>
	/// Sets the field at aPath ("pArm", "pShadow.pBase", "pDoors[1]") of aTarget to aNode or its
	/// Transform, as the field's type asks; nested [Serializable] holders and arrays are created
	/// as needed.
	/// </summary>
	private static void mWire( object aTarget, string aPath, GameObject aNode )
	{
		int lDot = aPath.IndexOf( '.' );
		string lName = lDot < 0 ? aPath : aPath.Substring( 0, lDot );
		int lBracket = lName.IndexOf( '[' );
		int lIndex = lBracket < 0 ? -1 : int.Parse( lName.Substring( lBracket + 1, lName.Length - lBracket - 2 ) );
		FieldInfo lField = aTarget.GetType().GetField( lBracket < 0 ? lName : lName.Substring( 0, lBracket ) );

		if ( lDot >= 0 )
		{
			object lHolder = lField.GetValue( aTarget ) ?? Activator.CreateInstance( lField.FieldType );
			mWire( lHolder, aPath.Substring( lDot + 1 ), aNode );
			lField.SetValue( aTarget, lHolder );
			return;
		}

		Type lType = lIndex < 0 ? lField.FieldType : lField.FieldType.GetElementType();
		object lValue = lType == typeof( GameObject ) ? aNode : (object)aNode.transform;
		if ( lIndex < 0 ) { lField.SetValue( aTarget, lValue ); return; }

		Array lArray = lField.GetValue( aTarget ) as Array;
		if ( lArray == null || lArray.Length <= lIndex )
		{
			Array lLonger = Array.CreateInstance( lType, lIndex + 1 );
			lArray?.CopyTo( lLonger, 0 );
			lArray = lLonger;
		}
		lArray.SetValue( lValue, lIndex );
		lField.SetValue( aTarget, lArray );
	}

	//=================================================================================
	//	Pattern data
	//=================================================================================
	private const int A = (int)enType.Action, O = (int)enType.Obstacle, I = (int)enType.Item, P = (int)enType.Prop;
	private const int L = (int)clMonoBase.enSide.Left, R = (int)clMonoBase.enSide.Right, M = (int)clMonoBase.enSide.Middle;
	private const int POINT = clItemDefs.cITEM_C, STAR = clItemDefs.cITEM_D;

	/// <summary>
	/// Patterns per difficulty (Easy, Medium, Hard), each element (type, id, local z, colour,
	/// side, behaviour) in increasing z: the scene manager places an element once the distance run
	/// since the pattern began reaches z + pOffsetZ. Barriers and enemies sit in the lane
	/// themselves (and bring a point item); enemies A to D and F stand on the Left or Right; props
	/// stand beside the lane at their side's x; enemy J's behaviour 0 or 1 picks its arms' turn.
	/// </summary>
	private static readonly (int pType, int pID, float pZ, int pColor, int pSide, int pBehavior)[][][] cPATTERNS =
	{
		new[]	// Easy
		{
			new[] { ( A, clBarrierDefs.cBARRIER_A, 0.0f, 0, M, 0 ), ( I, STAR, 1.5f, 0, M, 0 ), ( A, clBarrierDefs.cBARRIER_C, 3.5f, 5, M, 0 ), ( P, clPropDefs.cPROP_A, 3.5f, 0, L, 0 ) },
			new[] { ( P, clPropDefs.cPROP_B, 0.0f, 0, R, 0 ), ( O, clEnemyDefs.cENEMY_B, 0.5f, 2, L, 0 ), ( I, POINT, 2.5f, 0, M, 0 ), ( A, clBarrierDefs.cBARRIER_B, 4.5f, 7, M, 0 ) },
			new[] { ( A, clBarrierDefs.cBARRIER_D, 0.0f, 11, M, 0 ), ( O, clEnemyDefs.cENEMY_K, 3.5f, 13, M, 0 ), ( I, STAR, 5.0f, 0, M, 0 ) },
		},
		new[]	// Medium
		{
			new[] { ( O, clEnemyDefs.cENEMY_A, 0.0f, 1, R, 0 ), ( A, clBarrierDefs.cBARRIER_E, 3.5f, 6, M, 0 ), ( I, STAR, 5.0f, 0, M, 0 ), ( O, clEnemyDefs.cENEMY_H, 7.0f, 16, M, 0 ) },
			new[] { ( O, clEnemyDefs.cENEMY_E, 0.0f, 9, M, 0 ), ( I, POINT, 1.5f, 0, M, 0 ), ( O, clEnemyDefs.cENEMY_C, 3.5f, 3, L, 0 ), ( P, clPropDefs.cPROP_A, 3.5f, 0, R, 0 ) },
			new[] { ( O, clEnemyDefs.cENEMY_D, 0.0f, 14, R, 0 ), ( O, clEnemyDefs.cENEMY_I, 3.5f, 20, M, 0 ), ( I, STAR, 5.0f, 0, M, 0 ) },
		},
		new[]	// Hard
		{
			new[] { ( O, clEnemyDefs.cENEMY_F, 0.0f, 4, L, 0 ), ( O, clEnemyDefs.cENEMY_J, 3.0f, 17, M, 1 ), ( A, clBarrierDefs.cBARRIER_F, 6.0f, 18, M, 0 ) },
			new[] { ( O, clEnemyDefs.cENEMY_G, 0.0f, 12, M, 0 ), ( I, STAR, 2.0f, 0, M, 0 ), ( O, clEnemyDefs.cENEMY_J, 4.0f, 10, M, 0 ), ( P, clPropDefs.cPROP_B, 4.0f, 0, L, 0 ) },
			new[] { ( O, clEnemyDefs.cENEMY_A, 0.0f, 15, L, 0 ), ( O, clEnemyDefs.cENEMY_B, 3.0f, 8, R, 0 ), ( O, clEnemyDefs.cENEMY_E, 6.0f, 19, M, 0 ), ( I, STAR, 7.5f, 0, M, 0 ) },
		},
	};
	/// <summary>
	/// Where props stand beside the lane (clProp_A/B keep the x and y they are placed at).
	/// </summary>
	private static readonly float[] cPROP_X = { -1.38f, 1.4f };
	private const float cPROP_Y = 0.35f;

	//---------------------------------------------------------------------------------
	/// <summary>
	/// "Data/PatternDefs": cPATTERNS put into a clPatternDefs with its own mAddPattern and
	/// mAddElement, stored in the BinaryFormatter form clPatternManager reads.
	/// </summary>
	private static TextAsset mBuildPatternData()
	{
		clPatternDefs lDefs = new clPatternDefs();
		for ( int lDifficulty = 0; lDifficulty < cPATTERNS.Length; lDifficulty++ )
			foreach ( var lPattern in cPATTERNS[lDifficulty] )
			{
				lDefs.mAddPattern( clPatternBase.cPATTERN_ACTION_RUN, lDifficulty );
				foreach ( var lElement in lPattern )
				{
					clPatternBase.stElementEntry lEntry = new clPatternBase.stElementEntry();
					lEntry.pType = lElement.pType;
					lEntry.pID = lElement.pID;
					lEntry.pColorID = lElement.pColor;
					lEntry.pSide = lElement.pSide;
					lEntry.pBehavior = lElement.pBehavior;
					lEntry.pPosition = lElement.pType == P
						? new clPatternBase.stVector3( cPROP_X[lElement.pSide], cPROP_Y, lElement.pZ )
						: new clPatternBase.stVector3( 0.0f, 0.0f, lElement.pZ );
					lDefs.mAddElement( clPatternBase.cPATTERN_ACTION_RUN, lDifficulty, lEntry );
				}
			}

		using ( MemoryStream lStream = new MemoryStream() )
		{
			new BinaryFormatter().Serialize( lStream, lDefs );
			return new TextAsset( lStream.ToArray() );
		}
	}
}
