using UnityEngine;

/// <summary>
/// The unlocked-ball popup: its OK button stays hidden until the showcase animation reaches its
/// activate event.
/// </summary>
public class clPopupFunnyUnlock : clPopup
{
    public GameObject okBtnPivot;

    //------------------------------------------------------------------------
    void Start()
    {
        okBtnPivot.SetActive(false);
    }
    //------------------------------------------------------------------------
    public void Enable_Ok_Btn()
    {
        okBtnPivot.SetActive(true);
    }
}
