// The race level's items, track features and hazards, and the item parts of a car.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The item listing (each item's prefab and its odds a rank), the poison effect on the main camera, two
	/// rows of gift boxes (the middle box of the second always evil) and one of each track feature and level
	/// hazard, placed along the racing line from the start line (t = 0) on, in the order a car meets them.
	/// </summary>
	static void TrackItems(Curve line) {
		// One Goo prefab serves two items: it is the goo projectile's landing prefab, and the
		// monkey's banana leaves it too, so a change here changes both.
		GameObject goo = Goo();
		ItemListing listing = new GameObject("ItemListing").AddComponent<ItemListing>();
		listing.tag = "ItemListing";
		// The trailing numbers are the entry's odds, one per rank in rank order: Speed has 1 at
		// the first rank, 2 at the second and 3 at the third.
		listing.items.Add(ItemEntry(Prefab("Speed", go => go.AddComponent<Speed>()), Item.ItemType.used, 1, 2, 3));
		listing.items.Add(ItemEntry(Missile(), Item.ItemType.thrown, 0, 2, 3));
		// Both thrown clouds come from Projectile, which gives each a GooProjectile; they differ
		// only in the prefab left where they land.
		listing.items.Add(ItemEntry(Projectile("GooProjectile", goo), Item.ItemType.thrown, 3, 2, 1));
		listing.items.Add(ItemEntry(Projectile("GasProjectile", GasCloud()), Item.ItemType.thrown, 2, 2, 1));
		listing.items.Add(ItemEntry(Prefab("CircusWings", go => {
			CircusWings wings = go.AddComponent<CircusWings>();
			wings.speed = 35;
			wings.baseSpeed = 20;
		}), Item.ItemType.used, 0, 1, 2));
		listing.items.Add(ItemEntry(Prefab("RingMastersHat", go => {
			RingMastersHat hat = go.AddComponent<RingMastersHat>();
			hat.transparentMat = Paint("Transparent", new Color(1, 1, 1, 0.5f));
			hat.activateEffect = Part(go, "Poof", Vector3.zero).AddComponent<ParticleSystem>();
		}), Item.ItemType.used, 2, 1, 1));
		// Index 5 is the ring master's hat, the sixth entry added (Speed 0, Missile 1, goo 2, gas
		// 3, wings 4, hat 5). Adding or moving an entry above it would put this unlock rule on
		// another item. ItemEntry gives each item a list of its own, so only the hat gets it.
		listing.items[5].requireLevelsForUnlock.Add("Harbour");

		// This is the camera RaceTrack creates before it calls this method; with no object tagged
		// MainCamera, FindWithTag returns null and the AddComponent calls fail.
		GameObject camera = GameObject.FindWithTag("MainCamera");
		PoisonCamEffect poison = camera.AddComponent<PoisonCamEffect>();
		poison.colorCorrection = camera.AddComponent<ColorCorrectionEffect>();
		poison.motionBlur = camera.AddComponent<MotionBlur>();
		// Motion blur and reverb start off; only the colour correction is live when added.
		poison.motionBlur.enabled = false;
		poison.soundEffect = camera.AddComponent<AudioReverbFilter>();
		poison.soundEffect.enabled = false;

		// i runs -1, 0, 1, so each row has three boxes: 4 m left of the line, on it, and 4 m
		// right. The second row's middle box gets chanceAtEvil 1 and its side boxes 0.1; the first
		// row keeps GiftPickup's own value.
		for (int i = -1; i <= 1; i++) {
			Gift(line, 0.1f, 4 * i);
			Gift(line, 0.56f, 4 * i).chanceAtEvil = i == 0 ? 1 : 0.1f;
		}

		// The two-size Box raises the collider by half its height, so this 12 by 2 by 2 trigger
		// stands on the road from 0 to 2 m.
		GameObject pad = Box(OnLine("SpeedUpArrow", line, 0.14f, 0, 0), new Vector3(12, 2, 2), true);
		pad.AddComponent<SpeedUpArrow>();
		SpeedArrow arrows = pad.AddComponent<SpeedArrow>();
		arrows.arrows = new GameObject[3];
		// i - 1 puts the arrows at -1, 0 and 1 along the pad's forward axis, in driving order;
		// each gets its own gray material from a separate Paint call.
		for (int i = 0; i < 3; i++) arrows.arrows[i] = Look(Part(pad, "Arrow" + i, new Vector3(0, 0, i - 1)), Paint("ArrowNeutral", Color.gray));
		// The neutral material is taken from the first arrow, so the other two arrows do not share
		// it.
		arrows.neutralMat = arrows.arrows[0].renderer.sharedMaterial;
		arrows.activeMat = Paint("ArrowActive", Color.yellow);
		arrows.timeBetweenMove = 0.2f;
		arrows.waitTime = 0.5f;
		arrows.layers = Utils.GetLayer("Road");

		Box(OnLine("SlowDownArrow", line, 0.18f, 0, 0), new Vector3(12, 2, 2), true).AddComponent<SlowDownArrow>();

		GameObject doors = Box(Look(OnLine("Doors", line, 0.22f, 0, 0), Paint("Doors", Color.white)), new Vector3(12, 4, 0.5f), true);
		doors.AddComponent<BreakThroughDoors>().doors = Pieces("BrokenDoors", 4);

		// Five metres right of the line and solid rather than a trigger, so a car hits the tires
		// instead of passing through.
		Box(OnLine("Tires", line, 0.26f, 5, 0), new Vector3(2, 1, 2), false).AddComponent<TireObstacle>();

		JumpPad jump = Box(OnLine("JumpPad", line, 0.29f, 0, 0), new Vector3(12, 1, 2), true).AddComponent<JumpPad>();
		jump.forwardSpeed = 15;
		// The landing point is the line at t = 0.34, which is 0.05 further on than the pad at
		// 0.29.
		jump.landZone = line.Evaluate(0.34f);
		// The sound and the spring's animation both listen to this same pad.
		jump.gameObject.AddComponent<PlaySoundOnJump>().jumpPad = jump;
		PlayAnimationOnJump spring = Part(jump.gameObject, "Spring", Vector3.zero).AddComponent<PlayAnimationOnJump>();
		spring.jumpPad = jump;
		// Clips returns the spring's Animation with one 0.5 s clip named "spring", the name anim
		// plays.
		spring.animation = Clips(spring.gameObject, "spring", 0.5f);
		spring.anim = "spring";

		GameObject ramp = OnLine("Ramp", line, 0.395f, 0, 0);
		ramp.AddComponent<Ramp>();
		// The slope is lowered 0.1 m and pitched -10° about x, which lifts its far end, so it
		// climbs in the direction of travel. The exit trigger at z = 4.5 sits near the top of its
		// 10 m length, which runs from local z -5 to 5.
		GameObject slope = Box(Part(ramp, "Slope", new Vector3(0, -0.1f, 0)), new Vector3(12, 1, 10), false);
		slope.layer = LayerMask.NameToLayer("Road");
		slope.tag = "IgnoreStuck";
		slope.transform.localRotation = Quaternion.Euler(-10, 0, 0);
		Box(Part(ramp, "RampExit", new Vector3(0, 2, 4.5f)), new Vector3(12, 3, 1), true).AddComponent<RampExitTrigger>().landingBoostPower = 1.5f;

		// Lowered 0.8 m into the basin RaceTrack leaves at the same t = 0.45. The 0.6 m tall box
		// spans -0.8 to -0.2, so its top meets waterLevel -0.2.
		GameObject water = Box(OnLine("Water", line, 0.45f, 0, -0.8f), new Vector3(12, 0.6f, 16), true);
		water.tag = "InteractiveWater";
		water.AddComponent<WaterTrigger>();
		water.AddComponent<WaterBob>().waterLevel = -0.2f;
		// The waypoint is looked up by name, so one named "Waypoint 6" must already exist;
		// otherwise Find returns null and GetComponent throws.
		water.AddComponent<TimeRespawnTrigger>().respawnWaypoint = GameObject.Find("Waypoint 6").GetComponent<Waypoint>();

		BigJellyFishMover jelly = Box(OnLine("BigJellyFish", line, 0.49f, 0, 1), new Vector3(2, 2, 2), true).AddComponent<BigJellyFishMover>();
		jelly.rotator = Part(jelly.gameObject, "Rotator", Vector3.zero).transform;
		jelly.movementAxis = new Vector3(14, 0, 0);
		// A shock on the car it stings: Electricity sits on the car's box, on the side facing the camera.
		jelly.electricityPrefab = Prefab("Electricity", go => {
			go.AddComponent<ParticleEmitter>().maxEmission = 30;
			go.AddComponent<Electricity>();
		});

		CowMover cows = OnLine("CowPasture", line, 0.53f, 0, 0).AddComponent<CowMover>();
		// The two targets stand 8 m either side of the pasture's centre, turned to face left and
		// right, and the cow starts on the left one.
		cows.movPos = new[] { Part(cows.gameObject, "Left", new Vector3(-8, 0, 0)).transform, Part(cows.gameObject, "Right", new Vector3(8, 0, 0)).transform };
		cows.movPos[0].localRotation = Quaternion.Euler(0, -90, 0);
		cows.movPos[1].localRotation = Quaternion.Euler(0, 90, 0);
		cows.cow = Box(Part(cows.gameObject, "Cow", new Vector3(-8, 0, 0)), new Vector3(1, 1.5f, 2), true);
		cows.cow.AddComponent<CowObstacle>();
		// Walk lasts 1 s and hit lasts 0.5 s; the returned Animation stays on the cow and is not
		// kept here.
		Clips(cows.cow, "walk", 1, "hit", 0.5f);
		cows.speed = 3;
		cows.rotateSpeed = 180;
		cows.layers = Utils.GetLayer("Road");

		GiantPropeller propeller = OnLine("GiantPropeller", line, 0.6f, 0, 7.5f).AddComponent<GiantPropeller>();
		propeller.rotator = Part(propeller.gameObject, "Rotor", Vector3.zero).transform;
		propeller.rotationSpeed = 90;
		// The collider is raised by half its height, so the 14 m blade runs from the rotor's
		// centre upward and sweeps a 14 m radius as the rotor turns at 90.
		Box(Part(propeller.rotator.gameObject, "Blade", Vector3.zero), new Vector3(1, 14, 1), true).AddComponent<GiantPropellerCollider>();

		GumballMachine gumballs = OnLine("GumballMachine", line, 0.64f, 9, 0).AddComponent<GumballMachine>();
		gumballs.spawner = Part(gumballs.gameObject, "Spawner", new Vector3(0, 0.5f, 0)).transform;
		// The machine stands 9 m right of the line, so turning the spawner -90° about y faces it
		// left, back toward the road.
		gumballs.spawner.localRotation = Quaternion.Euler(0, -90, 0);
		gumballs.spawnSound = "gumball_spawn";
		gumballs.gumBall = Prefab("Gumball", go => {
			// The gumball's 1 m collider is centred on it rather than raised; it has mass 10 and
			// no gravity.
			Body(Look(Box(go, Vector3.zero, Vector3.one, false), Paint("Gumball", Color.white)), 10, false);
			go.AddComponent<Gumball>();
		});

		RockSpawner rocks = OnLine("RockSpawner", line, 0.665f, 0, 6).AddComponent<RockSpawner>();
		rocks.spawner = rocks.transform;
		// The rock falls with gravity on and leaves no patch, so its layers are 0.
		rocks.rock = Ball("Rock", 1.5f, true, "Impact", "rock_hits_car", "rock_falling", Pieces("RockPieces", 3), null);

		SnowBallSpawner snow = Box(OnLine("SnowBallSpawner", line, 0.72f, 0, 0), new Vector3(12, 3, 2), true).AddComponent<SnowBallSpawner>();
		snow.spawnPos = OnLine("SnowBallStart", line, 0.76f, 19, 1).transform;
		// Setting parent keeps the world pose, so the start point stays 19 m right of and 1 m
		// above the line at t = 0.76; facing -right turns it toward the line.
		snow.spawnPos.parent = snow.transform;
		snow.spawnPos.forward = -snow.spawnPos.right;
		snow.snowBall = Ball("Snowball", 2, false, "Snow", "snowball_hits_car", "snowball-rolling", Pieces("SnowChunks", 3), Prefab("SnowPatch", go => {
			Box(go, Vector3.zero, new Vector3(5, 1, 5), true);
			go.AddComponent<SnowPatch>();
		}));

		ThrowingMonkey monkey = Clips(OnLine("ThrowingMonkey", line, 0.8f, 9, 0), "throw", 1, "idle", 2).gameObject.AddComponent<ThrowingMonkey>();
		// The CreateProjectile event fires half way through the 1 s throw clip. Animation events
		// call methods on the object that holds the Animation, which here is the monkey itself.
		ClipEvent(monkey.animation["throw"].clip, "CreateProjectile", 0.5f);
		monkey.animProp = monkey.gameObject.AddComponent<AnimationProperties>();
		monkey.handPos = Part(monkey.gameObject, "Hand", new Vector3(0, 2, 0)).transform;
		// The monkey is 9 m right of the line, so x = -9 brings this trigger back onto the road, 7
		// m before the monkey along the line.
		monkey.trigger = Box(Part(monkey.gameObject, "MonkeyTrigger", new Vector3(-9, 0, -7)), new Vector3(14, 4, 14), true).AddComponent<MonkeyTrigger>();
		monkey.projectile = Prefab("MonkeyProjectile", go => {
			Look(go, Paint("Banana", Color.yellow));
			go.AddComponent<MonkeyProjectile>().goo = goo;
		});

		Robot robot = OnLine("Robot", line, 0.84f, -12, 0).AddComponent<Robot>();
		robot.stompAnimation = "stomp";
		robot.gameObject.AddComponent<AnimationProperties>();
		GameObject model = Part(robot.gameObject, "Model", Vector3.zero);
		// The Animation and its events sit on Model, so Prestomp at 0.5 s and Stomp at 1 s of the
		// 1.5 s clip reach RobotEvents, which is also on Model rather than on the Robot root.
		AnimationClip stomp = Clips(model, "stomp", 1.5f)["stomp"].clip;
		ClipEvent(stomp, "Prestomp", 0.5f);
		ClipEvent(stomp, "Stomp", 1);
		RobotEvents events = model.AddComponent<RobotEvents>();
		events.foot = Part(model, "Foot", new Vector3(3, 0, 0));
		events.moveLegSound = "robot_moveleg";
		events.impactSound = "robot_stomp";

		UFO ufo = OnLine("UFO", line, 0.88f, 0, 15).AddComponent<UFO>();
		ufo.lights = Look(Part(ufo.gameObject, "Lights", Vector3.zero), Paint("UFOLights", Color.green)).renderer;
		ufo.electricity = Part(ufo.gameObject, "Electricity", Vector3.zero).AddComponent<ParticleRenderer>();
		// The beam hangs 7 m under a UFO that floats 15 m up, which puts it 8 m above the line.
		Beam beam = Look(Part(ufo.gameObject, "Beam", new Vector3(0, -7, 0)), Paint("Beam", Color.green)).AddComponent<Beam>();
		beam.beamSpeed = 0.5f;
		beam.beamSoundID = "ufo_beam";
		beam.closeEncountersID = "ufo_tune";

		// The negative side puts the pit 14 m left of the line.
		Box(OnLine("Pit", line, 0.92f, -14, 0), new Vector3(8, 4, 8), true).AddComponent<RespawnTrigger>().mode = RespawnTrigger.RespawnTriggerMode.respawnOnEnter;
	}

	/// <summary>A car's item parts: its inventory's race position, a body to see through and the circus wings.</summary>
	static void ItemParts(GameObject car) {
		// CarParts adds both components, and CarPrefab calls it first; before that, GetComponent
		// would return null.
		car.GetComponent<Inventory>().racePosition = car.GetComponent<RacePosition>();
		// Water multiplies the body's drag.
		car.rigidbody.drag = 0.1f;
		// Paint names each body's material after its car.
		Look(car.transform.Find("Body").gameObject, Paint(car.name, Color.red));
		// Child, unlike Part, does not reset the local rotation.
		GameObject wings = Look(Child(car, "Wings", new Vector3(0, 1, 0)), Paint("Wings", Color.white));
		// Foldout lasts 0.5 s and fly lasts 1 s.
		Clips(wings, "foldout", 0.5f, "fly", 1);
		wings.AddComponent<CircusWingsGraphics>();
	}

	/// <summary>
	/// Each entry gets a 64 by 64 icon named after the prefab (for example "Missile_icon"), a
	/// minimum distance of 1000 and an unlock list of its own.
	/// </summary>
	static Item ItemEntry(GameObject prefab, Item.ItemType type, params float[] oddsPerRank) {
		Item item = new Item();
		item.type = type;
		item.spawnedObjectPrefab = prefab;
		item.icon = Art(prefab.name + "_icon", 64, 64);
		item.oddsPerRank.AddRange(oddsPerRank);
		item.minimumDistanceToNextRacer = 1000;
		item.requireLevelsForUnlock = new List<string>();
		return item;
	}

	static GameObject Missile() {
		return Prefab("Missile", go => {
			// Mass 1 with gravity off, so the missile does not fall; drag 3 slows it.
			Body(Box(go, Vector3.zero, new Vector3(0.4f, 0.4f, 1.2f), false), 1, false).drag = 3;
			go.AddComponent<BulletRaycaster>();
			Missile missile = go.AddComponent<Missile>();
			missile.layerMask = Utils.GetLayer("Vehicle");
			missile.poofPrefab = Particles("MissilePoof");
			missile.minWait = 5;
			missile.maxWait = 10;
		});
	}

	/// <summary>A thrown item: it falls beside the thrower and leaves its landing prefab where it hits.</summary>
	static GameObject Projectile(string name, GameObject landing) {
		return Prefab(name, go => {
			// A half-metre cube of mass 1 with gravity on, so the thrown item falls.
			Body(Box(go, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), false), 1, true);
			GooProjectile projectile = go.AddComponent<GooProjectile>();
			projectile.gooPrefab = landing;
			projectile.minWait = 5;
			projectile.maxWait = 10;
		});
	}

	static GameObject Goo() {
		return Prefab("Goo", go => {
			go.tag = "Goo";
			// A trigger pad 4 by 4 and 1 m tall; the projector 3 m above it, with a 60° field of
			// view, throws the green material down onto it.
			Box(go, Vector3.zero, new Vector3(4, 1, 4), true);
			Projector projector = Child(go, "Projector", Vector3.up * 3).AddComponent<Projector>();
			projector.material = Paint("Goo", Color.green);
			projector.fieldOfView = 60;
			go.AddComponent<Goo>().power = 3000;
		});
	}

	static GameObject GasCloud() {
		return Prefab("GasCloud", go => {
			Box(go, Vector3.zero, new Vector3(6, 3, 6), true);
			Child(go, "Gas", Vector3.zero).AddComponent<ParticleEmitter>();
			GasCloud gas = go.AddComponent<GasCloud>();
			// The three layer masks are ORed, so the cloud finds ground on any of the road,
			// surface or offroad layers; it holds 1.5 m above that ground.
			gas.groundLayers = Utils.GetLayer("Road") | Utils.GetLayer("Surface") | Utils.GetLayer("Offroad");
			gas.heightFromGround = 1.5f;
		});
	}

	/// <summary>A gift box across the racing line at t, side metres right of it.</summary>
	static GiftPickup Gift(Curve line, float t, float side) {
		// Each gift gets fresh particle prefabs and materials from its own calls, so no two gifts
		// share them.
		GameObject gift = Box(OnLine("Gift", line, t, side, 0), new Vector3(2, 2, 2), true);
		Look(Part(gift, "Box", Vector3.up), Paint("Gift", Color.blue));
		GiftPickup pickup = gift.AddComponent<GiftPickup>();
		pickup.particlePrefab = Particles("GiftParticles");
		pickup.evilParticlePrefab = Particles("EvilGiftParticles");
		pickup.normalFadeMaterial = Paint("GiftFade", Color.blue);
		pickup.evilMaterial = Paint("EvilGift", Color.red);
		pickup.evilFadeMaterial = Paint("EvilGiftFade", Color.red);
		return pickup;
	}

	/// <summary>A rolling or falling ball that hits a car (effect), breaks into pieces and leaves a patch where
	/// it lies on the road (none if patch is null).</summary>
	static GameObject Ball(string name, float size, bool falls, string effect, string impactSound, string rollSound, GameObject pieces, GameObject patch) {
		return Prefab(name, go => {
			// The collider is a trigger cube with sides of size metres; mass is 50, and gravity is
			// on only when falls is set.
			Body(Look(Box(go, Vector3.zero, Vector3.one * size, true), Paint(name, Color.white)), 50, falls);
			Snowball ball = go.AddComponent<Snowball>();
			ball.snowBall = go;
			ball.destroyed = pieces;
			ball.explodeEffect = Particles(name + "Burst");
			ball.snowPatch = patch;
			// Without a patch, the ball looks for no layers (0).
			ball.layers = patch != null ? Utils.GetLayer("Road") : 0;
			ball.effectOnVehicle = effect;
			ball.impactSoundID = impactSound;
			ball.rollSoundID = rollSound;
			ball.lifeTime = 10;
		});
	}

	/// <summary>Broken pieces that blast apart and sink; a car they touch is not stuck on them.</summary>
	static GameObject Pieces(string name, int count) {
		return Prefab(name, go => {
			// Integer division spreads the pieces around the centre: count 4 gives x = -2, -1, 0,
			// 1, and count 3 gives -1, 0, 1.
			for (int i = 0; i < count; i++)
				Body(Look(Box(Child(go, "Piece" + i, new Vector3(i - count / 2, 1, 0)), Vector3.zero, Vector3.one, false), Paint(name, Color.gray)), 5, true).tag = "IgnoreStuck";
			go.AddComponent<ExplodeStuff>();
		});
	}

	/// <summary>Particles that go away after a while.</summary>
	static GameObject Particles(string name) {
		return Prefab(name, go => {
			go.AddComponent<ParticleEmitter>();
			// Each instance is removed after a lifeTime of 2.
			go.AddComponent<WaitAndDestroy>().lifeTime = 2;
		});
	}

	/// <summary>A child in its parent's pose.</summary>
	static GameObject Part(GameObject parent, string name, Vector3 localPosition) {
		// A new object starts with the identity world rotation, which parenting keeps; without
		// this reset, a part of a turned parent would not face its parent's way.
		GameObject part = Child(parent, name, localPosition);
		part.transform.localRotation = Quaternion.identity;
		return part;
	}

	static GameObject Prefab(string name, System.Action<GameObject> build) {
		// build runs on the new, still empty object before it is returned to
		// PlayerLoop.BuildPrefab, so every component the callback sets up is part of the prefab.
		return PlayerLoop.BuildPrefab(() => {
			GameObject go = new GameObject(name);
			build(go);
			return go;
		});
	}

	/// <summary>An object at the racing line's point t, facing along the line, side metres to its right and height above.</summary>
	static GameObject OnLine(string name, Curve line, float t, float side, float height) {
		Vector3 forward = line.Derivative(t).normalized;
		GameObject go = new GameObject(name);
		// Cross(up, forward) is the line's right: for forward (0, 0, 1) it is (1, 0, 0), so side 5
		// moves 5 m to +x and negative sides go left. Height is along world up, not the curve's
		// normal.
		go.transform.position = line.Evaluate(t) + Vector3.Cross(Vector3.up, forward) * side + Vector3.up * height;
		go.transform.forward = forward;
		return go;
	}

	static GameObject Box(GameObject go, Vector3 size, bool trigger) {
		// The collider is raised by half its height, so its bottom face sits on the object's
		// origin: size y 4 gives centre y 2 and a box from 0 to 4.
		return Box(go, Vector3.up * size.y / 2, size, trigger);
	}

	static GameObject Box(GameObject go, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static Rigidbody Body(GameObject go, float mass, bool gravity) {
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = mass;
		body.useGravity = gravity;
		return body;
	}

	static GameObject Look(GameObject go, Material material) {
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}

	static Material Paint(string name, Color color) {
		// Every call makes a new material on the Diffuse shader, even when the name repeats.
		Material material = new Material(Shader.Find("Diffuse"));
		material.name = name;
		material.color = color;
		return material;
	}

	/// <summary>An Animation with the named clips of the given lengths: name, length, name, length...</summary>
	static Animation Clips(GameObject go, params object[] clips) {
		Animation animation = go.AddComponent<Animation>();
		// The arguments alternate name and length, and Convert.ToSingle takes ints and floats
		// alike, so ("walk", 1, "hit", 0.5f) gives a 1 s walk and a 0.5 s hit.
		for (int i = 0; i < clips.Length; i += 2) {
			AnimationClip clip = new AnimationClip();
			clip.name = (string)clips[i];
			clip.length = System.Convert.ToSingle(clips[i + 1]);
			animation.AddClip(clip, clip.name);
		}
		return animation;
	}

	static void ClipEvent(AnimationClip clip, string function, float time) {
		AnimationEvent e = new AnimationEvent();
		e.functionName = function;
		// time is in seconds into the clip.
		e.time = time;
		clip.AddEvent(e);
	}
}
