using UnityEngine;
/**	Scoped class.
*/
public class clItem : clMonoBase																																////
{
	// Functions:
	public virtual void mTrigger()
	{
		// Inherited.
	}
}
