/*
 * Creates, tracks and dismisses popups loaded from Resources, with one prefab name per type index
 * in pPopupDefinitions. Each Request method takes a new id, instantiates and configures a clPopup,
 * wires its buttons to fixed notification names, lists it in popupList, and returns the id, or -1
 * if the popup could not be created. Every popup posts the same button notifications, so each
 * handler reads the popup id from the notification data, posts that popup's own result
 * notification with a result code, and then destroys the popup. Initialize must run before any
 * request, because it creates popupList and registers the button observers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class clPopupManager : MonoBehaviour
{
    public const string cPREFAB_POPUP_PATH = "Menus/Popups/";
    const float POPUP_DEFAULT_START_Z_ORDER = -5;

#region CONSTS
    /// <summary>
    /// Key of the result code in the data posted to a popup's result notification.
    /// </summary>
    public const string HASH_RESULT = "result";

    /// <summary>
    /// Shared by all popups; the popup id travels in the notification data.
    /// </summary>
    private const string NTF_BTN_CANCEL    = "NTF_POPUP_BTN_PRESSED_SELF_CANCEL";
    private const string NTF_BTN_A         = "NTF_POPUP_BTN_PRESSED_A";
    private const string NTF_BTN_B         = "NTF_POPUP_BTN_PRESSED_B";
    private const string NTF_BTN_C         = "NTF_POPUP_BTN_PRESSED_C";
    private const string NTF_BTN_D         = "NTF_POPUP_BTN_PRESSED_D";

    public const int POPUP_ID_OK_A         = 0;
    public const int POPUP_ID_YES_NO_A     = 1;
    public const int POPUP_ID_YES_NO_CANCEL_A     = 2;
    public const int POPUP_ID_NO_BUTTONS          = 3;
    public const int POPUP_ID_OK_PITCH    = 4;
    public const int POPUP_ID_NO_BUTTONS_SPINNER  = 5;
    public const int POPUP_ID_UNLOCK_CHAR         = 6;
    public const int POPUP_ID_EARNED_STARS        = 7;
    public const int POPUP_ID_JUST_SPINNER        = 8;

    /// <summary>
    /// Self-cancel uses 333 so that it cannot collide with the button codes 0 to 3.
    /// </summary>
    public const int RESULT_BTN_SELF_CANCEL       = 333;
    public const int RESULT_BTN_A                 = 0;
    public const int RESULT_BTN_B                 = 1;
    public const int RESULT_BTN_C                 = 2;
    public const int RESULT_BTN_D                 = 3;
#endregion

#region PUBLIC_REF
    //----------------------------------------------------
    [HideInInspector] public string[] pPopupDefinitions;
    public clFadeShadow pShadowPrefab;
#endregion

#region PRIVATE_REF
    //----------------------------------------------------
    private List<clPopup> popupList;
    /// <summary>
    /// Incremented before each instantiation attempt, so ids start at 1 and a failed request still
    /// uses up an id.
    /// </summary>
    private int popupGUID_Generator;
#endregion

#region METHODS
    //------------------------------------------------------------------------
    public void Initialize()
    {
        // Ids restart from 1 after every Initialize.
        popupGUID_Generator = 0;
        popupList = new List<clPopup>();

        for(int i = 0; i < pPopupDefinitions.Length; i++)
        {
            if(pPopupDefinitions[i] == null)
            {
                Debug.Log("ERROR: Null PopUp Definition found on clPopupManager at index: " + i);
            }
        }
        
        //Register observers
        clNotificationCenter.AddObserver(this, NTF_BTN_CANCEL);
        clNotificationCenter.AddObserver(this, NTF_BTN_A);
        clNotificationCenter.AddObserver(this, NTF_BTN_B);
        clNotificationCenter.AddObserver(this, NTF_BTN_C);
        clNotificationCenter.AddObserver(this, NTF_BTN_D);
    }
    //------------------------------------------------------------------------
    private float GetNewPopupZOrder()
    {
        // Returns the zOrder of the last listed popup below -5, or -5 when there is none.
        // InstantiatePopupPrefab subtracts 1 before calling SetZorder, so with an empty list a new
        // popup gets -6.
        float minZorder = POPUP_DEFAULT_START_Z_ORDER;
        
        foreach(clPopup pop in popupList)
        {
            if(pop.zOrder < POPUP_DEFAULT_START_Z_ORDER)
            {
                minZorder = pop.zOrder;
            }
        }

        return minZorder;
    }
    //------------------------------------------------------------------------
    private bool InstantiatePopupPrefab(int typeID, ref clPopup popupScript)
    {
        // typeID must be a valid index into pPopupDefinitions.
        string prefabPath = cPREFAB_POPUP_PATH + pPopupDefinitions[typeID];
        GameObject popupPrefab = Resources.Load(prefabPath) as GameObject;
        GameObject popupInstance = popupPrefab != null ? Instantiate(popupPrefab) : null;
        if(popupInstance == null)
        {
            Debug.Log("ERROR: Unable to instantiate requested popup of type index: " + typeID);
        }
        else
        {
            // A clMenuManager must have run Awake before this, because the result of GetInstance
            // is dereferenced.
            clMenuManager.GetInstance().RequestEnableMenuCamera();
            
            popupInstance.transform.parent = transform;
            popupScript = popupInstance.GetComponent<clPopup>();
            if(popupScript == null)
            {
                Debug.Log("ERROR: Unable to get popup component out of prefab instance: " + popupInstance);
                // The instance is destroyed so that no popup without a clPopup component stays in
                // the scene; the method then returns false, with popupScript left null.
                Destroy(popupInstance);
            }
            else
            {
                float zOrder = GetNewPopupZOrder() - 1;
                popupScript.SetZorder( zOrder );
                
                return true;
            }
        }
        return false;
    }
    //------------------------------------------------------------------------
    private bool RemovePopupInstance(clPopup instance)
    {
        // Cleanup and destruction happen only for popups still in the list, so removing the same
        // popup a second time just logs a warning.
        bool result = popupList.Remove(instance);
        if(result)
        {
            instance.Cleanup();
            instance.gameObject.transform.parent = null;
            DestroyObject(instance.gameObject);
        }
        else
        {
            Debug.Log("WARNING: popup was not found in popup list! Instance not destroyed...");
        }
        return result;
    }
    //------------------------------------------------------------------------
    private bool RemovePopupByID(int targetID)
    {
        // Returns false when no listed popup has this id.
        clPopup instance = GetPopupInstanceByID(targetID);
        if(instance != null)
        {
            return RemovePopupInstance(instance);
        }

        return false;
    }
#endregion

#region NTF_OBSERVERS
    public void NTF_POPUP_BTN_PRESSED_SELF_CANCEL(clNotification notification)
    {
        // Convert.ToInt32 turns the stored value into the popup id; an id with no matching popup
        // is only logged.
        int tag = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup pop = GetPopupInstanceByID(tag);
        if( pop == null)
        {
            Debug.Log("WARNING: Notification for btn SELF CANCEL press on popup that was not found. id = " + tag);
            return;
        }
        
        // The result is posted before the popup is removed, and only if the popup was given a
        // non-empty result notification name; the popup is removed either way.
        Hashtable data = new Hashtable();
        data.Add(HASH_RESULT, RESULT_BTN_SELF_CANCEL);
        if(string.IsNullOrEmpty(pop.resultNotificationName) == false)
        {
            clNotificationCenter.PostNotification(this, pop.resultNotificationName, data);
        }
        
        RemovePopupInstance(pop);
    }
    //------------------------------------------------------------------------
    public void NTF_POPUP_BTN_PRESSED_A(clNotification notification)
    {
        // Same flow as the self-cancel handler, reporting RESULT_BTN_A.
        int tag = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup pop = GetPopupInstanceByID(tag);
        if( pop == null)
        {
            Debug.Log("WARNING: Notification for btn A press on popup that was not found. id = " + tag);
            return;
        }
        
        Hashtable data = new Hashtable();
        data.Add(HASH_RESULT, RESULT_BTN_A);
        if(string.IsNullOrEmpty(pop.resultNotificationName) == false)
        {
            clNotificationCenter.PostNotification(this, pop.resultNotificationName, data);
        }
        
        RemovePopupInstance(pop);
    }
    //------------------------------------------------------------------------
    public void NTF_POPUP_BTN_PRESSED_B(clNotification notification)
    {
        // Same flow, reporting RESULT_BTN_B.
        int tag = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup pop = GetPopupInstanceByID(tag);
        if( pop == null)
        {
            Debug.Log("WARNING: Notification for btn B press on popup that was not found. id = " + tag);
            return;
        }
        
        Hashtable data = new Hashtable();
        data.Add(HASH_RESULT, RESULT_BTN_B);

        if(string.IsNullOrEmpty(pop.resultNotificationName) == false)
        {
            clNotificationCenter.PostNotification(this, pop.resultNotificationName, data);
        }

        RemovePopupInstance(pop);
    }
    //------------------------------------------------------------------------
    public void NTF_POPUP_BTN_PRESSED_C(clNotification notification)
    {
        // Same flow, reporting RESULT_BTN_C.
        int tag = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup pop = GetPopupInstanceByID(tag);
        if( pop == null)
        {
            Debug.Log("WARNING: Notification for btn C press on popup that was not found. id = " + tag);
            return;
        }
        
        Hashtable data = new Hashtable();
        data.Add(HASH_RESULT, RESULT_BTN_C);
        if(string.IsNullOrEmpty(pop.resultNotificationName) == false)
        {
            clNotificationCenter.PostNotification(this, pop.resultNotificationName, data);
        }
        
        RemovePopupInstance(pop);
    }
    //------------------------------------------------------------------------
    public void NTF_POPUP_BTN_PRESSED_D(clNotification notification)
    {
        // Same flow, reporting RESULT_BTN_D; only coin-pack popups wire this button.
        int tag = Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup pop = GetPopupInstanceByID(tag);
        if( pop == null)
        {
            Debug.Log("WARNING: Notification for btn D press on popup that was not found. id = " + tag);
            return;
        }
        
        Hashtable data = new Hashtable();
        data.Add(HASH_RESULT, RESULT_BTN_D);
        if(string.IsNullOrEmpty(pop.resultNotificationName) == false)
        {
            clNotificationCenter.PostNotification(this, pop.resultNotificationName, data);
        }
        
        RemovePopupInstance(pop);
    }
#endregion

#region INTERFACE
    //------------------------------------------------------------------------
    public clPopup GetPopupInstanceByID(int id)
    {
        // Linear search in creation order; ids are unique while the counter only increases.
        foreach(clPopup pop in popupList)
        {
            if(pop.popupID == id)
            {
                return pop;
            }
        }
        return null;
    }
    //------------------------------------------------------------------------
    public int RequestPopupOK(int typeID, string caption, string message, string btnText, string resultNotification = "")
    {
        // The popup is added to the list only after full setup, so a request that returns -1
        // leaves nothing to dismiss.
        popupGUID_Generator++;
        
        clPopup popInstance = null;
        if(false == InstantiatePopupPrefab(typeID, ref popInstance) )
        {
            return -1;
        }
        
        popInstance.managerRef = this;
        popInstance.popupType = typeID;
        popInstance.popupID = popupGUID_Generator;
        popInstance.resultNotificationName = resultNotification;
        // Only RequestPopupNoButtons takes its auto-dismiss settings from arguments; the popups
        // with buttons always turn auto-dismiss off.
        popInstance.autoDismiss = false;
        popInstance.autoDismissTime = 0;
        popInstance.autoDismissElapsedTime = 0;

        popInstance.SetCaption(caption);
        popInstance.SetMessage(message);
        popInstance.SetButtonAText(btnText);
        // Button A reports through the shared NTF_BTN_A name, and the handler then finds this
        // popup by its id.
        popInstance.SetButtonANotification(NTF_BTN_A);

        popInstance.AttachShadow();
        
        popupList.Add(popInstance);
        
        return popupGUID_Generator;
    }
    //------------------------------------------------------------------------
    public int RequestPopupYesNo(int typeID, string caption, string message, string btnAText, string btnBText, string resultNotification)
    {
        // Same setup as RequestPopupOK plus a second button reporting RESULT_BTN_B; here
        // resultNotification has no default.
        popupGUID_Generator++;
        
        clPopup popInstance = null;
        if(false == InstantiatePopupPrefab(typeID, ref popInstance) )
        {
            return -1;
        }
        
        popInstance.managerRef = this;
        popInstance.popupType = typeID;
        popInstance.popupID = popupGUID_Generator;
        popInstance.resultNotificationName = resultNotification;
        popInstance.autoDismiss = false;
        popInstance.autoDismissTime = 0;
        popInstance.autoDismissElapsedTime = 0;
        
        popInstance.SetCaption(caption);
        popInstance.SetMessage(message);
        popInstance.SetButtonAText(btnAText);
        popInstance.SetButtonANotification(NTF_BTN_A);
        popInstance.SetButtonBText(btnBText);
        popInstance.SetButtonBNotification(NTF_BTN_B);

        popInstance.AttachShadow();
        
        popupList.Add(popInstance);
        
        return popupGUID_Generator;
    }
    //------------------------------------------------------------------------
    public int RequestPopupYesNoCancel(int typeID, string caption, string message, string btnAText, string btnBText,string btnCText, string resultNotification)
    {
        // Adds a third button, which reports RESULT_BTN_C.
        popupGUID_Generator++;
        
        clPopup popInstance = null;
        if(false == InstantiatePopupPrefab(typeID, ref popInstance) )
        {
            return -1;
        }
        
        popInstance.managerRef = this;
        popInstance.popupType = typeID;
        popInstance.popupID = popupGUID_Generator;
        popInstance.resultNotificationName = resultNotification;
        popInstance.autoDismiss = false;
        popInstance.autoDismissTime = 0;
        popInstance.autoDismissElapsedTime = 0;
        
        popInstance.SetCaption(caption);
        popInstance.SetMessage(message);
        popInstance.SetButtonAText(btnAText);
        popInstance.SetButtonANotification(NTF_BTN_A);
        popInstance.SetButtonBText(btnBText);
        popInstance.SetButtonBNotification(NTF_BTN_B);
        popInstance.SetButtonCText(btnCText);
        popInstance.SetButtonCNotification(NTF_BTN_C);

        popInstance.AttachShadow();
        
        popupList.Add(popInstance);
        
        return popupGUID_Generator;
    }
    //------------------------------------------------------------------------
    public int RequestPopupCoinPacks(int typeID, string resultNotification)
    {
        // Sets no caption, message or button text, so those stay as they are in the prefab. This
        // is the only request that wires button D and self-cancel.
        popupGUID_Generator++;
        
        clPopup popInstance = null;
        if(false == InstantiatePopupPrefab(typeID, ref popInstance) )
        {
            return -1;
        }
        
        popInstance.managerRef = this;
        popInstance.popupType = typeID;
        popInstance.popupID = popupGUID_Generator;
        popInstance.resultNotificationName = resultNotification;
        popInstance.autoDismiss = false;
        popInstance.autoDismissTime = 0;
        popInstance.autoDismissElapsedTime = 0;
        
        popInstance.SetButtonANotification(NTF_BTN_A);
        popInstance.SetButtonBNotification(NTF_BTN_B);
        popInstance.SetButtonCNotification(NTF_BTN_C);
        popInstance.SetButtonDNotification(NTF_BTN_D);
        popInstance.SetButtonSelfCancelNotification(NTF_BTN_CANCEL);

        popInstance.AttachShadow();
        
        popupList.Add(popInstance);
        
        return popupGUID_Generator;
    }
    //------------------------------------------------------------------------
    public int RequestPopupNoButtons(int typeID, string caption, string message, string resultNotification = "", bool autoDismiss = false, float autoDismissAfterElapsedTime = 0)
    {
        // autoDismissAfterElapsedTime is stored as autoDismissTime with its timer at 0. This
        // request wires no button notifications.
        popupGUID_Generator++;

        clPopup popInstance = null;
        if(false == InstantiatePopupPrefab(typeID, ref popInstance) )
        {
            return -1;
        }
        
        popInstance.managerRef = this;
        popInstance.popupType = typeID;
        popInstance.popupID = popupGUID_Generator;
        popInstance.resultNotificationName = resultNotification;
        popInstance.autoDismiss = autoDismiss;
        popInstance.autoDismissTime = autoDismissAfterElapsedTime;
        popInstance.autoDismissElapsedTime = 0;
        
        popInstance.SetCaption(caption);
        popInstance.SetMessage(message);
        
        popInstance.AttachShadow();
        
        popupList.Add(popInstance);
        
        return popupGUID_Generator;
    }
    //------------------------------------------------------------------------
    public bool RequestDismissPopUp(int theID)
    {
        // Dismissing removes the popup without posting its result notification.
        clPopup instance = GetPopupInstanceByID(theID);
        if(instance == null)
        {
            Debug.Log("WARNING: Attempt to dismiss inexistent popup with id: " + theID);
            return false;
        }
        
        return RemovePopupInstance(instance);
    }
#endregion
}
