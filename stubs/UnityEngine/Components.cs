// Stand-in for the Unity engine (UnityEngine.dll): the built-in components that the legacy shortcuts
// name, as plain holders.
namespace UnityEngine {
	public class Rigidbody : Component { }
}
