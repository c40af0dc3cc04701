/*
 * Holds one popup's text meshes and touch buttons and lets the popup manager fill them. Setters
 * write text and button notifications, and every button's touchNotificationHash is tagged with
 * popupID so a press can be matched to this popup. managerRef must be set before AttachShadow or
 * an auto-dismiss, since both call into it. Cleanup asks the shadow that AttachShadow created to
 * fade out.
 */
using UnityEngine;

/// <summary>
/// One popup on screen: caption, message and up to four buttons plus a self cancel button, each
/// posting its notification with this popup's id. An auto-dismissed popup closes itself once its
/// time has run.
/// </summary>
public class clPopup : MonoBehaviour
{
    public TextMesh txtCaption;
    public TextMesh txtMessage;
    public TextMesh txtButtonA;
    public TextMesh txtButtonB;
    public TextMesh txtButtonC;

    public clMenuTouchComponent btnA;
    public clMenuTouchComponent btnB;
    public clMenuTouchComponent btnC;
    public clMenuTouchComponent btnD;
    public clMenuTouchComponent btnSelfCancel;

    [HideInInspector] public clPopupManager managerRef;
    [HideInInspector] public int popupType;
    [HideInInspector] public int popupID;
    [HideInInspector] public string resultNotificationName;
    [HideInInspector] public bool autoDismiss;
    [HideInInspector] public float autoDismissTime;
    [HideInInspector] public float autoDismissElapsedTime;
    [HideInInspector] public float zOrder;

    private clFadeShadow shadowInstance;

    //------------------------------------------------------------------------
    public void SetZorder(float z)
    {
        zOrder = z;
        // Only z changes; x and y keep their current values.
        transform.position = new Vector3(transform.position.x, transform.position.y, z);
    }
    //------------------------------------------------------------------------
    public void AttachShadow()
    {
        // Half a step behind the popup, so it covers the popups and menus further back.
        GameObject instance = (GameObject)Instantiate(managerRef.pShadowPrefab.gameObject);
        instance.transform.position = new Vector3(instance.transform.position.x, instance.transform.position.y, zOrder + 0.5f);
        shadowInstance = instance.GetComponent<clFadeShadow>();
    }
    //------------------------------------------------------------------------
    public virtual void Cleanup()
    {
        // There is no shadow when AttachShadow was never called. Derived popups can override
        // Cleanup.
        if (shadowInstance != null)
        {
            shadowInstance.RequestfadeOut();
        }
    }
    //------------------------------------------------------------------------
    public void SetCaption(string text) { SetText(txtCaption, text); }
    public void SetMessage(string text) { SetText(txtMessage, text); }
    public void SetButtonAText(string text) { SetText(txtButtonA, text); }
    public void SetButtonBText(string text) { SetText(txtButtonB, text); }
    public void SetButtonCText(string text) { SetText(txtButtonC, text); }

    public void SetButtonANotification(string notification) { SetNotification(btnA, notification); }
    public void SetButtonBNotification(string notification) { SetNotification(btnB, notification); }
    public void SetButtonCNotification(string notification) { SetNotification(btnC, notification); }
    public void SetButtonDNotification(string notification) { SetNotification(btnD, notification); }
    public void SetButtonSelfCancelNotification(string notification) { SetNotification(btnSelfCancel, notification); }

    //------------------------------------------------------------------------
    private void SetText(TextMesh target, string text)
    {
        if (target != null)
            target.text = text;
    }
    //------------------------------------------------------------------------
    private void SetNotification(clMenuTouchComponent button, string notification)
    {
        // A button the popup lacks is null and is skipped, so the same setters work on popups with
        // fewer buttons.
        if (button == null)
            return;

        button.touchNotification = notification;
        // Every button of a popup gets the same hash, its popupID as text, so id 3 gives "3". Only
        // the notification tells one button from another.
        button.touchNotificationHash = popupID.ToString();
    }
    //------------------------------------------------------------------------
    protected virtual void Update()
    {
        if (!autoDismiss)
            return;

        // This counts scaled time, so with Time.timeScale at 0 the popup does not dismiss itself.
        autoDismissElapsedTime += Time.deltaTime;
        if (autoDismissElapsedTime >= autoDismissTime)
        {
            // autoDismiss is cleared before the request, so the dismissal is asked for once even
            // if the popup stays alive for further frames.
            autoDismiss = false;
            managerRef.RequestDismissPopUp(popupID);
        }
    }
}
