// Stand-in for the Unity engine (UnityEngine.dll): the legacy particle emitter and the particle system as
// plain holders. Emit adds particles at the emitter with an energy (life left) between minEnergy and
// maxEnergy; Simulate emits at the emission rate while emit is on and ages the particles. Nothing runs
// on its own each frame, and nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public struct Particle {
		public Vector3 position, velocity;
		public float energy, rotation;
	}

	public class ParticleEmitter : Component {
		public bool enabled = true, emit = true;
		public float minEmission, maxEmission, minEnergy, maxEnergy;
		List<Particle> list = new List<Particle>();
		public Particle[] particles { get { return list.ToArray(); } set { list = new List<Particle>(value); } }

		public void Emit(int count) {
			for (int i = 0; i < count; i++) {
				Particle p = new Particle();
				p.position = transform.position;
				p.energy = Random.Range(minEnergy, maxEnergy);
				list.Add(p);
			}
		}
		public void Simulate(float seconds) {
			if (emit) Emit((int)(Random.Range(minEmission, maxEmission) * seconds));
			for (int i = list.Count - 1; i >= 0; i--) {
				Particle p = list[i];
				p.energy -= seconds;
				p.position += p.velocity * seconds;
				if (p.energy <= 0f) list.RemoveAt(i); else list[i] = p;
			}
		}
	}

	public class ParticleRenderer : Renderer { }

	public class ParticleSystem : Component {
		public float emissionRate;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystemRenderer : Renderer { }
}
