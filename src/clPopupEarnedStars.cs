using UnityEngine;

/// <summary>
/// The earned-stars popup: shows the amount that its requester set in rewardAmount just before.
/// </summary>
public class clPopupEarnedStars : clPopup
{
    public static int rewardAmount;

    public TextMesh txtAmount;

    //------------------------------------------------------------------------
    void Start()
    {
        txtAmount.text = "+" + rewardAmount;
    }
}
