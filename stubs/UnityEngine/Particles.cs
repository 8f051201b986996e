// Stand-in for the Unity engine (UnityEngine.dll): the legacy particle emitter and renderer, and the particle
// system, as plain holders of what the scripts set. No particles are made.
namespace UnityEngine {
	public class ParticleEmitter : Component {
		public bool enabled = true, emit = true;
		public float minEmission, maxEmission, minEnergy, maxEnergy;
	}
	public class ParticleSystem : Component { }
	public class ParticleRenderer : Renderer { }
}
