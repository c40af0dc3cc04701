using UnityEngine;

/// <summary>
/// Base of the lane barriers A to F; they colour themselves with clMonoBase's mAssignMaterials
/// and move themselves in their own Update.
/// </summary>
public class clBarrier : clMonoBase
{
}
