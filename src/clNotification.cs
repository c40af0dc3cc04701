using UnityEngine;
using System.Collections;

/// <summary>
/// A notification sent through the notification center.
/// </summary>
public class clNotification
{
	/// <summary>
	/// Carries sender, name and optional data to each observer method of the same name.
	/// </summary>
	public Component pSender;		// The class that posted the notification
	public string pName;			// The name of the notification
	public Hashtable pData;			// eg. pData["damagePoints"]
	
	/// <summary>
	/// pData stays null with this constructor.
	/// </summary>
	public clNotification(Component aSender, string aName)
	{
		pSender		= aSender;
		pName		= aName;
	}
	
	public clNotification(Component aSender, string aName, Hashtable aData)
	{
		pSender		= aSender;
		pName		= aName;
		pData		= aData;
	}
}
