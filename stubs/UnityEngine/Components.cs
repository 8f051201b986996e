// Stand-in for the Unity engine (UnityEngine.dll): the built-in components that the legacy shortcuts
// name, as plain holders.
namespace UnityEngine {
	public class Camera : Behaviour { }
	public class Light : Behaviour { }
	public class ParticleEmitter : Component { }
	public class ParticleSystem : Component { }
	public class ParticleRenderer : Renderer { }
}
