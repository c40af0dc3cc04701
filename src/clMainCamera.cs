/*
 * Sets up the main camera: it registers itself in clGameRefs during Awake, computes its visible
 * area in world units during Start, and applies quality and image-effect settings on request.
 * Other scripts read pViewSize to place objects and to retire them, so its values are only
 * meaningful after Start has run.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class clMainCamera: MonoBehaviour
{
    public struct stViewSize
    {
        public float pWidth;
        public float pHeight;

        public void mSetCurrent(float aOrthographicSize, float aAspectRatio)
        {
            // Example: an orthographic size of 5 and an aspect of 1.6 give a height of 10 and a
            // width of 16.
            pHeight = 2.0f * aOrthographicSize;
            pWidth = pHeight * aAspectRatio;
        }
    }

    public struct stAperture
    {
        public float pFront;
        public float pBack;
    }

    private readonly Vector3 cDEFAULT_POS = new Vector3(0.0f, 0.0f, -10.0f);

    private bool pEnabled;
    private Transform pTransform;
    private Camera pCamera;
    private float pOffsetX;
    private float pScaleHeight;
    private int pChangeColorIdx;

    [HideInInspector]
    public stViewSize pViewSize;
    [HideInInspector]
    public stAperture pAperture;
    [HideInInspector]
    public float pAR = 0.0f;


    /// <summary>
    /// Switches motion blur and bloom on this object on or off together and stores the choice in
    /// the profile.
    /// </summary>
    private void mSetFilters(bool aEnabled)
    {
        MotionBlur lMotionBlur = GetComponent<MotionBlur>();
        BloomOptimized lBloomOp = GetComponent<BloomOptimized>();
        lMotionBlur.enabled = aEnabled;
        lBloomOp.enabled = aEnabled;

        clGameRefs.pProfileManager.mSetPrefsFX(aEnabled);
    }

    public void mApplyQualitySettings()
    {
        clGameData.pQuality = clGameData.enGameQuality.High;
        Application.targetFrameRate = clGameDefs.cTARGET_FRAME_RATE;
        // Selects quality level index 1; the true argument also applies expensive changes.
        QualitySettings.SetQualityLevel(1, true);

        if(clGameRefs.pProfileManager.pDataExists)
        {
            bool lIsEnabled = clGameRefs.pProfileManager.mGetPrefsFX();
            mSetFilters(lIsEnabled);
        }
        else
        {
            // With no saved data, Android starts with effects off; other platforms keep the
            // components' current state.
            if(Application.platform == RuntimePlatform.Android)
            {
                mSetFilters(false);
            }
        }
    }

    public void mReset()
    {

    }

    private void Awake()
    {
        this.pTransform = transform;
        pCamera = this.GetComponent<Camera>();
        GameObject lGameObject = this.gameObject;
        clGameRefs.pMainCamera = new clGenericHolder<clMainCamera>();
        clGameRefs.pMainCamera.mAssign(ref lGameObject);
    }

    private void Start()
    {
        // pAR is the aspect ratio relative to cASPECT_RATIO; it equals 1 when the aspect matches.
        pAR = pCamera.aspect / clGameDefs.cASPECT_RATIO;
        // Example: a pAR of 1.1 gives 0.2, and a pAR of 1 gives 0.
        pScaleHeight = (pAR - 1.0f) * 2.0f;

        pViewSize.mSetCurrent(pCamera.orthographicSize, pCamera.aspect);
        pAperture.pBack = pViewSize.pWidth;
        pAperture.pFront = pViewSize.pWidth;

        pEnabled = true;
    }
}
