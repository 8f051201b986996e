// Stand-in for the Unity engine (UnityEngine.dll): joints as plain holders; nothing is jointed.
namespace UnityEngine {
	public class ConfigurableJoint : Component {
		public Vector3 axis = Vector3.right;
	}
}
