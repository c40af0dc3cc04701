using UnityEngine;
using System.Collections;

/// <summary>
/// A lightweight notification center ported from Cocoa pattern, can be used 
/// to send messages between different objects in your app.
/// </summary>
public class clNotificationCenter : MonoBehaviour
{
	/// <summary>
	/// Created on first access; cleared on quit so a later access after quit builds a fresh one.
	/// </summary>
	private static clNotificationCenter pInstance;

	private Hashtable pNotifications = new Hashtable();

	public static clNotificationCenter Instance
	{ // Return singleton class instance
		get 
		{
			if(pInstance == null) 
			{ // If it doesn't already exist create a gameobject and attach this class to it
				GameObject go = new GameObject("Notification Center");
				pInstance = go.AddComponent<clNotificationCenter>();
			}
			
			return pInstance;
		}
	}

	public void OnApplicationQuit()
	{
		pInstance = null;
	}

	public static void AddObserver(Component aObserver, string aName)
	{
		// Empty or null names are refused with a log, not an exception.
		if(aName == null || aName == string.Empty)	
		{
			Debug.Log("Null name specificed for notification in AddObserver.");
			return;
		}
		
		if(!Instance.pNotifications.Contains(aName))
			Instance.pNotifications[aName] = new ArrayList();
		
		ArrayList notifyList = (ArrayList)Instance.pNotifications[aName];
		
		// An observer is stored once per name even if added again.
		if(!notifyList.Contains(aObserver))
			notifyList.Add(aObserver);
	}

	public static void RemoveObserver(Component aObserver, string aName)
	{
		ArrayList notifyList	= (ArrayList)Instance.pNotifications[aName];
		if(notifyList == null) 
			return;
		
		if(notifyList.Contains(aObserver))
			notifyList.Remove(aObserver);
		
		// An empty list is removed so a later post logs that no list was found.
		if(notifyList.Count == 0) 
			Instance.pNotifications.Remove(aName);
	}

	public static void PostNotification(Component aSender, string aName)
	{
		PostNotification(aSender, aName, null);
	}

	public static void PostNotification(Component aSender, string aName, Hashtable aData)
	{
		clNotification notification = new clNotification(aSender, aName, aData);
		PostNotification(notification);
	}

	private static void PostNotification(clNotification aNotification)
	{
		if(aNotification.pName == null || aNotification.pName == string.Empty)
		{
			Debug.Log("Null name sent to PostNotification.");
			return;
		}
		
		// Names double as method names: each observer receives SendMessage with the notification
		// name.
		ArrayList notifyList = (ArrayList)Instance.pNotifications[aNotification.pName];
		if(notifyList == null)
		{
			Debug.Log("Notify list not found in PostNotification: " + aNotification.pName);
			return;
		}

		ArrayList observersToRemove = new ArrayList();
		// Destroyed observers compare false with Unity's null check and are collected, then
		// removed after the loop. A copy is enumerated, since a handler may add or remove
		// observers of this name.
		foreach(Component observer in notifyList.ToArray())
		{
			if(!observer)	
			{ // If we can't find the observer destroy the reference.
				observersToRemove.Add(observer);
			}
			else
			{ // call the notification the observer's designed function with the notification data.
				observer.SendMessage(aNotification.pName, aNotification, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		foreach(Component observer in observersToRemove)
		{ // remove any observers we couldn't find
			notifyList.Remove(observer);
		}
	}
}
