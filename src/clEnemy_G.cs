/*
 * Drives an enemy that moves toward negative z and fires a single projectile. In Idle it waits
 * until it comes within one view width ahead of the player on z. In Fire it counts cTRIGGER_GATE
 * seconds and then spawns the projectile through the asset manager. The state then drops to Null,
 * so no further shots happen until mDefaults runs again.
 */
using UnityEngine;

public class clEnemy_G: clEnemy
{
    private const float cPOSITION_Y = 0.3f;
    private const float cDISTANCE_ACTIVATE = -5.0f;

    private const float cTRIGGER_GATE = 1.2f;
    private const float cPROJECTILE_POSITION_Y = 0.5f;

    private enum enPrgCtrl
    {
        Null = 0,
        Idle,
        Fire
    }

    private enPrgCtrl pPrgCtrl;
    private Vector3 pPosition;
    private float pTime;
    private float pRotateX;
    private float pDistActivate;

    public GameObject pHead;
    public GameObject pTube;

    public override void mDefaults(int aType, int aID, int aColorID, int aSide, int aBehavior)
    {
        pType = aType;
        pID = aID;
        mAssignMaterials(aColorID);
        mAssignMaterials(ref pHead, aColorID);
        mAssignMaterials(ref pTube, aColorID);
        pColorID = aColorID;
        pSide = (enSide)aSide;
        pBehavior = aBehavior;

        // pTime counts up to the gate once in Fire, so the shot comes cTRIGGER_GATE seconds after
        // activation.
        pTime = 0.0f;

        pPosition = new Vector3(0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ);

        pRotateX = 0.0f;
        pTransform.position = pPosition;
        pTransform.rotation = Quaternion.identity;

        // Negative view width, read at spawn time from the main camera.
        pDistActivate = -clGameRefs.pMainCamera.pScript.pViewSize.pWidth;

        pPrgCtrl = enPrgCtrl.Idle;
        pEnabled = true;
    }

    private void mFireProjectile()
    {
        // mCreateAsset replaces the asset manager's current selection; the projectile is then set
        // up and activated directly through its own component.
        GameObject lAsset = clGameRefs.pAssetManager.mCreateAsset(clGameDefs.cPROJECTILE_TYPE, clProjectileDefs.cPROJECTILE_A);
        clProjectile lProjectile = lAsset.GetComponent<clProjectile>();
        lProjectile.mDefaults(clGameDefs.cPROJECTILE_TYPE, clProjectileDefs.cPROJECTILE_A, 0, 0, 0);

        lProjectile.mSetUp(new Vector3(0.0f, cPROJECTILE_POSITION_Y, pTransform.position.z), Quaternion.identity);

        lAsset.SetActive(true);
    }

    private void mWeapon()
    {
        switch (pPrgCtrl)
        {
            case enPrgCtrl.Idle:
                // Example: with a view width of 10 and the player at z 0, the enemy switches to
                // Fire once its z drops below 10.
                if (pTransform.position.z + pDistActivate < clGameData.pPlayer.pPosZ)
                {
                    pPrgCtrl = enPrgCtrl.Fire;
                }
                break;
            case enPrgCtrl.Fire:
                pTime += pDeltaTime;

                if (pTime > cTRIGGER_GATE)
                {
                    pTime = 0.0f;
                    mFireProjectile();
                    pPrgCtrl = enPrgCtrl.Null;
                }
                break;
        }
    }

    private void mMove()
    {
        float lMoveSpeed = clGameData.pProperties.pSpeed * pDeltaTime;
        pPosition.z = pTransform.position.z - lMoveSpeed;
        pTransform.position = pPosition;
    }

    public override void Awake()
    {
        base.Awake();
        pColorID = -1;
    }

    private void Update()
    {
        if (pEnabled && !clGameData.pPaused && clGameData.pGame.pRunning)
        {
            pDeltaTime = Time.deltaTime;
            // mWeapon runs before mMove, so the activation test uses the position from the
            // previous frame.
            mWeapon();
            mMove();
        }
    }
}
