/*
 * Tests items and track hazards in loaded races. Give forces the Inventory to hand out one listing
 * item and waits out its cycle, and Use taps the item button over two frames. SpeedPastTheArrows
 * and MissileBehindTheRival set up repeatable drives for comparisons. The other tests check the
 * listing's odds by rank, AI item use, gifts, the propeller, the jellyfish, the cow, the gumball
 * machine, boost, missiles, goo and wings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests {
	const int speed = 0, missile = 1, goo = 2;

	/// <summary>Hands the car the listing's item at that index (Inventory's own debug override) and waits out the cycle.</summary>
	static Inventory Give(GameObject car, int item) {
		Inventory inventory = car.GetComponent<Inventory>();
		inventory.force = item;
		inventory.FoundGift();
		// Putting force back to -1 ends the override, so later gifts are not forced.
		inventory.force = -1;
		// 200 frames wait out the item cycle before the item can be used.
		Player.Frames(200);
		return inventory;
	}

	/// <summary>Presses and releases the item button, as the player does.</summary>
	static void Use() {
		Input.SetButton("ActivateItem", true);
		Player.Frames(1);
		Input.SetButton("ActivateItem", false);
		Player.Frames(1);
	}

	[Fact]
	public void TheListingPicksByTheOddsOfTheCarsRankAndNeverOneWithoutOdds() {
		DrivingTests.LoadRace();
		ItemListing listing = GameObject.FindWithTag("ItemListing").GetComponent<ItemListing>();
		RacePosition leader = Object.FindObjectsOfType(typeof(RacePosition)).Cast<RacePosition>().First(p => p.currentRank == 1);
		VehicleIdentity id = leader.GetComponent<CarInterface>().vehicleID;
		// 400 draws are made for the leader: none may be a missile, wings or hat, and goo must
		// come up more than twice as often as speed.
		string[] picks = Enumerable.Range(0, 400).Select(i => listing.PickRandom(id, leader).spawnedObjectPrefab.name).ToArray();
		Assert.DoesNotContain("Missile", picks);
		Assert.DoesNotContain("CircusWings", picks);
		Assert.DoesNotContain("RingMastersHat", picks);
		Assert.True(picks.Count(p => p == "GooProjectile") > 2 * picks.Count(p => p == "Speed"));
	}

	[Fact]
	public void AnAICarUsesItsItemAfterItsWaitWithNoErrorDuringTheCycle() {
		DrivingTests.LoadRace();
		Inventory inventory = GameObject.FindWithTag("Racer").GetComponent<Inventory>();
		int errors = 0;
		Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) errors++; });
		inventory.force = goo;
		inventory.FoundGift();
		inventory.force = -1;
		bool used = false;
		// Up to 900 frames are run for the AI to use the goo; hasItem turning false is taken as
		// use.
		for (int i = 0; i < 900 && !used; i++) {
			Player.Frames(1);
			used = !inventory.hasItem;
		}
		Application.RegisterLogCallback(null);
		Assert.Equal(0, errors);
		Assert.True(used);
	}

	[Fact]
	public void AGiftGivesAnItemAfterTheCycleAndNoneWhileTheCarHoldsOne() {
		GameObject car = DrivingTests.LoadRace();
		Inventory inventory = car.GetComponent<Inventory>();
		GiftPickup[] gifts = Object.FindObjectsOfType(typeof(GiftPickup)).Cast<GiftPickup>()
			.Where(g => g.GetComponentInChildren<Renderer>().sharedMaterial.name == "Gift").ToArray();
		car.transform.position = gifts[0].transform.position + Vector3.up * 0.3f;
		Player.Frames(3);
		Assert.True(inventory.hasItem);
		Use();
		Assert.True(inventory.hasItem);

		Player.Frames(200);
		Item item = inventory.currentItem;
		car.transform.position = gifts[gifts.Length - 1].transform.position + Vector3.up * 0.3f;
		Player.Frames(200);
		// Reaching a second gift while an item is held must leave the same Item instance.
		Assert.Same(item, inventory.currentItem);
	}

	/// <summary>The player's speed after driving three seconds from ten metres before the speed-up arrow, with only the given arrow in place.</summary>
	static float SpeedPastTheArrows(string arrow) {
		GameObject car = DrivingTests.LoadRace();
		Transform speedUp = GameObject.Find("SpeedUpArrow").transform;
		// The car starts ten units behind the arrow along its forward and faces its way, so full
		// throttle drives over it.
		car.transform.position = speedUp.position - speedUp.forward * 10 + Vector3.up * 0.3f;
		car.transform.rotation = speedUp.rotation;
		// Only the named arrow stays active; null switches both off for the baseline.
		foreach (string name in new[] { "SpeedUpArrow", "SlowDownArrow" }) GameObject.Find(name).SetActive(name == arrow);
		Input.SetAxis("Vertical", 1);
		Player.Frames(180);
		return car.rigidbody.velocity.magnitude;
	}

	[Fact]
	public void TheSpeedUpArrowLeavesTheCarFasterThanTheSameDriveWithoutItAndTheSlowDownArrowSlower() {
		float without = SpeedPastTheArrows(null);
		Assert.True(SpeedPastTheArrows("SpeedUpArrow") > without + 3);
		Assert.True(SpeedPastTheArrows("SlowDownArrow") < without - 3);
	}

	[Fact]
	public void TheGiantPropellerSpinsAboutItsOwnRightAxis() {
		DrivingTests.LoadRace();
		Transform propeller = GameObject.Find("GiantPropeller").transform, rotor = propeller.Find("Rotor");
		// The rotor's right must stay within a degree of the propeller's, while its up has turned
		// at least 10 degrees, which only a spin about the right axis gives.
		Assert.InRange(Vector3.Angle(rotor.right, propeller.right), 0, 1);
		Assert.InRange(Vector3.Angle(rotor.up, propeller.up), 10, 180);
	}

	[Fact]
	public void AJellyfishShockStaysWhereItWasWhenItsEffectEnds() {
		GameObject car = DrivingTests.LoadRace();
		Vector3 jelly = GameObject.Find("BigJellyFish").transform.position;
		car.transform.position = new Vector3(jelly.x, 0.3f, jelly.z);
		Player.Frames(3);
		Transform shock = GameObject.Find("Electricity(Clone)").transform;
		Player.Frames(240);
		// After 240 frames the shock is unparented and left within 10 units of the jellyfish.
		Assert.Null(shock.parent);
		Assert.InRange(Vector3.Distance(shock.position, jelly), 0, 10);
		// A sting while no main camera is on (the highscore table's) ends as well.
		Vector3 away = car.transform.position + Vector3.right * 30;
		car.transform.position = away;
		Player.Frames(3);
		Camera.main.enabled = false;
		car.transform.position = new Vector3(jelly.x, 0.3f, jelly.z);
		Player.Frames(3);
		car.transform.position = away;
		Player.Frames(240);
		// The second sting, with the main camera off, must also leave no shock under the car.
		Assert.Null(car.transform.Find("Electricity(Clone)"));
	}

	[Fact]
	public void ACowHitAgainWithinASecondStandsAFullSecondAfterTheSecondHit() {
		GameObject car = DrivingTests.LoadRace();
		Transform cow = GameObject.Find("CowPasture").transform.Find("Cow");
		Vector3 away = car.transform.position;
		// There are two hits 30 frames apart, with the car moved off for 28 frames after each; the
		// cow must then not move over the next 25 frames.
		for (int hit = 0; hit < 2; hit++) {
			car.transform.position = cow.position + Vector3.up * 0.3f;
			Player.Frames(2);
			car.transform.position = away;
			Player.Frames(28);
		}
		Vector3 at = cow.position;
		Player.Frames(25);
		Assert.InRange(Vector3.Distance(cow.position, at), 0, 0.01f);
	}

	[Fact]
	public void AGumballMachineWithSpawningOffPlaysNoSpawnSound() {
		Player.Start();
		Application.LoadLevel("Harbour");
		// LoadPending is called so the machine can be found right after LoadLevel, before spawning
		// is turned off.
		Application.LoadPending();
		GameObject.Find("GumballMachine").GetComponent<GumballMachine>().spawn = false;
		Player.Frames(60);
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.clip != null && a.clip.name == "gumball_spawn");
	}

	[Fact]
	public void TheBoostRaisesEngineBoostForItsDuration() {
		GameObject car = DrivingTests.LoadRace();
		Give(car, speed);
		car.transform.position = new Vector3(-40, 0.3f, -65);
		Player.Frames(10);
		Use();
		Engine engine = car.GetComponent<Engine>();
		Player.Frames(60);
		// Boost is on 60 and 360 frames after use, and off 90 frames later.
		Assert.True(engine.boost);
		Player.Frames(5 * 60);
		Assert.True(engine.boost);
		Player.Frames(90);
		Assert.False(engine.boost);
	}

	/// <summary>Gives the player's car a missile and sets it on the start straight behind the rival (its AI off) at x, both heading on, the rival at 10 m/s.</summary>
	static GameObject MissileBehindTheRival(float x) {
		GameObject car = DrivingTests.LoadRace(), rival = GameObject.FindWithTag("Racer");
		// Every AIInput on the rival is switched off, not only the first, so only the test moves
		// it.
		foreach (AIInput driver in rival.GetComponents<AIInput>()) driver.enabled = false;
		Give(car, missile);
		car.transform.position = new Vector3(-35, 0.3f, -40);
		rival.transform.position = new Vector3(x, 0.3f, -40);
		rival.transform.forward = car.transform.forward = Vector3.right;
		Player.Frames(10);
		rival.rigidbody.velocity = Vector3.right * 10;
		return rival;
	}

	[Fact]
	public void AMissileHitSlowsTheCarAhead() {
		GameObject rival = MissileBehindTheRival(-20);
		Use();
		Player.Frames(180);
		Assert.InRange(rival.rigidbody.velocity.magnitude, 0, 3);
	}

	[Fact]
	public void AMissileInRangeOfItsTargetOverSeveralPhysicsStepsOfAFrameExplodesOnce() {
		// The rival at -27 starts 8 units ahead of the car at -35, closer than the -20, or 15
		// units, of the hit test.
		MissileBehindTheRival(-27);
		// Four physics steps a frame, as a frame four times the physics step long gives.
		float step = Time.fixedDeltaTime;
		// A quarter of the step gives four physics steps per frame; finally restores the step.
		Time.fixedDeltaTime = step / 4;
		try {
			Use();
			Player.Frames(60);
		} finally {
			Time.fixedDeltaTime = step;
		}
		// Exactly one MissilePoof clone may exist: one explosion for the several steps spent in
		// range.
		Assert.Single(Object.FindObjectsOfType(typeof(ParticleEmitter)).Cast<ParticleEmitter>(), p => p.name == "MissilePoof(Clone)");
	}

	[Fact]
	public void GooMakesACarSlipOnceItIsGroundedAndOnlyOnce() {
		GameObject car = DrivingTests.LoadRace(), rival = GameObject.FindWithTag("Racer");
		foreach (AIInput driver in rival.GetComponents<AIInput>()) driver.enabled = false;
		Give(car, goo);
		Use();
		Player.Frames(30);
		Vector3 puddle = GameObject.FindWithTag("Goo").transform.position;
		VehicleControls controls = rival.GetComponent<VehicleControls>();
		rival.transform.position = puddle + Vector3.up * 0.1f;
		Player.Frames(2);
		// Two frames on the puddle start the slip, and ten more end it.
		Assert.True(controls.tractionActive);
		Player.Frames(10);
		Assert.False(controls.tractionActive);

		// A kinematic rival stays on the puddle; after 150 frames traction must be back on, with
		// no second slip.
		rival.rigidbody.isKinematic = true;
		Player.Frames(150);
		Assert.True(controls.tractionActive);
	}

	[Fact]
	public void WingsActivatedAgainWhileTheyFoldInStayShownAndFly() {
		GameObject car = DrivingTests.LoadRace();
		CircusWingsGraphics wings = car.GetComponentInChildren<CircusWingsGraphics>();
		wings.Activate();
		Player.Frames(60);
		wings.Deactivate();
		Player.Frames(10);
		// Activating again 10 frames after Deactivate, while the wings fold in, must end with them
		// shown and flying.
		wings.Activate();
		Player.Frames(60);
		Assert.True(wings.renderer.enabled);
		Assert.True(wings.animation.IsPlaying("fly"));
	}
}
