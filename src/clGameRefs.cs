/*
 * Holds static references through which scripts reach each other's managers and scene objects.
 * Each field is null until some script assigns it, as clMainCamera does for pMainCamera in its
 * Awake.
 */
using UnityEngine;

public class clGameRefs
{
    public static clGenericHolder<clMainCamera> pMainCamera;
    public static clGenericHolder<clMenuCamera> pMenuCamera;
    public static clGenericHolder<clMenuManager> pMenuManager;
    public static clLoader pLoader;
    public static clSoundManager pSoundManager;
    public static clProfileManager pProfileManager;
    public static clIAPManager pIAPManager;
    public static clGameManager pGameManager;
    public static clAssetManager pAssetManager;
    public static clPatternManager pPatternManager;
    public static clAdManager pAdManager;
    public static clGenericHolder<clPlayfield> pPlayfield;
    public static clGenericHolder<clSceneManager> pSceneManager;

    public static clGenericHolder<clHUD> pHUD;
    public static clGenericHolder<clPlayer> pPlayer;
}
