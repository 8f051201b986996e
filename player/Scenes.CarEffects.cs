// The cars' effects and drivers, and the level-wide objects they use: the skidmark generator and the
// terrain information.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The SkidmarkGenerator object, and a terrain under the ground and past its edges whose two painted layers (dirt along the
	/// road, grass elsewhere, in 20 m cells) the TerrainInformation object tells the wheels' dust effects.
	/// </summary>
	static void SkidmarksAndTerrain() {
		SkidmarkGenerator skids = new GameObject("SkidmarkGenerator").AddComponent<SkidmarkGenerator>();
		skids.tag = "SkidmarkGenerator";
		skids.defaultMaterial = new Material(Shader.Find("Particles/Alpha Blended"));

		Terrain terrain = Place(null, "Terrain", new Vector3(-3 * trackSize, 0, -3 * trackSize)).AddComponent<Terrain>();
		terrain.tag = "TerrainInformation";
		terrain.terrainData = new TerrainData();
		terrain.terrainData.size = new Vector3(6 * trackSize, 10, 6 * trackSize);
		terrain.terrainData.alphamaps = new float[12, 12, 2];
		for (int y = 0; y < 12; y++)
			for (int x = 0; x < 12; x++) {
				float cx = Mathf.Abs(20 * x - 110), cz = Mathf.Abs(20 * y - 110);
				bool road = Mathf.Max(cx, cz) <= trackSize + 10 && (Mathf.Abs(cx - trackSize) <= 10 || Mathf.Abs(cz - trackSize) <= 10);
				terrain.terrainData.alphamaps[y, x, road ? 0 : 1] = 1;
			}
		TerrainInformation info = terrain.gameObject.AddComponent<TerrainInformation>();
		info.terrain = terrain;
		info.terrainIndices.Add(new TerrainInformation.TerrainToIndex { terrainType = TerrainType.dirt, splatIndices = new[] { 0 } });
		info.terrainIndices.Add(new TerrainInformation.TerrainToIndex { terrainType = TerrainType.grass, splatIndices = new[] { 1 } });
	}

	/// <summary>
	/// Adds to a car's root its effects and its driver: CarEffects' speed stripes, poison bubbles and splat
	/// and snow decals, two boost flames, speed dust, a dust and a water splash emitter a wheel, a shadow
	/// projector; the driver with its clips, their properties, DriverAnimation and the voice lines
	/// (DriverSounds); and by the car, the van's ice-cream cone wheels, the wagon's animation events and the
	/// buggy's propeller.
	/// </summary>
	static void DriverAndEffects(GameObject car) {
		CarEffects effects = car.GetComponent<CarEffects>();
		effects.speedEmitter = Emitter(car, "SpeedStripes", new Vector3(0, 1, 3));
		effects.speedEmitter.gameObject.AddComponent<ParticleRenderer>().material = new Material(Shader.Find("Particles/Additive"));
		effects.poisonEmitter = Emitter(car, "PoisonBubbles", new Vector3(0, 1.5f, 0));
		effects.poisonEmitter.emit = false;
		effects.toastEffect = Decal(car, "Toast");
		effects.snowEffect = Decal(car, "SnowSplat");
		for (int i = 0; i < 2; i++) Emitter(car, "BoostFlame" + i, new Vector3(i == 0 ? -0.4f : 0.4f, 0.6f, -1.4f)).gameObject.AddComponent<BoostFlame>();
		GameObject dust = Child(car, "SpeedDust", new Vector3(0, 0.2f, -1.3f));
		dust.AddComponent<ParticleSystem>();
		dust.AddComponent<SpeedBasedParticleEmission>().targetPower = 1;
		foreach (WheelControl wheel in car.GetComponentsInChildren<WheelControl>()) {
			WheelTerrainEffect terrainEffect = Emitter(wheel.gameObject, "Dust", new Vector3(0, -0.3f, 0)).gameObject.AddComponent<WheelTerrainEffect>();
			terrainEffect.terrainType = TerrainType.dirt;
			wheel.terrainEffects.Add(terrainEffect);
			wheel.waterSplashEffect = Emitter(wheel.gameObject, "Splash", new Vector3(0, -0.3f, 0)).gameObject.AddComponent<WheelWaterSplash>();
		}
		Child(car, "Shadow", new Vector3(0, 2, 0)).AddComponent<Projector>().gameObject.AddComponent<ShadowProjectorDown>();

		GameObject driver = Child(car, "Driver", new Vector3(0, 1.1f, -0.2f));
		string[] clips = { "idle", "turn left", "turn right", "jump", "overtake left", "overtake right", "win", "lose", "crash soft", "crash hard", "throw", "boost", "reverse" };
		DriverAnimation animation = car.AddComponent<DriverAnimation>();
		animation.driver = Clips(driver, clips);
		animation.animProps = Entries(driver, clips);
		Child(driver, "BlobShadow", new Vector3(0, 1, 0)).AddComponent<Projector>().gameObject.AddComponent<BlobShadowController>().forceWorldUp = true;
		DriverSounds voice = car.AddComponent<DriverSounds>();
		voice.startSounds = new[] { "driver_letsgo", "driver_herewego" };
		voice.winSounds = new[] { "driver_yeah", "driver_champion" };
		voice.crashSounds = new[] { "driver_ouch", "driver_watchit" };

		if (car.name == "Van") {
			IcecreamVanWheels cones = car.AddComponent<IcecreamVanWheels>();
			cones.wheels = new[] { Child(car, "ConeWheelLeft", new Vector3(-0.5f, 2, 0)).transform, Child(car, "ConeWheelRight", new Vector3(0.5f, 2, 0)).transform };
		}
		if (car.name == "Wagon") car.AddComponent<PattyWagonAnimationEvents>();
		if (car.name == "Buggy") {
			PropellerSpin spin = car.AddComponent<PropellerSpin>();
			spin.propeller = Child(car, "Propeller", new Vector3(0, 0.5f, -1.4f)).transform;
			spin.emitter = Emitter(spin.propeller.gameObject, "Bubbles", Vector3.zero);
		}
	}

	/// <summary>A legacy particle emitter on a child, emitting 10 to 20 particles a second of half a second to a second.</summary>
	static ParticleEmitter Emitter(GameObject parent, string name, Vector3 localPosition) {
		ParticleEmitter emitter = Child(parent, name, localPosition).AddComponent<ParticleEmitter>();
		emitter.minEmission = 10;
		emitter.maxEmission = 20;
		emitter.minEnergy = 0.5f;
		emitter.maxEnergy = 1;
		return emitter;
	}

	/// <summary>A splat decal: a projector looking down on the car, with a burst of particles.</summary>
	static ToastEffect Decal(GameObject car, string name) {
		GameObject decal = Child(car, name, new Vector3(0, 3, 0));
		decal.transform.forward = Vector3.down;
		decal.AddComponent<Projector>().material = new Material(Shader.Find("Projector/Multiply"));
		Emitter(decal, "Splash", Vector3.zero);
		return decal.AddComponent<ToastEffect>();
	}

	/// <summary>What `where` tells of an object's effects: the sounds playing on it (pitch, volume), its particles emitting (most a second) and held, and its mesh's vertices.</summary>
	public static string Effects(GameObject go) {
		string s = "";
		foreach (AudioSource a in go.GetComponents<AudioSource>()) if (a.isPlaying) s += " sound " + a.clip.name + " pitch " + a.pitch.ToString("F2") + " volume " + a.volume.ToString("F2");
		ParticleEmitter e = go.GetComponent<ParticleEmitter>();
		ParticleSystem p = go.GetComponent<ParticleSystem>();
		if (e != null && e.enabled && e.emit) s += " emitting " + e.maxEmission.ToString("F1");
		if (p != null && p.isPlaying) s += " emitting " + p.emissionRate.ToString("F1");
		if (e != null && e.particles.Length > 0) s += " particles " + e.particles.Length;
		MeshFilter m = go.GetComponent<MeshFilter>();
		if (m != null && m.sharedMesh != null && m.sharedMesh.vertices.Length > 0) s += " mesh " + m.sharedMesh.vertices.Length + " vertices";
		return s;
	}
}
