/*
 * Base class for projectiles, providing a ground height shared by all of them and virtual setup
 * hooks that do nothing here.
 */
using UnityEngine;

public class clProjectile : clMonoBase
{
    protected static float pRayGroundY = 0;

    protected float pMoveSpeed;
    public BoxCollider pCollider;

    public virtual void mSetUp(Vector3 aPosition, Quaternion aRotation) { }
    public virtual void mSetUp(Vector3 aPosition, Quaternion aRotation, float aAngle) { }

}
