/*
 * Holds the playfield's per-kind folder transforms so that spawned elements can be parented by
 * kind, and lets callers show or hide the whole playfield. clPlayer uses mGetParentFolder to place
 * explosion particles, and mReset clears those particles.
 */
using UnityEngine;
using System;

public class clPlayfield : MonoBehaviour {
	private Transform pTransform;
	
	public clTransform pFolder;
	
	[Serializable]
	public class clTransform {
		public Transform pPlayers;
		public Transform pPlatforms;
		public Transform pBarriers;
		public Transform pHazards;
		public Transform pEnemies;
		public Transform pItems;
		public Transform pProps;
		public Transform pProjectiles;
		public Transform pParticles;
	}
	
	// ===================================== PUBLIC METHODS
	
	public void mEnabled(bool aEnabled) {
		// Toggles the whole hierarchy, including the folders and their children.
		pTransform.gameObject.SetActive(aEnabled);
	}
	
	public void mReset () {
		// Only the particle folder is cleared; Unity defers Destroy to the end of the frame, so
		// the children stay in place while the loop walks them.
		foreach (Transform lTransform in pFolder.pParticles) Destroy(lTransform.gameObject);
	}
	
	/// <summary>
	/// Maps an element kind to its folder; the floor and unknown kinds give null.
	/// </summary>
	public Transform mGetParentFolder (int aType) {
		switch (aType) {
			case clGameDefs.cGAME_ELEMENT_PARTICLE: return pFolder.pParticles;
			case clGameDefs.cGAME_ELEMENT_PROJECTILE: return pFolder.pProjectiles;
			
			case clGameDefs.cGAME_ELEMENT_PLAYER: return pFolder.pPlayers;
			
			case clGameDefs.cGAME_ELEMENT_PLATFORM: return pFolder.pPlatforms;
			
			case clGameDefs.cGAME_ELEMENT_ITEM: return pFolder.pItems;
			case clGameDefs.cGAME_ELEMENT_BARRIER: return pFolder.pBarriers;
			case clGameDefs.cGAME_ELEMENT_HAZARD: return pFolder.pHazards;
			case clGameDefs.cGAME_ELEMENT_ENEMY: return pFolder.pEnemies;
			case clGameDefs.cGAME_ELEMENT_PROP: return pFolder.pProps;
		}
		return null;
	}
	
	// ===================================== MONOBEHAVIOUR

	void Awake () {
		// Cached here, so mEnabled must not be called before Awake.
		pTransform = transform;
	}
}
