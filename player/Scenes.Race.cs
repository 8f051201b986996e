// The race levels: each track's level scene, and the cars scene that its loader and car selection's add.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// A track's level: the race track, and the loader adding the cars scene, from which CarSelection
	/// spawns the chosen car as the player's and the AI cars on the start positions.
	/// </summary>
	static void RaceLevel() {
		RaceTrack();
		Loader("_Cars");
		new GameObject("RaceStarter").AddComponent<RaceStarter>();
	}

	/// <summary>The cars scene: its root holds CarSelection with the car prefabs, in the menu's order.</summary>
	static void Cars() {
		CarSelection selection = new GameObject("_Cars").AddComponent<CarSelection>();
		selection.carPrefabs.Add(CarPrefab("Buggy", VehicleIdentity.Marty, 0.6f, 0.5f, 0.8f));
		selection.carPrefabs.Add(CarPrefab("Van", VehicleIdentity.Melman, 0.4f, 0.7f, 0.5f));
		selection.carPrefabs.Add(CarPrefab("Wagon", VehicleIdentity.Gloria, 0.8f, 0.4f, 0.6f));
		selection.carPrefabs.Add(CarPrefab("Rocket", VehicleIdentity.Alex, 0.9f, 0.9f, 0.7f, "Harbour"));
	}

	/// <summary>
	/// A car prefab: the driving parts and the menu's car interface (name and icon art, stats, and the
	/// levels to finish before it can be chosen); sorted in the menu by its identity.
	/// </summary>
	static GameObject CarPrefab(string name, VehicleIdentity id, float acceleration, float speed, float handling, params string[] unlock) {
		return PlayerLoop.BuildPrefab(() => {
			GameObject car = new GameObject(name);
			CarParts(car);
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
