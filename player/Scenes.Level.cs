// The race track that driving and lap tracking run on, and the driving parts of a car.
using UnityEngine;

public static partial class Scenes {
	/// <summary>The track's half size: the road runs through the middles of a square's sides.</summary>
	const float trackSize = 40f;

	/// <summary>
	/// The level's objects: flat ground with a basin for the water and a square road on the Road layer, the loop of 16 waypoints along the
	/// road's racing line, every fourth one to be passed for a lap (waypoint 0, the start line, at the middle of
	/// the near side, z = -trackSize; the line runs anticlockwise seen from above; the AI respawns a car that
	/// passes no waypoint for seconds), four start positions behind the start line, an out-of-bounds respawn
	/// zone, the level information, the race phase and the main camera with its follow script, shaker and
	/// targets, and the music.
	/// </summary>
	static void RaceTrack() {
		Road road = SquareRoad(Vector3.zero, trackSize, 6);
		Curve line = road.GetCurveExtremes(road.points[0].transform.position)[0];
		// The ground carries the cars, the road's colliders would cover the water's basin.
		foreach (MeshCollider c in road.GetComponentsInChildren<MeshCollider>()) c.enabled = false;
		float s = 2 * trackSize;
		Vector3 basin = line.Evaluate(0.45f);
		Ground(-s, s, -s, basin.z - 6, 0);
		Ground(-s, s, basin.z + 6, s, 0);
		Ground(-s, basin.x - 8, basin.z - 6, basin.z + 6, 0);
		Ground(basin.x + 8, s, basin.z - 6, basin.z + 6, 0);
		Ground(basin.x - 8, basin.x + 8, basin.z - 6, basin.z + 6, -0.8f);
		SkidmarksAndTerrain();
		Waypoint first = null, previous = null;
		for (int i = 0; i < 16; i++) {
			Waypoint wp = new GameObject("Waypoint").AddComponent<Waypoint>();
			wp.tag = "Waypoint";
			wp.transform.position = line.Evaluate(i / 16f);
			wp.road = road;
			wp.taggedForCircle = i % 4 == 0;
			BoxCollider trigger = wp.gameObject.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.size = new Vector3(wp.size, 6, 1);
			if (previous != null) previous.next = wp; else first = wp;
			previous = wp;
		}
		previous.next = first;
		first.Renumber();
		first.Orient();

		for (int i = 0; i < 4; i++) {
			GameObject start = new GameObject("StartPosition" + i);
			start.tag = "StartLocation";
			start.AddComponent<StartPosition>().rank = i;
			start.transform.position = line.Evaluate(0) + new Vector3(-8 - 5 * (i / 2), 0.3f, i % 2 == 0 ? 2 : -2);
			start.transform.forward = line.Derivative(0);
		}

		// Under the ground: a zone holding the track would keep a ring master's hat's ghost on for good.
		RespawnTrigger bounds = new GameObject("OutOfBounds").AddComponent<RespawnTrigger>();
		bounds.mode = RespawnTrigger.RespawnTriggerMode.respawnOnEnter;
		BoxCollider box = bounds.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0, -60, 0);
		box.size = new Vector3(100 * trackSize, 100, 100 * trackSize);

		new GameObject("LevelInformation").AddComponent<LevelInformation>().environmentType = Application.loadedLevelName == "Harbour" ? Environment.water : Environment.land;
		new GameObject("GameMusic").AddComponent<GameMusic>();

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 20, -trackSize - 20);
		camera.transform.LookAt(first.transform);
		camera.AddComponent<CameraControl>().startScript = camera.AddComponent<CameraFixedSpot>();
		camera.AddComponent<CameraShaker>();
		camera.AddComponent<CameraTargets>().targetTags = new[] { "Player", "Racer" };
		CameraFollowPlayer follow = new GameObject("FollowCamera").AddComponent<CameraFollowPlayer>();
		follow.transform.parent = camera.transform;

		RacePhase race = new GameObject("Race").AddComponent<RacePhase>();
		race.tag = "Race";
		race.cameraScript = follow;
		TrackItems(line);
	}

	/// <summary>
	/// Adds the driving parts to a car's root: the body (rigidbody, box collider on the Vehicle layer, the
	/// body graphic, the centre of mass), four raycast wheels with their Graphic/Rotator children and an
	/// anti-roll bar an axle, the set-up, engine, controls (the body's lean and squash clips; the Tractor
	/// has no jump sound), gear box, race position, inventory, effects and the player's and the AI's input
	/// (VehicleSetup.ConfigureAs makes one of them live).
	/// </summary>
	public static void CarParts(GameObject car) {
		car.layer = LayerMask.NameToLayer("Vehicle");
		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = 10;
		body.angularDrag = 2;
		BoxCollider box = car.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 0.7f, 0);
		box.size = new Vector3(1.6f, 0.7f, 2.6f);
		Child(car, "Body", new Vector3(0, 0.7f, 0));
		Child(car, "CenterOfMass", new Vector3(0, 0.1f, 0)).AddComponent<CenterOfMass>();

		WheelControl[] wheels = new WheelControl[4];
		for (int i = 0; i < 4; i++) {
			GameObject wheel = Child(car, "Wheel" + i, new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, i < 2 ? 1.1f : -1.1f));
			GameObject graphic = Child(wheel, "Graphic", Vector3.zero);
			graphic.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			Child(graphic, "Rotator", Vector3.zero);
			wheels[i] = wheel.AddComponent<WheelControl>();
			wheels[i].wheelType = i < 2 ? WheelLocation.front : WheelLocation.rear;
		}
		for (int i = 0; i < 4; i += 2) {
			AntiRollBar bar = car.AddComponent<AntiRollBar>();
			bar.rigidbody = body;
			bar.maxForceToTransfer = 50;
			bar.leftWheel = wheels[i];
			bar.rightWheel = wheels[i + 1];
		}

		VehicleSetup setup = car.AddComponent<VehicleSetup>();
		foreach (VehicleSettings settings in new[] { setup.playerSettings, setup.AISettings }) {
			settings.boostSettings.maxMotorSpeed = settings.boostSettings.maxAcceleration = 90;
			settings.slowSettings.maxMotorSpeed = settings.slowSettings.maxAcceleration = 30;
		}
		car.AddComponent<Engine>();
		VehicleControls controls = car.AddComponent<VehicleControls>();
		controls.bodyGraphic = car.transform.Find("Body").gameObject;
		string[] squash = { "idle", "leanLeft", "leanRight", "stretchOut", "stretchIn", "compress" };
		controls.carAnimation = Clips(controls.bodyGraphic, squash);
		controls.props = Entries(controls.bodyGraphic, squash);
		if (car.name == "Tractor") controls.jumpSoundID = "";
		car.AddComponent<GearBox>();
		car.AddComponent<RacePosition>();
		car.AddComponent<Inventory>();
		car.AddComponent<CarEffects>();
		DriverAndEffects(car);
		car.AddComponent<PlayerInput>();
		car.AddComponent<AIInput>();
	}

	/// <summary>A slab of ground on the Road layer from x0 to x1 and z0 to z1, its top at y top.</summary>
	static void Ground(float x0, float x1, float z0, float z1, float top) {
		GameObject ground = new GameObject("Ground");
		ground.layer = LayerMask.NameToLayer("Road");
		Box(ground, new Vector3((x0 + x1) / 2, top - 0.5f, (z0 + z1) / 2), new Vector3(x1 - x0, 1, z1 - z0), false);
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}
}
