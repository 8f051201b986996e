/*
 * Runs the car selection menu. Start waits for additive scene loading and the translator, then
 * gathers each non-AI-only CarInterface tagged Racer or Player and sorts them. For each car it
 * freezes physics, records whether it is locked, adds a menu button and blacks out locked cars.
 * The ElasticMenu selection drives SetObject in Update, which shows one car under the spinning
 * carParent and stores the index in EncryptedPrefs. Other code reads the result through the static
 * instance via Apply and canPlay, and OnGUI draws the stat bars and the name texture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CarSelectionScreen: MonoBehaviour {
	/// <summary>
	/// Parallel to locks and to the menu buttons: index i in each list refers to the same car,
	/// because all three are filled in one loop in Start.
	/// </summary>
	List<VehicleSetup> cars = new List<VehicleSetup>();
	List<bool> locks = new List<bool>();
	
	int selection = 0;
	CarSelection selectObject;
	Texture2D selectionName;
	
	public Camera carCamera;
	public Transform carParent;

	public ElasticMenu eMenu;

	public float shininess = 0.1f;
	public Color outlineColor = Color.black;
	
	public Texture2D barBG;
	public Texture2D barFG;
	public Texture2D barOverlay;
	
	public GUIStyle statsStyle;
	public GUIStyle nameStyle;
	public GUIStyle vehicleNameStyle;
	
	public Texture2D lockedIcon;
	public Material lockedMat;
	public Material lockedMat2;
	
	/// <summary>
	/// Set in Awake. Apply and canPlay read it, so they need this screen to exist; Apply also needs
	/// Start to have filled selectObject and cars.
	/// </summary>
	static CarSelectionScreen instance;
	
	Color reducedColor;
	
	void Awake() {
		instance = this;		
		CarSelection.Clear();
		// Captured before OnGUI first changes the size, so narrow screens can go back to the
		// inspector value.
		oldFontSize = nameStyle.fontSize;
	}
	
	public FlyInAnimation headerFlyIn;
	public FlyInAnimation statsFlyIn;
	public Texture2D selectedBG;
	public Texture2D normalBG;
	
	int oldFontSize;
	
	/// <summary>
	/// Depth-first and parent before children. GetComponent adds at most one component of the type
	/// per transform.
	/// </summary>
	static void FindRecursive(Type type, Transform tra, System.Collections.ArrayList ret) {
		Component com = tra.GetComponent(type);
		if (com != null)
			ret.Add(com);
				
		foreach (Transform t in tra)
			FindRecursive(type, t, ret);
	}
	
	public static Component[] FindComponentsInPrefab(GameObject prefab, Type t) {
		System.Collections.ArrayList arr = new System.Collections.ArrayList();
		FindRecursive(t, prefab.transform, arr);
		
		// ToArray(t) builds an array whose element type is t, which is why the cast to Component[]
		// holds for any component type.
		return (Component[]) arr.ToArray(t);

	}
	
	public static void Apply() {
		// Hands the chosen car's vehicleID to the CarSelection found in the first loaded scene
		// during Start.
		instance.selectObject.SetObject(instance.cars[instance.selection].GetComponent<CarInterface>().vehicleID);
	}
	
	/// <summary>
	/// Reading r.material gives each renderer its own material instance, so the blacked-out look
	/// only affects this car. Only the first material of each renderer is changed.
	/// </summary>
	void ReplaceMats(GameObject go) {
		var renderers = go.GetComponentsInChildren<Renderer>();
		foreach (var r in renderers) {
			r.material.SetColor("_Color", Color.black);
			r.material.SetColor("_SpecColor", Color.grey);
			r.material.SetFloat("_Shininess", shininess);
		}
	}
	
	public static bool canPlay {
		get {
			// An index outside locks counts as playable. For example, before Start fills locks its
			// Count is 0, so this returns true.
			if (instance.locks.Count <= instance.selection || instance.selection < 0)
				return true;
			else
				return !instance.locks[instance.selection];
		}
	}
	
	public Texture2D unlockImage;
	
	IEnumerator Start() {
		// Keeps Update and OnGUI from indexing cars before the list is built; it is re-enabled at
		// the end of Start.
		enabled = false;
		reducedColor = Color.white;
		reducedColor.a *= 0.5f;

        eMenu.Clear();

		// The loader's loadedScenes and the tagged cars are read below, so both waits must finish
		// first.
		yield return AdditiveSceneLoader.WaitForLoading();
		
		yield return Languages.WaitForTranslator();
		
		var loader = GameObject.FindWithTag("Loader").GetComponent<AdditiveSceneLoader>();
		selectObject = loader.loadedScenes[0].GetComponent<CarSelection>();
		
		List<Collider> cols = new List<Collider>();
		
		var ifs = new List<CarInterface>();
		cars = new List<VehicleSetup>();
		
		foreach (var go in GameObject.FindGameObjectsWithTag("Racer")) {
			var ci = go.GetComponent<CarInterface>();
			if (!ci.aiOnly)
				ifs.Add(ci);
		}

		foreach (var go in GameObject.FindGameObjectsWithTag("Player")) {
			var ci = go.GetComponent<CarInterface>();
			if (!ci.aiOnly)
				ifs.Add(ci);
		}
		
		// FindGameObjectsWithTag gives no order guarantee, so sorting keeps indices, and the saved
		// selection, stable between runs.
		ifs.Sort(new CarInterfaceComparer());
		
		foreach (var v in ifs) {
			// Kinematic so the display cars don't fall or get pushed while shown on the turntable.
			v.GetComponent<Rigidbody>().isKinematic = true;
			cars.Add(v.GetComponent<VehicleSetup>());
			cols.Add(v.GetComponent<Collider>());
			bool locked = !Scores.AreLevelsFinished(v.levelsFinishedToUnlock);
			locks.Add(locked);
			eMenu.AddButton(locked ? lockedIcon : v.mainMenuIcon, normalBG);

            // Multiplies the current scale, so this runs once per car per load.
            v.transform.localScale *= v.mainMenuScaling;
			
			if (locked)
				ReplaceMats(v.gameObject);
		}
		
		// Every pair is visited once: 4 cars make 6 IgnoreCollision calls.
		for (int i = 0; i < cols.Count; i++) {
			for (int j = i + 1; j < cols.Count; j++) {
				Physics.IgnoreCollision(cols[i], cols[j]);
			}
		}
		
		yield return null;
		// Restores the stored index and clamps it to the list. For example, a stored 7 with 5 cars
		// becomes 4.
		selection = Mathf.Clamp(EncryptedPrefs.GetInt("_csl", 0), 0, cars.Count - 1);
		
		SetObject(selection);
		enabled = true;
		// Set after SetObject so Update sees matching values and does not re-select on the next
		// frame.
		eMenu.selection = selection;
	}
	
	/// <summary>
	/// Saves the index, deactivates every other car, then shows the chosen one at carParent's
	/// origin with its big name texture, or unlockImage if locked. If sel is out of range, all cars
	/// end up hidden and the name texture is left unchanged.
	/// </summary>
	void SetObject(int sel) {
		selection = sel;
		
		EncryptedPrefs.Set("_csl", selection.ToString());
		for (int i = 0; i < cars.Count; i++) {
			if (i != selection) {
				cars[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		if (selection >= 0 && selection < cars.Count) {
			cars[selection].gameObject.SetActiveRecursively(true);
			cars[selection].transform.parent = carParent;
			
			cars[selection].transform.localRotation = Quaternion.identity;
			cars[selection].transform.localPosition = Vector3.zero;
			
			var ci = cars[selection].GetComponent<CarInterface>();
			if (Scores.AreLevelsFinished(ci.levelsFinishedToUnlock)) {
				selectionName = ci.screenNameBig;
			}
			else {
				selectionName = unlockImage;
			}
		}
		
		GameObject.FindWithTag("Play").GetComponent<Play>().canPlay = canPlay;
	}
	

	void Update() {
		// Re-pins the shown car each frame while carParent turns at 20 degrees per second, one
		// full turn every 18 seconds.
		cars[selection].transform.localPosition = Vector3.zero;
		carParent.rotation = carParent.rotation * Quaternion.Euler(0, 20 * Time.deltaTime, 0);
		
		// The menu is the source of truth; a new menu pick goes through SetObject so it is saved
		// and the Play button is updated.
		if (eMenu.selection != selection) {
			SetObject(eMenu.selection);
		}
		
		for (var i = 0; i < eMenu.buttons.Count; i++) {
			if (i == eMenu.selection)
				eMenu.buttons[i].bg = selectedBG;
			else
				eMenu.buttons[i].bg = normalBG;
		}
	}
	
	/// <summary>
	/// Steps the selection by cnt using Utils.CyclicAdd, bounded by the car count, then applies it
	/// through SetObject.
	/// </summary>
	void ChangeSelection(int cnt) {
		selection = Utils.CyclicAdd(selection, cnt, cars.Count);
		SetObject(selection);
    }
	
	/// <summary>
	/// Draws the bar background, then the foreground rectangle filled according to value and
	/// draining from the left.
	/// </summary>
	void DrawStatBar(float value, string bar, string barFg, string text, string title) {
		GUI.DrawTexture(Master2D.Rectangle(bar), barBG);
        Rect fgRect = Master2D.Rectangle(barFg);
		Utils.SimpleStatBar(fgRect, barFG, value, Utils.DrainDirection.left);
	}
	
	void OnGUI() {		
		// Wider screens above 950 pixels get a fixed 30 point name font; otherwise the size saved
		// in Awake is restored.
		if (Screen.width > 950) {
			nameStyle.fontSize = 30;
		}
		else
			nameStyle.fontSize = oldFontSize;
		
		// Everything between BeginAnimate and EndAnimate moves with the stats fly-in.
		statsFlyIn.BeginAnimate();
        Master2D.Image("STATS");
        Master2D.Image("STAT_ACCEL_TITLE");
		Master2D.Image("STAT_SPEED_TITLE");
		Master2D.Image("STAT_HANDLING_TITLE");
		
		DrawStatBar(cars[selection].GetComponent<CarInterface>().accelleration, "STAT_ACCEL_BAR", "STAT_ACCEL_BAR_FG", "STAT_ACCEL_TITLE", "Translate");
		DrawStatBar(cars[selection].GetComponent<CarInterface>().speed, "STAT_SPEED_BAR", "STAT_SPEED_BAR_FG", "STAT_SPEED_TITLE", "Translate");
		DrawStatBar(cars[selection].GetComponent<CarInterface>().handling, "STAT_HANDLING_BAR", "STAT_HANDLING_BAR_FG", "STAT_HANDLING_TITLE", "Translate");

		statsFlyIn.EndAnimate();

		Rect r = Master2D.Rectangle("DRIVER_NAME");
		GUI.DrawTexture(r, selectionName);
		
		headerFlyIn.BeginAnimate();
        Master2D.Image("SELECTION_TITLE");
		headerFlyIn.EndAnimate();
	}
}
