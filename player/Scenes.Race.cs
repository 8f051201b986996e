// The race levels: each track's level scene with its race flow, and the cars scene that its loader and car
// selection's add.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// A track's level: the race track, the loader adding the cars scene, from which CarSelection
	/// spawns the chosen car as the player's and the AI cars on the start positions, the race flow and the HUD.
	/// </summary>
	static void RaceLevel() {
		RaceTrack();
		Loader("_Cars");
		RaceFlow();
		Hud();
	}

	/// <summary>
	/// The phases in their chain (intro shots, countdown with the start lights, race, finish, results), the
	/// roadside cameras that cut to the race's end, the scores, the minimap art and a jump trigger for the AI.
	/// </summary>
	static void RaceFlow() {
		CameraFollowPlayer follow = GameObject.Find("FollowCamera").GetComponent<CameraFollowPlayer>();
		RacePhase race = GameObject.FindWithTag("Race").GetComponent<RacePhase>();
		CameraIntroPhase intro = new GameObject("Intro").AddComponent<CameraIntroPhase>();
		intro.tag = "Intro";
		intro._running = true;
		intro.scripts.Add(Shot(intro, new Vector3(-60, 40, -60), new Vector3(60, 40, -60), Vector3.zero, 2, 1));
		intro.scripts.Add(Shot(intro, new Vector3(60, 8, 20), new Vector3(20, 8, 60), Vector3.zero, 2, 1));
		intro.scripts.Add(Shot(intro, new Vector3(-30, 6, -40), new Vector3(-22, 4, -40), new Vector3(0, 0, -40), 1.5f, 0));
		CountdownPhase countdown = new GameObject("Countdown").AddComponent<CountdownPhase>();
		countdown.cameraScript = follow;
		countdown.cut = CameraSwitchType.crossfade;
		countdown.easingType = EasingType.easeInOut;
		countdown.startLightSet = new GameObject("StartLights").AddComponent<StartLightSet>();
		for (int i = 0; i < 3; i++) {
			StartLight light = Child(countdown.startLightSet.gameObject, "StartLight" + i, new Vector3(2 * i - 2, 0, 0)).AddComponent<StartLight>();
			light.flares = new Renderer[] { Lamp(light.gameObject, "Flare") };
			light.lightBulbs = new Renderer[] { Lamp(light.gameObject, "Bulb") };
			countdown.startLightSet.lights.Add(light);
		}
		FinishPhase finish = new GameObject("Finish").AddComponent<FinishPhase>();
		ResultsPhase results = new GameObject("Results").AddComponent<ResultsPhase>();
		intro.unlocks.Add(countdown);
		countdown.unlocks.Add(race);
		race.unlocks.Add(finish);
		finish.unlocks.Add(results);

		for (int n = 4; n < 16; n += 4) {
			Vector3 at = GameObject.Find("Waypoint " + n).transform.position;
			GameObject spot = new GameObject("RoadsideCamera" + n);
			spot.transform.position = at * 1.4f + Vector3.up * 4;
			// The trigger needs the camera's script now; RoadsideCamera adds one only at Awake, for StationaryFollow.
			CameraStationaryFollow look = spot.AddComponent<CameraStationaryFollow>();
			RoadsideCamera roadside = spot.AddComponent<RoadsideCamera>();
			roadside.controlType = CameraControlType.Random;
			roadside.myScript = look;
			RoadsideCameraTrigger trigger = new GameObject("RoadsideCameraTrigger" + n).AddComponent<RoadsideCameraTrigger>();
			trigger.transform.position = at;
			trigger.myCamera = look;
			BoxCollider box = trigger.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(14, 6, 14);
			// Half the time a car passing these two is seen from a camera mounted on it instead.
			if (n == 4) {
				CameraMountedFacing facing = spot.AddComponent<CameraMountedFacing>();
				facing.offset = new Vector3(0, 2, 6);
				trigger.alternative = facing;
			}
			if (n == 8) {
				CameraMountedForward bonnet = spot.AddComponent<CameraMountedForward>();
				bonnet.offset = new Vector3(0, 1.5f, 1);
				trigger.alternative = bonnet;
			}
		}

		new GameObject("Scores").AddComponent<Scores>().tag = "Scores";
		MinimapForLevel minimap = new GameObject("MinimapSources").AddComponent<MinimapForLevel>();
		minimap.tag = "MinimapSources";
		minimap.map = Art("minimap", 150, 150);
		minimap.mapShadow = Art("minimap_shadow", 150, 150);
		minimap.descriptor = new TextAsset();
		minimap.descriptor.text = "0 0 0 " + (3 * trackSize) + " 20 " + (3 * trackSize);
		GameObject jump = new GameObject("JumpTrigger");
		jump.AddComponent<JumpTrigger>();
		// On the dry stretch past the start, turned with its waypoint so that its box spans the road.
		Transform dry = GameObject.Find("Waypoint 2").transform;
		jump.transform.position = dry.position;
		jump.transform.rotation = dry.rotation;
		BoxCollider jumpBox = jump.AddComponent<BoxCollider>();
		jumpBox.isTrigger = true;
		jumpBox.size = new Vector3(14, 6, 1);

		if (Application.loadedLevelName == "Canyon") {
			// On the second lap a rockslide closes the south-west corner and its waypoints move out onto a detour.
			RouteSwitcher route = new GameObject("RouteSwitcher").AddComponent<RouteSwitcher>();
			route.originalRoute = new Transform[3];
			route.alternativeRoute = new Transform[3];
			for (int i = 0; i < 3; i++) {
				route.originalRoute[i] = GameObject.Find("Waypoint " + (13 + i)).transform;
				route.alternativeRoute[i] = Child(route.gameObject, "Detour" + i, route.originalRoute[i].position * 1.3f).transform;
				route.alternativeRoute[i].rotation = route.originalRoute[i].rotation;
			}
			route.originalObjects = new GameObject("CanyonRoute");
			Child(route.originalObjects, "DetourBarrier", route.alternativeRoute[1].position);
			route.alternativeObjects = new GameObject("CanyonDetour");
			Child(route.alternativeObjects, "Rockslide", route.originalRoute[1].position).SetActive(false);
		}
	}

	/// <summary>An intro shot: a pan from one spot to another, looking at a point.</summary>
	static CameraPanToTarget Shot(CameraIntroPhase intro, Vector3 from, Vector3 to, Vector3 look, float tweenTime, float waitTime) {
		CameraPanToTarget shot = Child(intro.gameObject, "Shot" + intro.scripts.Count, from).AddComponent<CameraPanToTarget>();
		shot.transform.LookAt(look);
		shot.destination = Child(shot.gameObject, "Destination", Vector3.zero).transform;
		shot.destination.position = to;
		shot.destination.LookAt(look);
		shot.tweenTime = tweenTime;
		shot.waitTime = waitTime;
		return shot;
	}

	static Renderer Lamp(GameObject light, string name) {
		Renderer lamp = Child(light, name, Vector3.zero).AddComponent<MeshRenderer>();
		lamp.sharedMaterial = new Material(Shader.Find("Diffuse"));
		return lamp;
	}

	/// <summary>The cars scene: its root holds CarSelection with the car prefabs, in the menu's order.</summary>
	static void Cars() {
		CarSelection selection = new GameObject("_Cars").AddComponent<CarSelection>();
		selection.carPrefabs.Add(CarPrefab("Buggy", VehicleIdentity.Marty, 0.6f, 0.5f, 0.8f));
		selection.carPrefabs.Add(CarPrefab("Van", VehicleIdentity.Melman, 0.4f, 0.7f, 0.5f));
		selection.carPrefabs.Add(CarPrefab("Wagon", VehicleIdentity.Gloria, 0.8f, 0.4f, 0.6f));
		selection.carPrefabs.Add(CarPrefab("Rocket", VehicleIdentity.Alex, 0.9f, 0.9f, 0.7f, "Harbour"));
		selection.carPrefabs.Add(CarPrefab("Tractor", VehicleIdentity.DuBois, 0.5f, 0.6f, 0.9f));
	}

	/// <summary>
	/// A car prefab: the driving parts and the menu's car interface (name and icon art, stats, and the
	/// levels to finish before it can be chosen); sorted in the menu by its identity.
	/// </summary>
	static GameObject CarPrefab(string name, VehicleIdentity id, float acceleration, float speed, float handling, params string[] unlock) {
		return PlayerLoop.BuildPrefab(() => {
			GameObject car = new GameObject(name);
			CarParts(car);
			car.AddComponent<MinimapPointer>().icon = Art(name + "_pointer", 16, 16);
			ItemParts(car);
			CarInterface info = car.AddComponent<CarInterface>();
			info.vehicleID = id;
			info.sortRank = (int)id;
			info.screenID = info.vehicleNameID = "VEHICLE_" + name.ToUpperInvariant();
			info.screenName = Art(name + "_name", 200, 40);
			info.screenNameBig = Art(name + "_name_big", 300, 50);
			info.mainMenuIcon = Art(name + "_icon", 80, 80);
			info.HUDMug = Art(name + "_mug", 64, 64);
			info.resultIcon = Art(name + "_result", 64, 64);
			info.accelleration = acceleration;
			info.speed = speed;
			info.handling = handling;
			info.levelsFinishedToUnlock.AddRange(unlock);
			return car;
		});
	}
}
