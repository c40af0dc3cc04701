/*
 * Drives an enemy that slides toward negative z at the game speed while its arm swings open and
 * shut in a loop. mDefaults places it on the left or right edge and resets the arm and the timer.
 * Update then runs mMove and mAction each frame while the game is running and not paused. mAction
 * is a small state machine: Idle waits pTime.pGate seconds, then alternates between Open and
 * Close, with pPrevious recording which of the two ran last.
 */
using UnityEngine;

public class clEnemy_F: clEnemy
{
    private const float cPOSITION_Y = 0.42f;
    /// <summary>
    /// Index 0 is the left side and index 1 the right; pSideIdx picks from this array and from
    /// cROTATION_OPEN_Y.
    /// </summary>
    private float[] cPOSITION_X = new float[] { -1.36f, 1.45f };

    private const float cROTATION_CLOSE_Y = 0.0f;
    private float[] cROTATION_OPEN_Y = new float[] { -90.0f, 90.0f };
    private const float cDURATION_CLOSE = 0.25f;
    private const float cDURATION_OPEN = 0.5f;

    private enum enPrgCtrl
    {
        Null = 0,
        Idle,
        Close,
        Open
    }

    private enPrgCtrl pPrgCtrl;
    private enPrgCtrl pPrevious;
    public struct stTime
    {
        public float pCurrent;
        public float pGate;
    }
    /// <summary>
    /// Seconds spent in the current state, plus the Idle wait length; pGate is set to
    /// cDURATION_OPEN and is not changed afterwards.
    /// </summary>
    private stTime pTime;
    private Vector3 pPosition;
    private float pRotateY = 0.0f;
    private int pSideIdx = 0;

    public GameObject pArm;
    public Transform pShadow;


    public override void mDefaults(int aType, int aID, int aColorID, int aSide, int aBehavior)
    {
        pType = aType;
        pID = aID;
        mAssignMaterials(aColorID);
        mAssignMaterials(ref pArm, aColorID);
        pColorID = aColorID;
        pSide = (enSide)aSide;
        pBehavior = aBehavior;

        pTime.pCurrent = 0.0f;
        pTime.pGate = cDURATION_OPEN;

        switch (pSide)
        {
            case enSide.Left:
                pPosition = new Vector3(cPOSITION_X[0], cPOSITION_Y, clGameData.pProperties.pStartZ);
                pRotateY = 0.0f;
                pSideIdx = 0;
                break;
            case enSide.Right:
                pPosition = new Vector3(cPOSITION_X[1], cPOSITION_Y, clGameData.pProperties.pStartZ);
                // On the right side the body faces the other way, and the arm opens to +90 degrees
                // instead of -90.
                pRotateY = 180.0f;
                pSideIdx = 1;
                break;
        }

        pTransform.position = pPosition;
        pTransform.rotation = Quaternion.Euler(new Vector3(0.0f, pRotateY, 0.0f));

        pArm.transform.localPosition = Vector3.zero;
        pArm.transform.localRotation = Quaternion.identity;

        mSetShadow(ref pShadow, -1.0f);

        // Seeding pPrevious with Close makes the first swing after the idle wait an Open.
        pPrevious = enPrgCtrl.Close;
        pPrgCtrl = enPrgCtrl.Idle;
        pEnabled = true;
    }

    private void mAction()
    {
        switch (pPrgCtrl)
        {
            case enPrgCtrl.Idle:
                pTime.pCurrent += pDeltaTime;
                if (pTime.pCurrent > pTime.pGate)
                {
                    pTime.pCurrent = 0.0f;
                    // After Open comes Close and the other way round, so one full cycle is 0.5 s
                    // idle, 0.5 s opening, 0.5 s idle and 0.25 s closing.
                    pPrgCtrl = (pPrevious == enPrgCtrl.Open) ? enPrgCtrl.Close : enPrgCtrl.Open;
                    pPrevious = pPrgCtrl;

                }
                break;
            case enPrgCtrl.Open:
                pTime.pCurrent += pDeltaTime;
                float lOpenPerc = pTime.pCurrent / cDURATION_OPEN;

                // Mathf.SmoothStep clamps its fraction to 1, so lOpenRot reaches exactly the open
                // angle once the elapsed time passes cDURATION_OPEN; the equality test below
                // relies on that.
                float lOpenRot = Mathf.SmoothStep(cROTATION_CLOSE_Y, cROTATION_OPEN_Y[pSideIdx], lOpenPerc);
                pArm.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, lOpenRot, 0.0f));
                if (lOpenRot == cROTATION_OPEN_Y[pSideIdx])
                {
                    pTime.pCurrent = 0.0f;
                    pPrgCtrl = enPrgCtrl.Idle;
                }
                break;
            case enPrgCtrl.Close:
                pTime.pCurrent += pDeltaTime;
                float lClosePerc = pTime.pCurrent / cDURATION_CLOSE;

                // The same clamp as in Open applies here: the angle lands exactly on 0 once 0.25 s
                // have passed.
                float lCloseRot = Mathf.SmoothStep(cROTATION_OPEN_Y[pSideIdx], cROTATION_CLOSE_Y, lClosePerc);
                pArm.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, lCloseRot, 0.0f));

                if (lCloseRot == cROTATION_CLOSE_Y)
                {
                    pTime.pCurrent = 0.0f;
                    pPrgCtrl = enPrgCtrl.Idle;
                }
                break;
        }
    }

    private void mMove()
    {
        float lMoveSpeed = clGameData.pProperties.pSpeed * pDeltaTime;
        // Only z changes; x and y keep the values set in mDefaults.
        pPosition.z = pTransform.position.z - lMoveSpeed;
        pTransform.position = pPosition;
    }

    public override void Awake()
    {
        base.Awake();
        // pColorID stays -1 until mDefaults assigns a color.
        pColorID = -1;
    }

    private void Update()
    {
        if (pEnabled && !clGameData.pPaused && clGameData.pGame.pRunning)
        {
            pDeltaTime = Time.deltaTime;
            mMove();
            mAction();
        }
    }
}
