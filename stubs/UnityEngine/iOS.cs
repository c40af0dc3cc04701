// Plain stand-in for the parts of Unity 5's UnityEngine.iOS namespace that the game uses,
// written for this project.
namespace UnityEngine.iOS
{
    public enum DeviceGeneration { Unknown = 0 }
}
