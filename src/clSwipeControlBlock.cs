using UnityEngine;

/// <summary>
/// Base for blocks placed in a swipe control; index is the block's position in that control.
/// </summary>
public class clSwipeControlBlock : MonoBehaviour
{
    //editor
    public int index;
    public Vector2 blockSize;
    
    //internal
    public Vector3 originalPosition;

    public bool showSceneViewGizmos = true;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

    }


    /// <summary>
    /// Draws the block's size in the scene view when selected, to help lay blocks out.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (!showSceneViewGizmos)
            return;

        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position, blockSize);
    }
}
