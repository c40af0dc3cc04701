/*
 * Keeps pools of pre-built game objects, one list per object category, and hands them out for
 * reuse instead of instantiating a new object each time. mPerformCache fills the pools one
 * category per call. mCreateAsset then selects a category and looks for the first inactive object
 * whose name matches the requested definition, instantiating a new one only when none is free.
 * That choice is kept in pCurrent, so mSetAssetProperties, mSetAssetDefaults and
 * mGetAssetGameObject act on whatever the latest mCreateAsset picked and must be called right
 * after it. Each frame, Update sweeps one list and deactivates objects that have moved far behind,
 * which frees them for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class clAssetManager: MonoBehaviour
{
    /// <summary>
    /// Caches the transform, the child named Colliders, the child named Meshes and the clMonoBase
    /// component of one pooled object, so these lookups are not repeated on each reuse; a child
    /// field is null when the object has no child of that name.
    /// </summary>
    public struct stAsset
    {
        public GameObject pGameObject;
        public Transform pTransform;
        public Transform pColliders;
        public Transform pMeshes;
        public clMonoBase pScript;
    }

    /// <summary>
    /// Selection shared by the methods of this class: the pool list, category id, definitions table
    /// and resource path last chosen by mGetListByType, plus pIndex, the list position of the entry
    /// last found or added, with -1 meaning none.
    /// </summary>
    public struct stCurrent
    {
        public int pIndex;
        public int pType;
        public string pAssetPath;
        public List<stAsset> pList;
        public clGameDefs.stAssetDef[] pTypesDef;
    }

    private const bool cCACHE_ASSETS = true;
    private const int cCACHE_ASSETS_TYPE_COUNT = 6;
    public const int cLOAD_ASSET_STEP_COUNT = 6; // must ==  cCACHE_ASSETS_TYPE_COUNT

    // for the below mDisableAssetList                                 
    private const int cASSETLIST_TYPE_COUNT = 7;
    /// <summary>
    /// Positions in the rotating sweep done by the parameterless mDisableAssetList; each value
    /// picks one pool list.
    /// </summary>
    private const int cASSETLIST_PLATFORM = 0;
    private const int cASSETLIST_BARRIER = 1;
    private const int cASSETLIST_HAZARD = 2;
    private const int cASSETLIST_ENEMIES = 3;
    private const int cASSETLIST_ITEMS = 4;
    private const int cASSETLIST_PROPS = 5;
    private const int cASSETLIST_PROJECTILES = 6;

    private stCurrent pCurrent;
    /// <summary>
    /// Which pool the next Update sweep checks; it cycles from 0 to 6.
    /// </summary>
    private int pListIndex;
    /// <summary>
    /// Next category step for mPerformCache; Start sets it to 0.
    /// </summary>
    private int pCacheIndex;

    /// <summary>
    /// One pool per category, holding both active and inactive objects; an object is free for reuse
    /// only while it is inactive.
    /// </summary>
    private List<stAsset> pPlatforms = new List<stAsset> { };
    private List<stAsset> pBarriers = new List<stAsset> { };
    private List<stAsset> pHazards = new List<stAsset> { };
    private List<stAsset> pEnemies = new List<stAsset> { };
    private List<stAsset> pItems = new List<stAsset> { };
    private List<stAsset> pProps = new List<stAsset> { };
    private List<stAsset> pProjectiles = new List<stAsset> { };

    /// <summary>
    /// Clears the selection; with pList null and pIndex -1, the setters and mGetAssetGameObject do
    /// nothing until mCreateAsset selects a category again.
    /// </summary>
    private void mResetCurrent()
    {
        pCurrent.pList = null;
        pCurrent.pType = -1;
        pCurrent.pTypesDef = null;
        pCurrent.pAssetPath = null;
        pCurrent.pIndex = -1;
    }

    /// <summary>
    /// Points pCurrent at the pool, definitions and resource path for aType. When aType equals the
    /// current type nothing changes, including pIndex. An unknown type clears the whole selection
    /// and leaves pList null.
    /// </summary>
    private void mGetListByType(int aType)
    {
        if (this.pCurrent.pType != aType)
        {
            switch (aType)
            {
                case clGameDefs.cPLATFORM_TYPE:
                    this.pCurrent.pList = this.pPlatforms;
                    this.pCurrent.pType = clGameDefs.cPLATFORM_TYPE;
                    this.pCurrent.pTypesDef = clPlatformDefs.cTYPES_DEF;
                    this.pCurrent.pAssetPath = clPlatformDefs.cASSET_PATH;
                    break;
                case clGameDefs.cBARRIER_TYPE:
                    this.pCurrent.pList = this.pBarriers;
                    this.pCurrent.pType = clGameDefs.cBARRIER_TYPE;
                    this.pCurrent.pTypesDef = clBarrierDefs.cTYPES_DEF;
                    this.pCurrent.pAssetPath = clBarrierDefs.cASSET_PATH;
                    break;
                case clGameDefs.cHAZARD_TYPE:
                    this.pCurrent.pList = this.pHazards;
                    this.pCurrent.pType = clGameDefs.cHAZARD_TYPE;
                    this.pCurrent.pTypesDef = clHazardDefs.cTYPES_DEF;
                    this.pCurrent.pAssetPath = clHazardDefs.cASSET_PATH;
                    break;
                case clGameDefs.cENEMY_TYPE:
                    this.pCurrent.pList = this.pEnemies;
                    this.pCurrent.pType = clGameDefs.cENEMY_TYPE;
                    this.pCurrent.pTypesDef = clEnemyDefs.cTYPES_DEF;
                    this.pCurrent.pAssetPath = clEnemyDefs.cASSET_PATH;
                    break;
                case clGameDefs.cITEM_TYPE:
                    this.pCurrent.pList = this.pItems;
                    this.pCurrent.pType = clGameDefs.cITEM_TYPE;
                    this.pCurrent.pTypesDef = clItemDefs.cTYPES_DEF;
                    this.pCurrent.pAssetPath = clItemDefs.cASSET_PATH;
                    break;
                case clGameDefs.cPROP_TYPE:
                    this.pCurrent.pList = this.pProps;
                    this.pCurrent.pType = clGameDefs.cPROP_TYPE;
                    this.pCurrent.pTypesDef = clPropDefs.cTYPES_DEF;
                    this.pCurrent.pAssetPath = clPropDefs.cASSET_PATH;
                    break;
                case clGameDefs.cPROJECTILE_TYPE:
                    this.pCurrent.pList = this.pProjectiles;
                    this.pCurrent.pType = clGameDefs.cPROJECTILE_TYPE;
                    this.pCurrent.pTypesDef = clProjectileDefs.cTYPES_DEF;
                    this.pCurrent.pAssetPath = clProjectileDefs.cASSET_PATH;
                    break;
                default:
                    this.mResetCurrent();
                    break;
            }
        }
    }

    /// <summary>
    /// Wraps a new object in an stAsset, stamps its script with type and id, appends it to the
    /// selected pool and makes it the current entry, so a following setter call acts on it. With an
    /// unknown type nothing is added and the object is not pooled.
    /// </summary>
    private void mAddAsset(int aType, int aID, ref GameObject aGameObject)
    {
        this.mGetListByType(aType);

        if (this.pCurrent.pList != null)
        {
            stAsset lAsset = new stAsset();
            lAsset.pGameObject = aGameObject;
            lAsset.pTransform = aGameObject.transform;
            lAsset.pColliders = aGameObject.transform.FindChild("Colliders");
            lAsset.pMeshes = aGameObject.transform.FindChild("Meshes");
            lAsset.pScript = aGameObject.GetComponent<clMonoBase>();
            // Objects without a clMonoBase component are still pooled, just without the stamp.
            if (lAsset.pScript != null)
            {
                lAsset.pScript.pType = aType;
                lAsset.pScript.pID = aID;
            }

            this.pCurrent.pList.Add(lAsset);
            this.pCurrent.pIndex = this.pCurrent.pList.Count - 1;
        }
    }

    /// <summary>
    /// Instantiates aElementCount copies of each definition from aStartIdx up to aAssetCount - 1
    /// and pools them inactive. Copies are added round by round: with two definitions A and B and
    /// aElementCount 2, the pool receives A, B, A, B.
    /// </summary>
    private void mCreateAssetCache(int aType, int aStartIdx, int aAssetCount, string aAssetPath, clGameDefs.stAssetDef[] aAssetDef, int aElementCount)
    {
        for (int lCount = 0; lCount < aElementCount; lCount++)
        {
            for (int lIdx = aStartIdx; lIdx < aAssetCount; ++lIdx)
            {
                string lName = aAssetPath + aAssetDef[lIdx].pAssetPath;
                // An instance that does not come back as a GameObject is skipped, so a pool can
                // end up with fewer entries than requested.
                GameObject lGameObject = Instantiate(Resources.Load(lName)) as GameObject;
                if (lGameObject != null)
                {
                    lGameObject.name = aAssetDef[lIdx].pName;
                    // The parent comes from the playfield's per-category folder, so
                    // clGameRefs.pPlayfield must be assigned before caching starts.
                    lGameObject.transform.parent = clGameRefs.pPlayfield.pScript.mGetParentFolder(aType);
                    lGameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    // Inactive means free: mGetAssetIndex reuses only inactive objects.
                    lGameObject.SetActive(false);

                    mAddAsset(aType, aAssetDef[lIdx].pID, ref lGameObject);
                }
            }
        }
    }

    /// <summary>
    /// Runs one cache step per call, chosen by pCacheIndex, and then advances the index; copy
    /// counts differ by category, for example 2 of each barrier, 3 of each enemy and 5 of each
    /// projectile. Returns true while pCacheIndex is below cCACHE_ASSETS_TYPE_COUNT, so the call
    /// that handles step 5 returns false.
    /// </summary>
    public bool mPerformCache()
    {
        switch (pCacheIndex)
        {
            case 0:
                mCreateAssetCache(clGameDefs.cPLATFORM_TYPE, 0, clPlatformDefs.cTYPE_COUNT, clPlatformDefs.cASSET_PATH, clPlatformDefs.cTYPES_DEF, 1);
                break;
            case 1:
                mCreateAssetCache(clGameDefs.cBARRIER_TYPE, 0, clBarrierDefs.cTYPE_COUNT, clBarrierDefs.cASSET_PATH, clBarrierDefs.cTYPES_DEF, 2);
                break;
            case 2:
                mCreateAssetCache(clGameDefs.cHAZARD_TYPE, 0, clHazardDefs.cTYPE_COUNT, clHazardDefs.cASSET_PATH, clHazardDefs.cTYPES_DEF, 1);
                break;
            case 3:
                mCreateAssetCache(clGameDefs.cENEMY_TYPE, 0, clEnemyDefs.cTYPE_COUNT, clEnemyDefs.cASSET_PATH, clEnemyDefs.cTYPES_DEF, 3);
                break;
            case 4:
                mCreateAssetCache(clGameDefs.cITEM_TYPE, 0, clItemDefs.cTYPE_COUNT, clItemDefs.cASSET_PATH, clItemDefs.cTYPES_DEF, 1);
                break;
            case 5:
                mCreateAssetCache(clGameDefs.cPROP_TYPE, 0, clPropDefs.cTYPE_COUNT, clPropDefs.cASSET_PATH, clPropDefs.cTYPES_DEF, 1);
                break;
            case 6:
                mCreateAssetCache(clGameDefs.cPROJECTILE_TYPE, 0, clProjectileDefs.cTYPE_COUNT, clProjectileDefs.cASSET_PATH, clProjectileDefs.cTYPES_DEF, 5);
                break;
        }

        // Advances on every call; indices past the last case do no work.
        pCacheIndex++;

        return pCacheIndex < cCACHE_ASSETS_TYPE_COUNT;
    }

    /// <summary>
    /// Checks one pool per call, chosen by pListIndex, and deactivates active objects lying more
    /// than two view widths behind the origin on z, which returns them to the free pool. Example: a
    /// view width of 10 gives a threshold of -20, so an object at z = -21 is switched off and one
    /// at z = -19 stays active.
    /// </summary>
    private void mDisableAssetList()
    {
        List<stAsset> lAssetList = null;

        switch (this.pListIndex)
        {
            case cASSETLIST_PLATFORM:
                lAssetList = this.pPlatforms;
                break;
            case cASSETLIST_BARRIER:
                lAssetList = this.pBarriers;
                break;
            case cASSETLIST_HAZARD:
                lAssetList = this.pHazards;
                break;
            case cASSETLIST_ENEMIES:
                lAssetList = this.pEnemies;
                break;
            case cASSETLIST_ITEMS:
                lAssetList = this.pItems;
                break;
            case cASSETLIST_PROPS:
                lAssetList = this.pProps;
                break;
            case cASSETLIST_PROJECTILES:
                lAssetList = this.pProjectiles;
                break;
        }

        if (lAssetList != null)
        {
            // The width comes from the camera's pViewSize, which clMainCamera fills in during its
            // Start.
            float lPositionZ = -(clGameRefs.pMainCamera.pScript.pViewSize.pWidth * 2.0f);

            for (int lCount = 0, lLength = lAssetList.Count; lCount < lLength; lCount++)
            {
                if (lAssetList[lCount].pGameObject != null)
                {
                    if (lAssetList[lCount].pGameObject.activeSelf)
                    {
                        if (lAssetList[lCount].pTransform.position.z < lPositionZ)
                        {
                            lAssetList[lCount].pGameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        // Wraps after index 6, so each pool is checked once every seven frames.
        pListIndex = (pListIndex + 1 < cASSETLIST_TYPE_COUNT) ? pListIndex + 1 : 0;
    }

    /// <summary>
    /// Searches the selected pool for the first inactive object whose name equals the definition
    /// name for aID, and stores its position in pIndex, or -1 when none is free or no pool is
    /// selected. Names are copied from the definitions when objects are created, so the name is
    /// what ties a pooled object to its id; aID must be a valid index into the definitions table.
    /// </summary>
    private void mGetAssetIndex(int aType, int aID)
    {
        if (this.pCurrent.pList != null)
        {
            for (int lCount = 0, lLength = this.pCurrent.pList.Count; lCount < lLength; lCount++)
            {
                if (this.pCurrent.pList[lCount].pGameObject == null)
                {
                    // Reports entries whose object has been destroyed; such entries fail the check
                    // below and are never reused.
                    Debug.Log("Null: type: " + aType + " id: " + aID + " name: " + this.pCurrent.pTypesDef[aID].pName);
                }

                if (this.pCurrent.pList[lCount].pGameObject != null)
                {
                    if (!this.pCurrent.pList[lCount].pGameObject.activeSelf) //<-- Verify first if it's disabled
                        if (string.CompareOrdinal(this.pCurrent.pList[lCount].pTransform.name, this.pCurrent.pTypesDef[aID].pName) == 0)
                        {
                            this.pCurrent.pIndex = lCount;
                            return; // Get the 1st disabled with that name, then exit the loop
                        }
                }
            }
        }

        this.pCurrent.pIndex = -1;
    }

    /// <summary>
    /// Deactivates every entry of aList regardless of its position.
    /// </summary>
    private void mDisableAssetList(ref List<stAsset> aList)
    {
        for (int lCount = 0, lLength = aList.Count; lCount < lLength; lCount++)
        {
            aList[lCount].pGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the entries from the list only; the game objects are not destroyed here.
    /// </summary>
    private void mCleanAssetList(ref List<stAsset> aList)
    {
        aList.Clear();
    }

    public void mReset()
    {
        // Clears the selection, then deactivates every object in the pools passed below so they
        // become free for reuse; the objects stay allocated.
        this.mResetCurrent();
        this.mDisableAssetList(ref this.pBarriers);
        this.mDisableAssetList(ref this.pHazards);
        this.mDisableAssetList(ref this.pEnemies);
        this.mDisableAssetList(ref this.pItems);
        this.mDisableAssetList(ref this.pProps);
        this.mDisableAssetList(ref this.pProjectiles);
    }

    //aType = Type
    //aID = ID // TYPES[Type][ID]
    public GameObject mCreateAsset(int aType, int aID)
    {
        // Returns a pooled object for definition aID of category aType, inactive and at the
        // origin, and leaves it as the current entry; the caller activates it either directly or
        // through mSetAssetProperties or mSetAssetDefaults. Returns null when the category is
        // unknown or no new instance could be made.
        GameObject lGameObject = null;
        this.mGetListByType(aType);
        this.mGetAssetIndex(aType, aID);

        if (this.pCurrent.pList != null)
        {
            if (this.pCurrent.pIndex > -1)
            {
                int lIndex = this.pCurrent.pIndex;
                // A reused object is moved back to the origin and kept inactive until a setter
                // places and activates it.
                this.pCurrent.pList[lIndex].pTransform.position = new Vector3(0.0f, 0.0f, 0.0f);
                this.pCurrent.pList[lIndex].pGameObject.SetActive(false);
                lGameObject = this.pCurrent.pList[lIndex].pGameObject;
            }
            else
            {
                // No free object was found, so one more is instantiated; mAddAsset appends it and
                // makes it current, which grows the pool on demand.
                string lName = this.pCurrent.pAssetPath + this.pCurrent.pTypesDef[aID].pAssetPath;
                lGameObject = Instantiate(Resources.Load(lName)) as GameObject;
                if (lGameObject != null)
                {
                    lGameObject.name = this.pCurrent.pTypesDef[aID].pName;
                    lGameObject.transform.parent = clGameRefs.pPlayfield.pScript.mGetParentFolder(aType);
                    lGameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    lGameObject.SetActive(false);

                    mAddAsset(aType, aID, ref lGameObject);
                }
            }
        }
        else
        {
            Debug.Log("Null List");
        }

        return lGameObject;
    }

    /// <summary>
    /// Acts on the entry chosen by the last mCreateAsset: restamps its type and id, places it and
    /// activates it. Does nothing when no entry is current.
    /// </summary>
    public void mSetAssetProperties(int aType, int aID, Vector3 aPosition)
    {
        if ((this.pCurrent.pList != null) && (this.pCurrent.pIndex > -1))
        {
            int lIndex = this.pCurrent.pIndex;
            if (pCurrent.pList[lIndex].pScript != null)
            {
                pCurrent.pList[lIndex].pScript.pType = aType;
                pCurrent.pList[lIndex].pScript.pID = aID;
            }
            this.pCurrent.pList[lIndex].pTransform.position = aPosition;
            this.pCurrent.pList[lIndex].pGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same as the overload above, but also sets the world rotation.
    /// </summary>
    public void mSetAssetProperties(int aType, int aID, Vector3 aPosition, Quaternion aRotation)
    {
        if ((this.pCurrent.pList != null) && (this.pCurrent.pIndex > -1))
        {
            int lIndex = this.pCurrent.pIndex;
            if (pCurrent.pList[lIndex].pScript != null)
            {
                pCurrent.pList[lIndex].pScript.pType = aType;
                pCurrent.pList[lIndex].pScript.pID = aID;
            }
            this.pCurrent.pList[lIndex].pTransform.position = aPosition;
            this.pCurrent.pList[lIndex].pTransform.rotation = aRotation;
            this.pCurrent.pList[lIndex].pGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the current entry's object, or null when nothing is selected.
    /// </summary>
    public GameObject mGetAssetGameObject()
    {
        if ((this.pCurrent.pList != null) && (this.pCurrent.pIndex > -1))
        {
            int lIndex = this.pCurrent.pIndex;
            return this.pCurrent.pList[lIndex].pGameObject;
        }
        return null;
    }

    /// <summary>
    /// Lets the entry's script reset its own state through mDefaults and then activates it; an
    /// entry without a script is only logged and stays inactive.
    /// </summary>
    public void mSetAssetDefaults(int aType, int aID, int aColorID, int aSide, int aBehavior)
    {
        if ((this.pCurrent.pList != null) && (this.pCurrent.pIndex > -1))
        {
            int lIndex = this.pCurrent.pIndex;
            if (this.pCurrent.pList[lIndex].pScript != null)
            {
                this.pCurrent.pList[lIndex].pScript.mDefaults(aType, aID, aColorID, aSide, aBehavior);
                this.pCurrent.pList[lIndex].pGameObject.SetActive(true);
            }
            else
            {
                Debug.Log("Null with Type: " + pCurrent.pType + " Idx: " + lIndex);
            }
        }
    }

    /// <summary>
    /// Two-argument form of the method above, for scripts whose mDefaults takes only type and id.
    /// </summary>
    public void mSetAssetDefaults(int aType, int aID)
    {
        if ((this.pCurrent.pList != null) && (this.pCurrent.pIndex > -1))
        {
            int lIndex = this.pCurrent.pIndex;
            if (this.pCurrent.pList[lIndex].pScript != null)
            {
                this.pCurrent.pList[lIndex].pScript.mDefaults(aType, aID);
                this.pCurrent.pList[lIndex].pGameObject.SetActive(true);
            }
            else
            {
                Debug.Log("Null with Type: " + pCurrent.pType + " Idx: " + lIndex);
            }
        }
    }

    private void Start()
    {
        // Starts the cache sequence at step 0 and clears the selection.
        pCacheIndex = 0;
        mResetCurrent();
    }

    private void Update()
    {
        // Sweeps one pool per frame.
        mDisableAssetList();
    }
}
