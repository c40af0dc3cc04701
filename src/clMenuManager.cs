/*
 * Runs a frame-by-frame state machine that shows one submenu prefab at a time, loaded from
 * Resources by index into pSubMenus. Callers make requests through RequestMenuIndex or
 * RequestClearMenu, or through the notifications registered in Awake. In IDLE, Update picks up a
 * request and springs the old submenu out. On the next frame, TRANSITION_OUT hands the old submenu
 * to objectShredder for delayed destruction and loads the new one, whose index TRANSITION_IN then
 * commits. Initialize must be called after this component's Start, since Start resets the state,
 * and the INITIALIZE step then sets up the popup manager and requests initializationMenuIndex.
 */
using UnityEngine;

public class clMenuManager : MonoBehaviour
{
#region CONSTS
    public const string cPREFAB_SUB_MENUS_PATH = "Menus/SubMenus/";

    /// <summary>
    /// Delay passed to objectShredder for each outgoing submenu.
    /// </summary>
    const float TIME_TO_DELETE_OLD_SUB_MENU_DELAY = 0.5f;

    /// <summary>
    /// Indexes into pSubMenus. SUB_IDX_NONE means both "no active menu" and "no pending request".
    /// </summary>
    public const  int SUB_IDX_NONE      = -1;
    public const  int SUB_IDX_MAIN_MENU = 0;
    public const  int SUB_IDX_OPTIONS   = 1;
    public const  int SUB_IDX_GAME_OVER = 2;
    public const  int SUB_IDX_VICTORY   = 3;
    public const  int SUB_IDX_TUTORIAL  = 4;
    public const  int SUB_IDX_PAUSE     = 5;
    public const  int SUB_IDX_LEVEL_SELECT = 6;
    public const  int SUB_IDX_SHOP      = 7;
#endregion

#region PRIVATE_STATIC
    /// <summary>
    /// Returned by GetInstance; it holds whichever instance ran Awake last.
    /// </summary>
    private static clMenuManager instance;
#endregion

#region PUBLIC_REF
    public enum STATE
    {
        NOT_INITIALIZED,
        INITIALIZE,
        IDLE,
        TRANSITION_OUT,
        TRANSITION_IN,
        OFFLINE,
        WAITING
    };
    [HideInInspector] public STATE pCurrentState;
    [HideInInspector] public int initializationMenuIndex;

    /// <summary>
    /// Prefab names appended to cPREFAB_SUB_MENUS_PATH; a requested index must be a valid position
    /// in this array.
    /// </summary>
    [HideInInspector] public string[] pSubMenus;
    /// <summary>
    /// previousSubMenuIndex changes only when a menu is transitioned out, so NTF_GO_PREVIOUS
    /// returns to the menu shown before the current one.
    /// </summary>
    [HideInInspector] public int activeSubMenuIndex, previousSubMenuIndex;
    [HideInInspector] public clSubMenu pSubMenu;

    public GameObject SubMenuShadowPrefab;

    [HideInInspector] public clPopupManager pPopupManager;

    public Camera pMenuCameraObject;
#endregion

#region PRIVATE_REF
    /// <summary>
    /// Pending menu index, consumed in IDLE and TRANSITION_IN; the last request made before Update
    /// runs wins.
    /// </summary>
    private int requestedMenuIndexBuffer;
    private bool requestedClearMenus;
    private bool requestedDisableMenuCamera;
    private float cameraDisableRequestElapsedTime;
    private stIdleStateTasks idleTasks;
    #endregion
    public struct stIdleStateTasks
    {
        public float elapsedTime;

        public void ResetSystem()
        {
            elapsedTime = 0;
        }
    }

#region STATIC_METHODS
    public static clMenuManager GetInstance()
    {
        return instance;
    }
#endregion

#region MONO_BEHAVIOUR
    void Awake()
    {
        // These notification names match the public NTF_ methods below.
        clNotificationCenter.AddObserver(this, "NTF_GO_PREVIOUS");
        clNotificationCenter.AddObserver(this, "NTF_GO_MAIN_MENU");
        clNotificationCenter.AddObserver(this, "NTF_CLEAR_ALL_MENUS");
        clNotificationCenter.AddObserver(this, "NTF_RATE_RESULT");

        // Created in Awake because Update calls objectShredder.Process every frame, starting with
        // the first.
        objectShredder = new clObjectShredder();

        instance = this;
    }

    public clObjectShredder objectShredder;
#endregion

#region METODS
    //--------------------------------------------------------------------
    public void Initialize()
    {
        if(pPopupManager == null)
        {
            Debug.Log("ERROR: PopupManager not assigned!");
        }

        // Missing entries are only logged, and a null name would still be concatenated into a path
        // when that index is requested.
        for(int i = 0; i < pSubMenus.Length; i++)
        {
            if(pSubMenus[i] == null)
            {
                Debug.Log("ERROR: Sub menu not assigned. Check the submenus array on the MenuManager prefab.");
            }
        }

        pCurrentState = STATE.INITIALIZE;
    }
    //--------------------------------------------------------------------
    void Start()
    {
		// NOT_INITIALIZED matches no case in Update, so until Initialize is called the manager
		// only runs objectShredder.
		pCurrentState = STATE.NOT_INITIALIZED;
    }	
    //--------------------------------------------------------------------
	void Update () 
    {
        switch(pCurrentState)
        {
            case STATE.INITIALIZE:
            {
                // pPopupManager must be assigned here, or this call throws; Initialize only logs
                // its absence.
                pPopupManager.Initialize();

                requestedClearMenus = false;
                activeSubMenuIndex = SUB_IDX_NONE;
                previousSubMenuIndex = SUB_IDX_NONE;

                requestedDisableMenuCamera = false;
                cameraDisableRequestElapsedTime = 0;

                idleTasks.ResetSystem();

                // Only queues the first menu. IDLE loads it on a later frame, because this frame's
                // switch has already been chosen.
                RequestMenuIndex(initializationMenuIndex);
                pCurrentState = STATE.IDLE;
            } break;
            
            case STATE.TRANSITION_IN:
            {
                // The index is committed only after a prefab was instantiated, so
                // activeSubMenuIndex never names a menu that failed to instantiate.
                activeSubMenuIndex = requestedMenuIndexBuffer;
                requestedMenuIndexBuffer = SUB_IDX_NONE;
                pCurrentState = STATE.IDLE;
            } break;
            
            case STATE.TRANSITION_OUT:
            {
                // A clear request skips loading: the old submenu is shredded and the manager waits
                // OFFLINE until the next RequestMenuIndex.
                if(requestedClearMenus)
                {
                    requestedClearMenus = false;
                    previousSubMenuIndex = activeSubMenuIndex;
                    activeSubMenuIndex = SUB_IDX_NONE;

                    if(pSubMenu != null)
                        objectShredder.RegisterForDestruction(pSubMenu.gameObject.name, pSubMenu.gameObject, TIME_TO_DELETE_OLD_SUB_MENU_DELAY, true);
                    pSubMenu = null;

                    pCurrentState = STATE.OFFLINE;
                }
                else
                {
                    previousSubMenuIndex = activeSubMenuIndex;

                    // pSubMenu is already null when a failed load is retried.
                    if(pSubMenu != null)
                        objectShredder.RegisterForDestruction(pSubMenu.gameObject.name, pSubMenu.gameObject, TIME_TO_DELETE_OLD_SUB_MENU_DELAY, true);
                    pSubMenu = null;
                    
                    // requestedMenuIndexBuffer must be a valid pSubMenus index here.
                    string prefabPath = cPREFAB_SUB_MENUS_PATH + pSubMenus[requestedMenuIndexBuffer];
                    GameObject subMenuPrefab = Resources.Load(prefabPath) as GameObject;
                    GameObject subMenuInstance = subMenuPrefab != null ? Instantiate(subMenuPrefab) : null;
                    
                    if(subMenuInstance != null)
                    {
                        objectShredder.DoRescueTextures(subMenuInstance.transform );

                        pSubMenu = subMenuInstance.GetComponent<clSubMenu>();
                        if(pSubMenu == null)
                        {
                            Debug.Log("ERROR: unable to retrieve submenu component class: " + subMenuInstance);
                        }
                        else
                        {
                            pSubMenu.SpringInComponents();
                            pSubMenu.RegisterObservers();
                        }
                        
                        subMenuInstance.transform.parent = this.gameObject.transform;
                    }
                    else
                    {
                        Debug.Log("Unable to transition in requested sub menu with index: " + requestedMenuIndexBuffer);
                        // Returning while still in TRANSITION_OUT retries the load every frame,
                        // and objectShredder.Process is skipped on those frames.
                        return;
                    }

                    pCurrentState = STATE.TRANSITION_IN;
                }
            } break;
            
            case STATE.IDLE:
            {
                // A clear request takes priority over a pending menu index.
                if(requestedClearMenus)
                {
                    //si tenemos algun submenu activo
                    if(activeSubMenuIndex != SUB_IDX_NONE)
                    {   
                        if(pSubMenu != null)
                        {
                            pSubMenu.SpringOutComponents();
                            pSubMenu.UnRegisterObservers();
                        }
                        else
                        {
                            Debug.Log("Request to clear menu has failed beacuse there is no submenu object instantiated!");
                        }

                        pCurrentState = STATE.TRANSITION_OUT;
                    }
                    else
                    {
                        // No menu is shown, so the clear request is dropped and the manager stays
                        // IDLE.
                        requestedClearMenus = false;
                    }
                }
                else if(requestedMenuIndexBuffer != SUB_IDX_NONE)
                {
                    if(requestedMenuIndexBuffer != activeSubMenuIndex)
                    {
                        //instantiate the requested menu
                        if(activeSubMenuIndex == SUB_IDX_NONE)
                        {
                            // With no active menu there is nothing to spring out, so the new menu
                            // loads at once and TRANSITION_OUT is skipped.
                            string prefabPath = cPREFAB_SUB_MENUS_PATH + pSubMenus[requestedMenuIndexBuffer];
                            GameObject subMenuPrefab = Resources.Load(prefabPath) as GameObject;
                            GameObject subMenuInstance = subMenuPrefab != null ? Instantiate(subMenuPrefab) : null;
                            
                            if(subMenuInstance != null)
                            {
                                objectShredder.DoRescueTextures(subMenuInstance.transform );

                                pSubMenu = subMenuInstance.GetComponent<clSubMenu>();

                                subMenuInstance.transform.parent = this.gameObject.transform;
                            }
                            else
                            {
                                Debug.Log("Unable to instantiate requested sub menu with index: " + requestedMenuIndexBuffer);
                                return;
                            }
                            
                            if(pSubMenu != null)
                            {
                                pSubMenu.SpringInComponents();
                                pSubMenu.RegisterObservers();
                            }
                            else
                            {
                                Debug.Log("Unable to retrieve subMenu component from subMenu prefab: " + subMenuInstance.name);
                            }

                            pCurrentState = STATE.TRANSITION_IN;
                        }
                        else
                        {
                            // The active menu springs out first; its removal and the new load
                            // happen on the next frame in TRANSITION_OUT.
                            if(pSubMenu != null)
                            {
                                pSubMenu.SpringOutComponents();
                                pSubMenu.UnRegisterObservers();
                            }
                            else
                            {
                                Debug.Log("ERROR: failed to transition out the current subMenu because it's null!");
                            }

                            pCurrentState = STATE.TRANSITION_OUT;
                        }
                    }
                    else
                    {    
                        //do noting since it's the same menu, just clear the index buffer
                        requestedMenuIndexBuffer = SUB_IDX_NONE;
                    }
                }
                else
                {
                    CheckIdleTasks();
                }
            } break;
            
            case STATE.OFFLINE:
            {
                //do nothing
            } break;
        }

        // Runs every frame in every state, except on frames where a failed load returned early.
        objectShredder.Process();
    } 
    //--------------------------------------------------------------------
    private void CheckIdleTasks()
    {
        // Adds up the time spent in IDLE in idleTasks, which INITIALIZE resets.
        idleTasks.elapsedTime += Time.deltaTime;

        if(idleTasks.elapsedTime < 1)
        {
            return;
        }
    }
    //--------------------------------------------------------------------
    public bool IsMenuIdle()
    {
        // True whenever no transition is under way; NOT_INITIALIZED, INITIALIZE, both transitions
        // and WAITING return false.
        return pCurrentState == STATE.IDLE || pCurrentState == STATE.OFFLINE;
    }
    //--------------------------------------------------------------------
    public void RequestMenuIndex(int menuIdx)
    {
        // Leaving OFFLINE is required, because the OFFLINE case ignores all requests.
        if(pCurrentState == STATE.OFFLINE)
        {
            pCurrentState = STATE.IDLE;
        }

        requestedDisableMenuCamera = false;
        // A new index request cancels any pending clear.
        requestedClearMenus = false;
        requestedMenuIndexBuffer = menuIdx;
    }
    //--------------------------------------------------------------------
    public void RequestClearMenu()
    {
        // Acted on only in IDLE; if it is set while OFFLINE, it stays set until the next
        // RequestMenuIndex clears it.
        requestedClearMenus = true;
    }
    //--------------------------------------------------------------------
    public void RequestEnableMenuCamera()
    {
    }
    //--------------------------------------------------------------------
    public void RequestDisableMenuCamera()
    {
    }
#endregion

#region NTF_OBSERVERS
    public void NTF_GO_MAIN_MENU()
    {
        RequestMenuIndex(SUB_IDX_MAIN_MENU);
    }
    //------------------------------------------------------------------------
    public void NTF_GO_PREVIOUS()
    {
        // If no menu has been transitioned out yet, previousSubMenuIndex is SUB_IDX_NONE, the
        // buffer stays empty, and nothing changes.
        RequestMenuIndex(previousSubMenuIndex);
    }
    //------------------------------------------------------------------------
	public void NTF_RATE_RESULT(clNotification n)
    {
        // The payload must hold a boxed int for this unboxing cast, and the switch ignores any
        // value other than 0, 1 and 2.
        int result = (int)n.pData["result"];
        
        switch(result)
        {
            case 0: clGameRefs.pGameManager.mUserFeedBack( "0" ); break; 
            case 1: clGameRefs.pGameManager.mUserFeedBack( "1" ); break; 
            case 2: clGameRefs.pGameManager.mUserFeedBack( "2" ); break; 
        }
    }
    //------------------------------------------------------------------------
    public void objcTelbetorInterstitielLoaded(string msg )
    {
        // Pauses the game only when a game manager exists, the game is not already paused, and it
        // is running.
        if( clGameRefs.pGameManager != null && clGameData.pPaused == false && clGameData.pGame.pRunning == true )
        {
            clGameRefs.pGameManager.mSetPause(true);
        }
    }
#endregion
}
