/*
 * Drives an enemy that moves toward negative z at the game speed while its mesh and shadow spin
 * together about the y axis at a fixed 120 degrees per second, independent of the game speed.
 * mDefaults resets the position and both rotations before each reuse.
 */
using UnityEngine;

public class clEnemy_I: clEnemy
{
    private const float cPOSITION_Y = 0.33f;

    private Vector3 pPosition;
    private float pRotateY;

    public GameObject pMesh;
    public GameObject pShadow;

    public override void mDefaults(int aType, int aID, int aColorID, int aSide, int aBehavior)
    {
        pType = aType;
        pID = aID;
        mAssignMaterials(ref pMesh, aColorID);
        pColorID = aColorID;
        pSide = (enSide)aSide;
        pBehavior = aBehavior;

        pPosition = new Vector3(0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ);

        pRotateY = 0.0f;
        pTransform.position = pPosition;
        pMesh.transform.rotation = Quaternion.identity;
        pShadow.transform.rotation = Quaternion.identity;

        pEnabled = true;
    }

    private void mRotate()
    {
        // Example: at 60 frames per second each frame adds 2 degrees; subtracting 360 once the
        // angle passes 360 keeps it bounded.
        pRotateY += 120.0f  * pDeltaTime;

        if (pRotateY > 360.0f)
        {
            pRotateY = pRotateY - 360.0f;
        }

        pMesh.transform.rotation = Quaternion.Euler(new Vector3(0.0f, -pRotateY, 0.0f));
        // The shadow uses the same angle, so its outline turns in step with the mesh.
        pShadow.transform.rotation = Quaternion.Euler(new Vector3(0.0f, -pRotateY, 0.0f));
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
            mRotate();
            mMove();
        }
    }
}
