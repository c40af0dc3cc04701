/*
 * An empty clMonoBase subclass whose constructor only calls the base constructor.
 */
using UnityEngine;

public class clPlatform : clMonoBase 
{
	//-------------

	public clPlatform() : base()
	{
	}
}
