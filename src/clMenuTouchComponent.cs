using UnityEngine;
using System.Collections;

/// <summary>
/// Makes a menu object touchable: a touch that lifts on its collider posts touchNotification,
/// carrying touchNotificationHash and touchNotificationHash2 under HASHTABLE_STR and
/// HASHTABLE_STR2.
/// </summary>
public class clMenuTouchComponent : MonoBehaviour
{
    public const string HASHTABLE_STR  = "hash";
    public const string HASHTABLE_STR2 = "hash2";

    public string touchNotification;
    public string touchNotificationHash = string.Empty;
    public string touchNotificationHash2 = string.Empty;

    public bool inputEnabled = true;

    //------------------------------------------------------------------------
    public void SetInputEnabled(bool state)
    {
        inputEnabled = state;
    }
    //------------------------------------------------------------------------
    void OnMouseUpAsButton()
    {
        if (!inputEnabled)
            return;

        Hashtable data = new Hashtable();
        data.Add(HASHTABLE_STR, touchNotificationHash);
        data.Add(HASHTABLE_STR2, touchNotificationHash2);
        clNotificationCenter.PostNotification(this, touchNotification, data);
    }
}
