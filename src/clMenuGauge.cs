/*
 * Scales a sprite along one axis to show a 0..1 fill level. SetValue clamps the input, then
 * UpdateGauge lerps between scaleEmpty and scaleFull and writes the result into the X or Y local
 * scale, leaving the other axes untouched.
 */
using UnityEngine;

public class clMenuGauge : MonoBehaviour 
{
    public enum GAUGE_TYPE
    {
        HORIZONTAL,
        VERTICAL
    }
    public float scaleFull = 1.0f;
    [HideInInspector] public float scaleEmpty;
    [HideInInspector] public GameObject target;
    [HideInInspector] public GAUGE_TYPE gaugeType;
    [HideInInspector] public float value;
    
    private SpriteRenderer sprite;

    [HideInInspector] public bool debugPingPongValue;

    void Awake()
    {
        // The target's renderer is used when a target is set, otherwise this object's own
        // renderer; the scale is written to that renderer's transform.
        if(target == null)
        {
            sprite = gameObject.GetComponent<SpriteRenderer>();
        }
        else
        {
            sprite = target.GetComponent<SpriteRenderer>();
        }
        if(sprite == null)
        {
            Debug.Log("ERROR: No target sprite assigned, or the gameobject does not have a sprite renderer component!");
        }
    }

    private void UpdateGauge()
    {
        // Example: with scaleEmpty 0.2, scaleFull 1 and value 0.5 the scale is 0.6. This requires
        // Awake to have found a SpriteRenderer.
        float scaleValue = Mathf.Lerp(scaleEmpty, scaleFull, value);
        if(gaugeType == GAUGE_TYPE.HORIZONTAL)
        {
            sprite.transform.localScale = new Vector3( scaleValue, sprite.transform.localScale.y, sprite.transform.localScale.z );
        }
        else
        {
            sprite.transform.localScale = new Vector3( sprite.transform.localScale.x, scaleValue, sprite.transform.localScale.z);
        }
    }

   	public void SetValue(float val)
    {
        if(val > 1)
        {
            value = 1;
        }
        else if(val < 0)
        {
            value = 0;
        }
        else
        {
            value = val;
        }
        UpdateGauge();
    }
}
