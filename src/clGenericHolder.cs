/*
 * Bundles a game object with its transform, mesh renderer, animation and script of type T, all
 * captured once by mAssign.
 */
using UnityEngine;

public class clGenericHolder<T> where T : MonoBehaviour
{
    public GameObject pObject;
    public Transform pTransform;
    public MeshRenderer pMeshRender;
    public Animation pAnimation;
    public T pScript;

    public void mAssign(ref GameObject aGameObject)
    {
        pObject = aGameObject;
        pTransform = aGameObject.transform;
        // GetComponent yields null for a component the object lacks, so any of these fields can be
        // null.
        pMeshRender = aGameObject.GetComponent<MeshRenderer>();
        pAnimation = aGameObject.GetComponent<Animation>();
        pScript = aGameObject.GetComponent<T>();
    }
}
