/*
 * Drives an enemy that rolls along negative z: each frame it moves by the game speed times the
 * frame time and spins its mesh about the x axis at twenty times the game speed, in degrees per
 * second.
 */
using UnityEngine;

public class clEnemy_H: clEnemy
{
    private const float cPOSITION_Y = 0.5f;

    private Vector3 pPosition;
    private float pRotateX;

    public GameObject pMesh;

    public override void mDefaults(int aType, int aID, int aColorID, int aSide, int aBehavior)
    {
        pType = aType;
        pID = aID;
        mAssignMaterials(ref pMesh, aColorID);
        pColorID = aColorID;
        pSide = (enSide)aSide;
        pBehavior = aBehavior;

        pPosition = new Vector3(0.0f, cPOSITION_Y, clGameData.pProperties.pStartZ);

        pRotateX = 0.0f;
        pTransform.position = pPosition;
        pMesh.transform.rotation = Quaternion.identity;

        pEnabled = true;
    }

    private void mRotate()
    {
        // Example: a speed of 10 gives 200 degrees per second; subtracting 360 once the angle
        // passes 360 keeps it bounded.
        pRotateX += (clGameData.pProperties.pSpeed * 20.0f) * pDeltaTime;

        if (pRotateX > 360.0f)
        {
            pRotateX = pRotateX - 360.0f;
        }

        // Only the mesh child turns; the root transform keeps its rotation, so movement along z is
        // unaffected.
        pMesh.transform.rotation = Quaternion.Euler(new Vector3(-pRotateX, 0.0f, 0.0f));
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
