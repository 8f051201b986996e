// "_Ambient": a small scene of the level's ambient animation and rendering effects, each placed where its
// script needs a place, seen by a main camera that a dolly moves to and fro.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The main camera (gradient, sepia and refraction image effects) rides a dolly; around it turn, float,
	/// walk, fly, scroll, fade and cull the ambient props; a visitor that `teleport Visitor -20 1 -10` puts
	/// in the gate stops the giraffe; a sign shows the text generator's texture; a HUD camera places a
	/// scrolling icon.
	/// </summary>
	static void Ambient() {
		RacePhase.inProgress = true; // balloons rise while a race is on

		// The track runs 70 m along z at a height of 10, from (0, 10, -110) to (0, 10, -40). The
		// dolly below is placed on the track's second point, not its first.
		CurveObject track = Curve("CameraTrack", new Vector3(0, 10, -110), new Vector3(0, 10, -40));
		GondolaControl dolly = Place(null, "Dolly", new Vector3(0, 10, -40)).AddComponent<GondolaControl>();
		dolly.curve = track;
		dolly.speed = 5;
		// The camera sits at the dolly's own origin as its child, so it goes wherever the dolly is
		// moved.
		GameObject camera = Place(dolly.gameObject, "Main Camera", Vector3.zero);
		// Unity's Camera.main finds a camera by this tag.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GradientMultiplier gradient = camera.AddComponent<GradientMultiplier>();
		gradient.top = Color.white;
		gradient.bottom = Color.grey;
		SepiaToneEffect sepia = camera.AddComponent<SepiaToneEffect>();
		// The image effects get their shaders by name. Shader.Find returns null for a name it does
		// not know.
		sepia.shader = Shader.Find("Hidden/Sepiatone Effect");
		sepia.showEffect = true;
		PostRefract refract = camera.AddComponent<PostRefract>();
		refract.shader = Shader.Find("Hidden/PostRefract");
		// The refraction camera is a child of the main camera at zero offset, so it shares the
		// main camera's position.
		GameObject refraction = Place(camera, "RefractionCamera", Vector3.zero);
		// The refraction camera is disabled, so it does not render on its own each frame. The
		// RefractionRenderer on the same object is what PostRefract is given as rennie.
		refraction.AddComponent<Camera>().enabled = false;
		refract.rennie = refraction.AddComponent<RefractionRenderer>();
		refract.rennie.writeZ = Shader.Find("Hidden/WriteZ");
		refract.rennie.refractionLayers = Physical.GetLayer("Water");

		Rotate windmill = Prop(null, "Windmill", new Vector3(-10, 6, 15)).AddComponent<Rotate>();
		windmill.axis = Vector3.forward;
		windmill.speed = 90;
		windmill.gameObject.AddComponent<PlayLoopingInterval>().soundIDs = new[] { "rampsqueek" };

		BalloonGenerator balloons = Place(null, "Balloons", new Vector3(-15, 3, 0)).AddComponent<BalloonGenerator>();
		// BuildPrefab takes a builder rather than a built object. The balloon root stays empty,
		// and its visible quad is the Skin child made by Prop.
		balloons.balloonPrefabs = new[] { PlayerLoop.BuildPrefab(() => {
			GameObject balloon = Place(null, "Balloon", Vector3.zero);
			Prop(balloon, "Skin", Vector3.zero);
			balloon.AddComponent<Balloon>();
			return balloon;
		}) };

		// There are two cows, side by side: i = 0 gives (25, 0, 20) and i = 1 gives (29, 0, 20).
		// Each gets its own Animation with a single "idle" clip.
		for (int i = 0; i < 2; i++) {
			GameObject cow = Prop(null, "Cow" + i, new Vector3(25 + 4 * i, 0, 20));
			cow.AddComponent<BackgroundCows>().animation = Clips(cow, "idle");
		}
		// This relies on the loop above having already named an object "Cow0". Only that first cow
		// gets the random moo.
		PlaySoundWithRandomInterval moo = GameObject.Find("Cow0").AddComponent<PlaySoundWithRandomInterval>();
		moo.soundID = "cow-hits-car";
		moo.minTime = 3;
		moo.maxTime = 8;
		GameObject monkey = Prop(null, "Monkey", new Vector3(-25, 0, 5));
		// The Animation component that Clips returns is not kept here, but it stays on the monkey.
		// AnimatedMonkey is handed only the matching entries.
		Clips(monkey, "idle");
		monkey.AddComponent<AnimatedMonkey>().animProp = Entries(monkey, "idle");
		Place(null, "Flag", new Vector3(10, 8, 20)).AddComponent<FlagWaves>().mat = new Material(Shader.Find("Diffuse"));

		// The carousel's children are set 20 m out on four sides (+x, +z, -x, -z), so they circle
		// its centre as it turns. The crowd, for example, starts at world (60, 1, 0).
		Rotate carousel = Place(null, "Carousel", new Vector3(40, 1, 0)).AddComponent<Rotate>();
		carousel.axis = Vector3.up;
		carousel.speed = 30;
		GameObject crowd = Prop(carousel.gameObject, "Crowd", new Vector3(20, 0, 0));
		crowd.AddComponent<CrowdScript>();
		// AddComponent returns the FaceCamera it adds to the crowd, and that same component
		// becomes CrowdRendererVisible's faceCameraScript.
		crowd.AddComponent<CrowdRendererVisible>().faceCameraScript = crowd.AddComponent<FaceCamera>();
		Prop(carousel.gameObject, "Jellyfish", new Vector3(0, 0, 20)).AddComponent<JellyFishScript>();
		// The LineRenderer is added before SeaWeedScript, so it already exists on the object when
		// the script is attached.
		Place(carousel.gameObject, "SeaWeed", new Vector3(-20, 0, 0)).AddComponent<LineRenderer>().gameObject.AddComponent<SeaWeedScript>();
		// The lantern is a world-level prop at the origin, not a child of the carousel. Only the
		// handle is carried round.
		Place(carousel.gameObject, "Handle", new Vector3(0, 0, -20)).AddComponent<ObjectHandle>().target = Prop(null, "Lantern", Vector3.zero).transform;

		GameObject giraffe = Prop(null, "Giraffe", new Vector3(-20, 0, 25));
		Clips(giraffe, "walk", "idle", "turn");
		Giraffe walker = giraffe.AddComponent<Giraffe>();
		// Here giraffe.animation is the Animation that Clips just added, holding the walk, idle
		// and turn clips.
		walker.animations = giraffe.animation;
		walker.animProps = Entries(giraffe, "walk", "idle", "turn");
		// A trigger cube 2 m on a side, 3 m ahead of the giraffe and 1 m up, moves with it as its
		// child.
		GameObject ahead = Trigger(Place(giraffe, "GiraffeTrigger", new Vector3(0, 1, 3)), 2);
		ahead.AddComponent<GiraffeForwardTrigger>();
		GameObject gate = Trigger(Place(null, "Gate", new Vector3(-20, 1, -10)), 4);
		CollisionForwarder forwarder = gate.AddComponent<CollisionForwarder>();
		// Enter and exit share one array, so both kinds of event at the gate go to the giraffe's
		// forward trigger.
		forwarder.triggerEnter = forwarder.triggerExit = new[] { ahead };
		gate.AddComponent<InsiderList>();
		// The visitor starts 10 m behind the gate, clear of its 4 m trigger box. Unity only sends
		// trigger events when a rigidbody is involved, hence the body. It is kinematic so gravity
		// leaves it where `teleport` puts it.
		Rigidbody visitor = Place(null, "Visitor", new Vector3(-20, 1, -20)).AddComponent<Rigidbody>();
		visitor.isKinematic = true;
		visitor.gameObject.AddComponent<BoxCollider>();

		// The middle control point is 3 m lower than the two ends, so the cable sags between the
		// end pylons.
		CurveObject cable = Curve("Cable", new Vector3(-30, 15, 30), new Vector3(0, 12, 30), new Vector3(30, 15, 30));
		cable.gameObject.AddComponent<PathBox>();
		// The gondola starts at the cable's middle point, and its cabin hangs 2 m below it.
		GondolaControl gondola = Place(null, "Gondola", new Vector3(0, 12, 30)).AddComponent<GondolaControl>();
		gondola.curve = cable;
		GameObject cabin = Prop(gondola.gameObject, "Cabin", new Vector3(0, -2, 0));
		cabin.AddComponent<GondolaBody>();
		cabin.AddComponent<ConfigurableJoint>();
		// The axis setter is added after the joint it works on, so the ConfigurableJoint already
		// exists when it is attached.
		cabin.AddComponent<ConfigurableJointAxisSetter>();
		FollowObjectAlongSpline follower = Prop(null, "Follower", Vector3.zero).AddComponent<FollowObjectAlongSpline>();
		// The follower's own path runs at ground level, under the cable, from z 10 through z 5 and
		// back to z 10. It follows the gondola's transform along that path.
		follower.curve = Curve("Path", new Vector3(-30, 0, 10), new Vector3(0, 0, 5), new Vector3(30, 0, 10));
		follower.transformToFollow = gondola.transform;
		// The hill is centred on the path's middle point (0, 0, 5) and put on the "Road" layer, so
		// SnapToFloor has something to land on there.
		Box(Place(null, "Hill", new Vector3(0, 0, 5)), new Vector3(10, 2, 6), false).layer = LayerMask.NameToLayer("Road");
		follower.gameObject.AddComponent<SnapToFloor>();
		// The main camera is the dolly's path camera, swaying with the gondola; the mouse turns it.
		CameraMove pathCamera = Place(dolly.gameObject, "PathCamera", new Vector3(0, 0, 5)).AddComponent<CameraMove>();
		pathCamera.path = dolly.transform;
		pathCamera.player = gondola.transform;
		// CameraControl is given the dolly's path camera as its starting script.
		camera.AddComponent<CameraControl>().startScript = pathCamera;
		camera.AddComponent<CameraLook>();

		GameObject ray = Place(null, "LightRay", new Vector3(-5, 0, 10));
		// Pointing the object's forward axis up makes the light ray start at (-5, 0, 10) and aim
		// straight into the sky.
		ray.transform.forward = Vector3.up;
		ray.AddComponent<LineRenderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive"));
		ray.AddComponent<LightRay>().maxDistance = 100;
		Prop(null, "Chimney", new Vector3(5, 4, 15)).AddComponent<SmokeAnimator>();
		GameObject rocket = Prop(null, "Rocket", new Vector3(15, 0, 10));
		// The vanish prefab is just an empty object named "Puff".
		rocket.AddComponent<RocketAppear>().vanishPrefab = PlayerLoop.BuildPrefab(() => new GameObject("Puff"));
		Prop(rocket, "Flame", new Vector3(0, -1, 0)).AddComponent<RocketEffect>();

		// The flock manager is made before any bird, at the world origin.
		new GameObject("FlockManager").AddComponent<FlockManager>();
		GameObject flock = Place(null, "Flock", new Vector3(20, 8, -20));
		// The birds form a 2 by 2 grid 0.5 m apart, using integer division. i = 0, 1, 2 and 3 give
		// (0, 0), (0.5, 0), (0, 0.5) and (0.5, 0.5). FlockCreator is added after all four birds
		// exist.
		for (int i = 0; i < 4; i++) Place(flock, "Bird" + i, new Vector3(i % 2, i / 2, 0) * 0.5f).AddComponent<Boid>();
		flock.AddComponent<FlockCreator>();

		GameObject tree = Prop(null, "Tree", new Vector3(15, 0, 0));
		Prop(tree, "Leaves", new Vector3(0, 3, 0));
		// The tree and the blob projector share a disable distance of 60.
		tree.AddComponent<CullAtDistance>().disableDistance = 60;
		tree.AddComponent<CulledVegetation>();
		GameObject blob = Place(null, "Blob", new Vector3(-15, 0, 0));
		blob.AddComponent<Projector>();
		blob.AddComponent<CullProjector>().disableDistance = 60;

		GameObject bush = Prop(null, "Bush", new Vector3(-5, 0, 0));
		// The bush is inactive from the start. The activator holds it in its objectsToAwake list,
		// which the component must have already created.
		bush.SetActive(false);
		Place(null, "Activator", Vector3.zero).AddComponent<ActivateObjectsOnAwake>().objectsToAwake.Add(bush);
		GameObject crate = Place(null, "Crate", new Vector3(0, 0, 5));
		crate.AddComponent<DestroyWhenChildless>();
		// The plank and the lid are the crate's only children, and DestroyWhenChildless is on the
		// crate.
		Place(crate, "Plank", Vector3.zero).AddComponent<WaitAndDestroy>().lifeTime = 2;
		WaitFadeDestroy lid = Prop(crate, "Lid", Vector3.up).AddComponent<WaitFadeDestroy>();
		lid.lifeTime = 1;
		lid.fadeTime = 2;

		ToggleWaterQuality pond = Place(null, "Pond", new Vector3(0, 0, -5)).AddComponent<ToggleWaterQuality>();
		pond.water = pond.gameObject.AddComponent<Water>();
		// The fountain is a child emitter 1 m above the pond, with the Emitter helper's rates of
		// 10 to 20 particles a second.
		Emitter(pond.gameObject, "Fountain", Vector3.up).gameObject.AddComponent<ParticleRotateTowardsVelocity>();
		GameObject lamps = Place(null, "Lamps", new Vector3(0, 8, 0));
		Place(lamps, "Lamp", Vector3.zero).AddComponent<Light>();
		OverrideLightSettings lights = Place(null, "LightRig", Vector3.zero).AddComponent<OverrideLightSettings>();
		// The rig targets the Lamps parent, not the Lamp child that carries the Light.
		lights.targets = new[] { lamps };
		lights.cullingMask = Physical.GetLayer("Default");
		lights.apply = true;
		GameObject fence = Place(null, "Fence", new Vector3(-10, 0, -5));
		// Three posts sit at x = 0, 1 and 2. Each Prop makes its own Diffuse material, so each
		// post has a separate material instance.
		for (int i = 0; i < 3; i++) Prop(fence, "Post" + i, Vector3.right * i);
		fence.AddComponent<CombineChildrenByMaterial>();

		TextGenerator text = Place(null, "TextGenerator", Vector3.zero).AddComponent<TextGenerator>();
		text.textRenderLayer = Physical.GetLayer("TransparentFX");
		// The generator is assigned right after AddComponent, which is before Unity calls the
		// Sign's Start, so GetText has a generator to use.
		new GameObject("Sign").AddComponent<Sign>().generator = text;
		GameObject hud = Place(null, "HUDCamera", new Vector3(0, 500, 0));
		// A depth of 1 makes this camera draw after any camera of lower depth.
		hud.AddComponent<Camera>().depth = 1;
		hud.AddComponent<HUDIconLayer>();
		HUDIcon backdrop = new GameObject("IconBackdrop").AddComponent<HUDIcon>();
		backdrop._texture = Art("icon_backdrop", 64, 64);
		// The backdrop is a 200 by 80 rectangle at (10, 400), given directly instead of through an
		// Element2D name.
		backdrop.rect = new Rect(10, 400, 200, 80);
		backdrop.gameObject.AddComponent<ScrollingBackgroundIcon>();
	}

	/// <summary>An empty object at a position in its parent (or the world, without one).</summary>
	static GameObject Place(GameObject parent, string name, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the position is taken in the parent's space.
		// With no parent, the local position is the world position.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>A placeholder prop: a unit quad mesh with its renderer and a blank material.</summary>
	static GameObject Prop(GameObject parent, string name, Vector3 localPosition) {
		GameObject prop = Place(parent, name, localPosition);
		Mesh quad = new Mesh();
		// The quad is 1 by 1 and stands on its bottom edge, with its pivot at the bottom centre: x
		// runs from -0.5 to 0.5 and y from 0 to 1. No UVs are set.
		quad.vertices = new[] { new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 0), new Vector3(0.5f, 1, 0), new Vector3(-0.5f, 1, 0) };
		quad.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		// Bounds are recalculated after the vertices are set, so they cover the quad, and the
		// renderer's visibility test has a real box to check.
		quad.RecalculateBounds();
		prop.AddComponent<MeshFilter>().sharedMesh = quad;
		// Every prop gets a new mesh and a new material, so nothing is shared between props.
		prop.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		return prop;
	}

	/// <summary>An Animation with a placeholder clip of each name.</summary>
	static Animation Clips(GameObject go, params string[] names) {
		Animation animation = go.AddComponent<Animation>();
		foreach (string n in names) {
			// Each clip is empty. Only its name is set, and it is registered under that same name
			// so states can be looked up by it.
			AnimationClip clip = new AnimationClip();
			clip.name = n;
			animation.AddClip(clip, n);
		}
		return animation;
	}

	static AnimationProperties Entries(GameObject go, params string[] names) {
		AnimationProperties properties = go.AddComponent<AnimationProperties>();
		// Each entry carries only its name. The component's entries list must already exist.
		foreach (string n in names) properties.entries.Add(new AnimationEntry { name = n });
		return properties;
	}

	/// <summary>A curve object through the points.</summary>
	static CurveObject Curve(string name, params Vector3[] points) {
		CurveObject curve = new GameObject(name).AddComponent<CurveObject>();
		// Control points are added in argument order, so the curve runs from the first point to
		// the last.
		foreach (Vector3 p in points) curve.points.Add(new CurveControlPoint { position = p });
		return curve;
	}

	static GameObject Trigger(GameObject go, float size) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The trigger is a cube of side size, centred on the object. The same object is returned
		// so a call can be wrapped around Place.
		box.isTrigger = true;
		box.size = Vector3.one * size;
		return go;
	}

	/// <summary>What `where` tells of an object's looks: its renderer or projector hidden, in a camera's view, its texture offset and alpha, and the animations playing.</summary>
	public static string Looks(GameObject go) {
		// Every clause below adds a word that starts with a space, so the result can be appended
		// straight after the rest of a `where` line. If nothing applies it stays empty. For
		// example, a disabled renderer whose material has an alpha of 0.5 gives " hidden alpha
		// 0.50".
		string s = "";
		Renderer r = go.renderer;
		Material m = r != null ? r.sharedMaterial : null;
		Projector p = go.GetComponent<Projector>();
		if ((r != null && !r.enabled) || (p != null && !p.enabled)) s += " hidden";
		// isVisible is Unity's flag for a renderer that some camera drew.
		if (r != null && r.isVisible) s += " in view";
		if (m != null && m.mainTextureOffset != Vector2.zero) s += " texture offset " + m.mainTextureOffset;
		if (m != null && m.color.a < 1) s += " alpha " + m.color.a.ToString("F2");
		// Each enabled state with a weight above zero is listed, for example " playing walk".
		if (go.animation != null) foreach (AnimationState a in go.animation) if (a.enabled && a.weight > 0) s += " playing " + a.name;
		return s;
	}

	/// <summary>Shows the text that the TextGenerator makes for it; stands in for the game's callers of GetText.</summary>
	class Sign : MonoBehaviour {
		public TextGenerator generator;
		Texture2D text;
		/// <summary>
		/// The texture is fetched once, in Start, and OnGUI draws it at its own pixel size at (10,
		/// 10) on each GUI event.
		/// </summary>
		void Start() { text = generator.GetText("Ambient"); }
		void OnGUI() { GUI.DrawTexture(new Rect(10, 10, text.width, text.height), text); }
	}
}
