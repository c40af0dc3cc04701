/*
 * Base component for submenu prefabs. clMenuManager calls SpringInComponents and RegisterObservers
 * after loading a submenu, and SpringOutComponents and UnRegisterObservers before replacing or
 * clearing it; these hooks do nothing unless a subclass overrides them. AttachShadow and
 * RemoveShadow handle an optional fade shadow.
 */
using UnityEngine;

public class clSubMenu : MonoBehaviour
{
    [HideInInspector] public string pMenuName;

    [HideInInspector] public clFadeShadow pShadowInstance;

    //------------------------------------------------------------------------
    public void AttachShadow()
    {
        GameObject instance = (GameObject)Instantiate(clMenuManager.GetInstance().SubMenuShadowPrefab);
        // The shadow is moved 10 units along z from the prefab's position and is not parented to
        // the submenu.
        instance.transform.position += new Vector3(0, 0, 10);
        pShadowInstance = instance.GetComponent<clFadeShadow>();
    }
    //------------------------------------------------------------------------
    public void RemoveShadow()
    {
        if(pShadowInstance != null)
        {
            // Only starts the fade; pShadowInstance keeps its reference.
            pShadowInstance.RequestfadeOut();
        }
    }
    //------------------------------------------------------------------------    
    public virtual void SpringInComponents()
    {
    }
    //------------------------------------------------------------------------    
    public virtual void SpringOutComponents()
    {
    }
    //------------------------------------------------------------------------    
    public virtual void RegisterObservers()
    {
    }
    //------------------------------------------------------------------------    
    public virtual void UnRegisterObservers()
    {
    }
}
