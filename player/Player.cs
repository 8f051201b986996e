// The stand-in for the Unity player: fills the scene registry, loads scene 0, runs frames of 1/60 s
// and takes typed commands, one a line, until "quit" or the end of input.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Player {
	public static void Main(string[] args) {
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.UseFile("PlayerPrefs.json");
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Execute(line)) { }
		PlayerPrefs.Save();
	}

	/// <summary>Forgets everything, registers the scenes and loads scene 0.</summary>
	public static void Start() {
		PlayerLoop.Reset();
		Scenes.Register();
		Application.externalCallHandler = new HighscoreService().Call;
		Application.LoadLevel(0);
		Application.LoadPending();
	}

	/// <summary>What each command takes, printed when words are missing.</summary>
	static readonly string[] usages = { "frames N", "load SCENE", "where NAME|TAG", "click ELEMENT", "clickat X Y", "axis NAME VALUE",
		"button NAME down|up", "key KEYCODE down|up", "teleport NAME|TAG X Y Z [HEADING]" };

	/// <summary>Runs one command; false once the player should stop.</summary>
	public static bool Execute(string line) {
		string[] w = (line = line.Trim()).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try {
			switch (w[0]) {
				case "quit":
					return false;
				case "frames":
					Frames(int.Parse(w[1]));
					break;
				case "load":
					Application.LoadLevel(w[1]);
					Frames(1);
					break;
				case "where":
					Where(line.Substring(line.IndexOf(w[1], w[0].Length)));
					break;
				case "click":
					if (Master2D.HasElement2D(w[1])) Click(Master2D.Rectangle(w[1]).center);
					else Console.WriteLine("click: no element " + w[1]);
					break;
				case "clickat":
					Click(new Vector2(float.Parse(w[1]), float.Parse(w[2])));
					break;
				case "axis":
					Input.SetAxis(string.Join(" ", w, 1, w.Length - 2), float.Parse(w[w.Length - 1]));
					break;
				case "button":
					Input.SetButton(w[1], w[2] == "down");
					break;
				case "key":
					Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[2] == "down");
					break;
				case "teleport":
					int i = w.Length; // the name is the words before the last three or four numbers
					while (i > 2 && w.Length - i < 4 && float.TryParse(w[i - 1], out float _)) i--;
					Teleport(string.Join(" ", w, 1, i - 1), new Vector3(float.Parse(w[i]), float.Parse(w[i + 1]), float.Parse(w[i + 2])), w.Length > i + 3 ? float.Parse(w[i + 3]) : float.NaN);
					break;
				case "screen":
					PrintScreen();
					break;
				default:
					Console.WriteLine("unknown command: " + w[0]);
					break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("usage: " + Array.Find(usages, u => u.StartsWith(w[0] + " "))); }
		return true;
	}

	public static void Frames(int n) {
		for (int i = 0; i < n; i++) PlayerLoop.Frame();
	}

	/// <summary>Presses and releases the left mouse button at a GUI point (origin top left), then runs a frame.</summary>
	public static void Click(Vector2 p) {
		Input.mousePosition = new Vector3(p.x, Screen.height - p.y, 0f);
		Input.SetMouseButton(0, true);
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	static void PrintScreen() {
		Console.WriteLine("scene " + Application.loadedLevelName + " (" + Application.loadedLevel + "), time " + Time.time.ToString("F2")
			+ ", screen " + Screen.width + "x" + Screen.height);
		foreach (GUIDrawing d in GUIPasses.lastRepaint) Console.WriteLine("  " + d);
		foreach (HUDIcon icon in UnityEngine.Object.FindObjectsOfType(typeof(HUDIcon)))
			if (icon.visible) Console.WriteLine("  icon " + icon.texture.name + " frame " + Frame(icon) + " on " + icon.element2DName);
	}

	/// <summary>The frame of its texture sheet that a HUD icon shows, read from its quad's texture coordinates.</summary>
	public static int Frame(HUDIcon icon) {
		Vector2 corner = icon.GetComponent<MeshFilter>().sharedMesh.uv[2];
		return Mathf.RoundToInt(corner.x * icon.horizontalCount) + icon.horizontalCount * (Mathf.RoundToInt((1 - corner.y) * icon.verticalCount) - 1);
	}

	static void Where(string nameOrTag) {
		GameObject go = GameObject.Find(nameOrTag) ?? GameObject.FindWithTag(nameOrTag);
		if (go == null) { Console.WriteLine("where: no object " + nameOrTag); return; }
		Rigidbody body = go.GetComponent<Rigidbody>();
		RacePosition race = go.GetComponent<RacePosition>();
		Console.WriteLine(go.name + " at " + go.transform.position.ToString("F2") + " rotation " + go.transform.eulerAngles.ToString("F0")
			+ (body != null ? " speed " + body.velocity.magnitude.ToString("F1") : "")
			+ (race != null && race.currentWaypoint != null ? " lap " + race.currentLap + " rank " + race.currentRank + " next waypoint " + race.currentWaypoint.number : "")
			+ Scenes.Looks(go) + Scenes.Effects(go) + Item(go));
	}

	/// <summary>The object's layer and the item its inventory holds.</summary>
	static string Item(GameObject go) {
		Inventory inventory = go.GetComponent<Inventory>();
		return " layer " + LayerMask.LayerToName(go.layer)
			+ (inventory != null ? " item " + (inventory.hasItem ? inventory.myItem.spawnedObjectPrefab.name : "none") : "");
	}

	/// <summary>Moves an object and, given a heading, turns it upright to face that way, at rest.</summary>
	static void Teleport(string nameOrTag, Vector3 position, float heading) {
		GameObject go = GameObject.Find(nameOrTag) ?? GameObject.FindWithTag(nameOrTag);
		if (go == null) { Console.WriteLine("teleport: no object " + nameOrTag); return; }
		go.transform.position = position;
		if (float.IsNaN(heading)) return;
		go.transform.eulerAngles = new Vector3(0, heading, 0);
		if (go.rigidbody != null) go.rigidbody.velocity = go.rigidbody.angularVelocity = Vector3.zero;
	}
}
