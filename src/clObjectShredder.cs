/*
 * Destroys game objects after a delay and can unload the sprite textures found under them.
 * RegisterForDestruction queues an entry and, when doUnload is set, collects textures from all
 * descendants into textureShredList; the rescue methods can then take textures still in use off
 * that list. Each Process call moves every entry one state forward: wait out the delay, destroy
 * the instance, unload the collected textures if asked, then remove the entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class clObjectShredder
{
	/// <summary>
	/// Entries are structs, so Process copies each one out of the list, changes it and writes it
	/// back.
	/// </summary>
	public struct stTargetObject
	{
		public string objectName;
		public GameObject theInstance;
		public float shredDelay;
		public float elapsedTime;
		public int currentState;
		public bool doUnload;
	}

	public const int TARGET_STATE_WAIT				= 0;
	public const int TARGET_STATE_DESTROY_INSTANCE	= 1;
	public const int TARGET_STATE_UNLOAD_RESOURCE	= 2;
	public const int TARGET_STATE_REMOVE_ENTRY		= 3;
	
	public List<clObjectShredder.stTargetObject> shredList;

	/// <summary>
	/// Shared by all entries; the first entry that reaches the unload state unloads every texture
	/// collected so far and empties the list.
	/// </summary>
	public List<Texture2D> textureShredList;
	/// <summary>
	/// Scratch list that only DoRescueTextures uses.
	/// </summary>
	public List<Texture2D> textureRescueList;

	public clObjectShredder()
	{
		shredList = new List<clObjectShredder.stTargetObject>();

		textureShredList = new List<Texture2D>(30);
		textureRescueList = new List<Texture2D>(30);
	}

	public void RegisterForDestruction(string prefabName, GameObject instance, float theDelay, bool doUnload)
	{
		clObjectShredder.stTargetObject tmpTarget;

		tmpTarget = new clObjectShredder.stTargetObject ();
		tmpTarget.currentState = clObjectShredder.TARGET_STATE_WAIT;
		tmpTarget.doUnload = doUnload;
		tmpTarget.objectName = prefabName;
		tmpTarget.theInstance = instance;
		tmpTarget.shredDelay = theDelay;
		tmpTarget.elapsedTime = 0.0f;

		shredList.Add (tmpTarget);

		// Only descendants of the instance are scanned, not the instance's own renderer.
		if (doUnload)
			DumpAllTextures (instance.transform);
	}

	public void Process()
	{
		bool removeEntries;

		if (shredList.Count > 0)
		{
			clObjectShredder.stTargetObject tmpTarget;

			removeEntries = false;

			// Entries in the remove state are only flagged here; a second pass after the loop
			// deletes them.
			for(int i = shredList.Count-1; i >= 0; i--)
			{
				tmpTarget = shredList[i];
				
				switch (tmpTarget.currentState)
				{
				case clObjectShredder.TARGET_STATE_WAIT:
				{
					tmpTarget.elapsedTime += Time.deltaTime;
					
					if (tmpTarget.elapsedTime >= tmpTarget.shredDelay)
					{
						tmpTarget.elapsedTime = 0.0f;
						tmpTarget.currentState = clObjectShredder.TARGET_STATE_DESTROY_INSTANCE;
					}
					
					break;
				}
				
				case clObjectShredder.TARGET_STATE_DESTROY_INSTANCE:
				{
					// The Unity null check skips instances that were already destroyed elsewhere.
					if (tmpTarget.theInstance != null)
						Object.DestroyObject(tmpTarget.theInstance);
					
					if (tmpTarget.doUnload)
						tmpTarget.currentState = clObjectShredder.TARGET_STATE_UNLOAD_RESOURCE;
					else
						tmpTarget.currentState = clObjectShredder.TARGET_STATE_REMOVE_ENTRY;
					
					break;
				}
				
				case clObjectShredder.TARGET_STATE_UNLOAD_RESOURCE:
				{
					if (textureShredList.Count > 0)
					{
						for (int j = textureShredList.Count-1; j >= 0; j--)
						{
							Resources.UnloadAsset(textureShredList[j]);
						}
						textureShredList.Clear();
					}
					tmpTarget.currentState = clObjectShredder.TARGET_STATE_REMOVE_ENTRY;
					break;
				}
				
				case clObjectShredder.TARGET_STATE_REMOVE_ENTRY:
				{
					// An entry is deleted on the Process call after the one that moved it to this
					// state.
					removeEntries = true;
					break;
				}
				}

				shredList[i] = tmpTarget;
			}

			if (removeEntries)
			{
				for(int j = shredList.Count-1; j >= 0; j--)
				{
					if (shredList[j].currentState == clObjectShredder.TARGET_STATE_REMOVE_ENTRY)
						shredList.RemoveAt(j);
				}
			}
		}
	}

	private void DumpAllTextures(Transform t)
	{
		SpriteRenderer tmpSprt;
		Sprite tmpSpr;

		foreach(Transform child in t) 
		{
			// Only sprite renderers contribute, and a texture used by several sprites is added
			// once per sprite.
			Renderer tmpRend = child.gameObject.GetComponent<Renderer>();

			if(tmpRend)
			{
				tmpSprt = child.gameObject.GetComponent<SpriteRenderer>();

				if (tmpSprt)
				{
					tmpSpr = tmpSprt.sprite;

					if (tmpSpr)
					{
						if (tmpSpr.texture)
						{
							textureShredList.Add(tmpSpr.texture);
						}
					}
				}
			}

			DumpAllTextures(child);
		} 
	}

	/// <summary>
	/// Removes from the shred list any texture used by sprites under t, so those textures are not
	/// unloaded; textures are compared by reference, not by name.
	/// </summary>
	public void DoRescueTextures(Transform t)
	{
		textureRescueList.Clear ();
		RescueTextures (t);

		for (int i = textureShredList.Count-1; i >= 0; i--)
		{
			for (int j = textureRescueList.Count-1; j >= 0; j--)
			{
				// Stops at the first rescue match for this shred entry, then moves on to the next
				// lower index.
				if (textureShredList[i] == textureRescueList[j])
				{
					textureShredList.RemoveAt(i);
					break;
				}
			}
		}

		textureRescueList.Clear ();
	}

	private void RescueTextures(Transform t)
	{
		SpriteRenderer tmpSprt;
		Sprite tmpSpr;

		foreach(Transform child in t) 
		{
			Renderer tmpRend = child.gameObject.GetComponent<Renderer>();
			
			if(tmpRend)
			{
				tmpSprt = child.gameObject.GetComponent<SpriteRenderer>();
				
				if (tmpSprt)
				{
					tmpSpr = tmpSprt.sprite;
					
					if (tmpSpr)
					{
						if (tmpSpr.texture)
						{
							textureRescueList.Add(tmpSpr.texture);
						}
					}
				}
			}
			
			RescueTextures(child);
		} 
	} 

	/// <summary>
	/// Uses an exact ordinal name match and, because the search runs from the end, removes only the
	/// last matching entry.
	/// </summary>
	public void SingleRescueTextureByName(string textName)
	{
		for (int j = textureShredList.Count-1; j >= 0; j--)
		{
			if (string.CompareOrdinal(textureShredList[j].name, textName) == 0)
			{
				textureShredList.RemoveAt(j);
				break;
			}
		}
	}
}
