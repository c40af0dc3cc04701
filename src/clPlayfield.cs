using UnityEngine;
using System;

/// <summary>
/// Holds the folders that spawned playfield objects are grouped under.
/// </summary>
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
		pTransform.gameObject.SetActive(aEnabled);
	}
	
	public void mReset () {
		// Only particles are cleared; other folders keep their children.
		foreach (Transform lTransform in pFolder.pParticles) Destroy(lTransform.gameObject);
	}
	
	/// <summary>
	/// Maps a type code to its folder; codes other than 0, 2 to 7, 100 and 101 give null.
	/// </summary>
	public Transform mGetParentFolder (int aType) {
		switch (aType) {
			case 100: return pFolder.pParticles;
			case 101: return pFolder.pProjectiles;
			
			case 0: return pFolder.pPlayers;
			
			case 2: return pFolder.pPlatforms;
			
			case 3: return pFolder.pItems;
			case 4: return pFolder.pBarriers;
			case 5: return pFolder.pHazards;
			case 6: return pFolder.pEnemies;
			case 7: return pFolder.pProps;
		}
		return null;
	}
	
	// ===================================== MONOBEHAVIOUR

	void Awake () {
		pTransform = transform;
	}
}
