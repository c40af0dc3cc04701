/*
 * Deactivates its own game object as soon as Unity wakes it.
 */
using UnityEngine;

public class clDEBUG_DisableOnAwake : MonoBehaviour {

	void Awake () {
		gameObject.SetActive (false);
	}
}
