/*
 * Runs an in-race heads-up display that fades its child icons together and shows rank, lap, race
 * time, the held item, a missile warning and a wrong-way flag, all read each frame from the
 * player's RacePosition and Inventory. Start gathers references and hides the HUD, then waits for
 * additive scenes to load. After that it rebuilds the icon list and starts coroutines that watch
 * inventory changes, wait for the race before polling wrong-way, and fade in the AV icons. The
 * static show and keepButtons properties find the object tagged HUD and apply changes to it, and
 * SetPause and SetPopupQuery combine them with Pause.paused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HUD : MonoBehaviour {
	public Texture2D icon;
	public HUDIcon ranking;
	public float pickupFadeTime = 0.5f;
	public float wrongWayTime = 2f;
	public float HUDFadeTime = 1f;
	public HUDIcon laps;
	public HUDIcon bgIcon;
	public HUDIcon itemIcon;
	public HUDIcon warningIndicator;
	public HUDIcon audioIndicator;
	public HUDIcon fullScreenIndicator;
	public HUDIcon portraitIcon;
	public bool invertWrongwayDetection;
	HUDGUI hudGUI;
	int curPos = 1;
	public Texture2D[] audioTextures;
	public Texture2D[] fullScreenTextures;
	public HUDIcon[] minuteDigits;
	public HUDIcon[] secondDigits;
	public HUDIcon[] milliSecondsDigits;
	public HUDIcon[] buttons;
	List<HUDIcon> allIcons;
	public List<HUDIcon> AVIcons;
	MinimapDisplay minimap;
	
	float distanceToMissile = Mathf.Infinity;

	float _HUDalpha;
	/// <summary>
	/// Setting this pushes the value to the minimap and to every icon in allIcons except bgIcon,
	/// and except the buttons while keepButtons is true, so a pause fade leaves the buttons
	/// visible.
	/// </summary>
	float HUDalpha {
		get { return _HUDalpha; }
		set {
			_HUDalpha = value;

			if (allIcons != null && allIcons.Count > 0) {
				foreach (HUDIcon hic in allIcons) {
					if (bgIcon != hic && (!keepButtons || System.Array.IndexOf(buttons, hic) < 0)) {
						hic.alpha = _HUDalpha;
					}
				}
			}

			minimap.alpha = _HUDalpha;
		}
	}

	static bool _show = false;
	/// <summary>
	/// Acts only on a real change, so repeated assignments do not restart FadeTo; it needs an
	/// object tagged HUD that carries this component.
	/// </summary>
	public static bool show {
		get { return _show; }
		set {
			if (_show != value) {
				_show = value;
				GameObject.FindWithTag("HUD").GetComponent<HUD>().SetVisible(_show);
			}
		}
	}

	static bool _keepButtons;
	/// <summary>
	/// Snaps every button to fully visible or hidden at once; the HUDalpha setter then skips them
	/// while this is true.
	/// </summary>
	public static bool keepButtons {
		get { return _keepButtons; }
		set {
			if (_keepButtons != value) {
				_keepButtons = value;
				foreach (HUDIcon hic in GameObject.FindWithTag("HUD").GetComponent<HUD>().buttons) {
					hic.alpha = value ? 1f : 0f;
				}
			}
		}
	}

	RacePhase race;
	Inventory inv;
	RacePosition position;

	IEnumerator Start () {
		hudGUI = GetComponent<HUDGUI>();
		minimap = GetComponentInChildren<MinimapDisplay>();

		cameraControl = Camera.main.GetComponent<CameraControl>();

		race = GameObject.FindWithTag("Race").GetComponent<RacePhase>();

		warningClip = ManagedAudio.GetClip(rocketWarningSound);

		GameSettings.Load();

		// Update stays off until loading finishes and inv and position are assigned, because it
		// reads both without null checks.
		enabled = false;
		// The static fields keep their values across scene loads, so these resets only fire the
		// setters when a previous value differs.
		show = false;
		keepButtons = false;

		allIcons = new List<HUDIcon>(GetComponentsInChildren<HUDIcon>());
		// AVIcons are left out here so the first alpha pass does not hide them.
		foreach (HUDIcon hic in AVIcons) {
			allIcons.Remove(hic);
		}
		HUDalpha = _HUDalpha;
		
		controls = GameObject.FindWithTag("Controls").GetComponent<Controls>();

		yield return AdditiveSceneLoader.WaitForLoading();

		// The list is rebuilt after loading and now includes AVIcons, so later HUD fades affect
		// them too, while FadeAVButtons brings them up over one second.
		allIcons = new List<HUDIcon>(GetComponentsInChildren<HUDIcon>());
		HUDalpha = _HUDalpha;

		enabled = true;

		GameObject player = GameObject.FindWithTag("Player");
		portraitIcon.texture = player.GetComponentInChildren<CarInterface>().HUDMug;
		
		inv = player.GetComponentInChildren<Inventory>();
		position = player.GetComponentInChildren<RacePosition>();
		StartCoroutine("CheckInventory");

		StartCoroutine("WaitForRaceStart");

		StartCoroutine("FadeAVButtons");
	}

	IEnumerator FadeAVButtons () {
		Timer timer = new Timer(1f);
		float cur = 0;
		float src = 0f;
		float trg = 1f;
		while (timer) {
			cur = Mathf.Lerp(src, trg, timer.progress);
			foreach (HUDIcon hic in AVIcons) {
				hic.alpha = cur;
			}
			yield return null;
		}
		foreach (HUDIcon hic in AVIcons) {
			hic.alpha = 1f;
		}
	}

	IEnumerator WaitForRaceStart () {
		while (!RacePhase.inProgress) {
			yield return null;
		}
		// Wrong-way polling begins only once the race is running and repeats every wrongWayTime
		// seconds.
		InvokeRepeating("CheckWrongWay", wrongWayTime, wrongWayTime);
	}

	void SetVisible (bool up) {
		StopCoroutine("FadeTo");
		StartCoroutine("FadeTo", up ? 1f : 0f);
	}

	public static void LapPopup (string s, float seconds) {
		GameObject.FindWithTag("HUD").GetComponent<HUDGUI>().DoPopup(s, seconds);
	}

	/// <summary>
	/// Example: t = 75.46 gives TimeSpan 1 min 15 s and tenths floor(0.46*10) = 4, so "01:15.4";
	/// hours are dropped.
	/// </summary>
	public static string FormatTime (float t) {
		System.TimeSpan ts = new System.TimeSpan(0, 0, (int)t);
		return ts.Minutes.ToString("00")+":"+ts.Seconds.ToString("00")+"."+Mathf.FloorToInt((t%1f)*10).ToString("0");
	}

	IEnumerator FadeTo (float to) {
		float from = HUDalpha;
		// Duration scales with the remaining distance, so fading from 0.5 to 1 with HUDFadeTime 1
		// takes 0.5 s.
		Timer t = new Timer(HUDFadeTime * Mathf.Abs(to - HUDalpha), true);
		while (t) {
			HUDalpha = Mathf.Lerp(from, to, t.progress);
			yield return null;
		}
		HUDalpha = to;
	}

	/// <summary>
	/// Returns the base-ten digit at position digit, counted from the ones place: for 1234 and
	/// digit 1, 1234 % 100 = 34 and 34 / 10 = 3.
	/// </summary>
	int GetDigit (int number, int digit) {
		int x = number % (int)Mathf.Pow(10, digit+1);
		return x / (int)Mathf.Pow(10, digit);
	}

	/// <summary>
	/// The last icon gets the ones digit; digits beyond the array length are dropped, so 123
	/// written to two icons shows 23.
	/// </summary>
	void WriteDigits (HUDIcon[] location, int number) {
		for (int i = 0; i < location.Length; i++) {
			int j = location.Length-1 - i;
			location[j].SetFrame(GetDigit(number, i));
		}
	}

	void ToggleFullscreen () {
		if (Screen.fullScreen) {
			Screen.fullScreen = false;
		} else {
			// Goes fullscreen at the last entry of Screen.resolutions.
			Resolution r = Screen.resolutions[Screen.resolutions.Length-1];
			Screen.SetResolution(r.width, r.height, true);
		}
	}

	void CheckButtonOver (string id) {
		// The sound plays only when the hovered id changes, not on every call for the same button.
		if (lastBut != id) {
			ManagedAudio.GetClip("btn_back").PlayOnce();
			lastBut = id;
		}
	}

	string lastBut = string.Empty;

	bool TryToggle () {
		// Returns false without toggling while the intro blocks pausing.
		if (GameObject.FindGameObjectWithTag("Intro").GetComponent<CameraIntroPhase>().blockPause) {
			return false;
		}
		
		controls.Toggle();

		return true;
	}

	public static void SetPause (bool enabled) {
		// Pausing hides the HUD but keeps the buttons shown.
		show = !enabled;
		Pause.paused = enabled;
		keepButtons = enabled;
	}

	public void ShowQuit () {
		SetPopupQuery(!hudGUI.showPopup);
	}
	
	public void SetPopupQuery (bool to) {
		hudGUI.showPopup = to;
		// SetPause then sets show to the opposite of to, so an open popup leaves only the buttons
		// visible.
		show = true;
		SetPause(to);
	}

	void Update () {
		if (show) {
			CheckForMissiles();
		}

		int i = (int)GameSettings.audioMode;
		if (i < audioTextures.Length) {
			audioIndicator.texture = audioTextures[i];
		}

		fullScreenIndicator.texture = fullScreenTextures[(Screen.fullScreen) ? 0 : 1];

		// Rank changes go through SetPosition; the setting flag stops a second one from starting
		// while one is pending.
		if (!setting && curPos != position.currentRank) {
			StartCoroutine("SetPosition", position.currentRank);
		}

		// The lap frame is currentLap minus one, clamped so lap 0 still shows frame 0.
		laps.SetFrame(Mathf.Max(0, position.currentLap-1));

		if (RacePhase.inProgress) {
			System.TimeSpan ts = new System.TimeSpan(0, 0, (int)race.timer.time);

			// Example: time 83.457 with two millisecond icons gives 0.457*100 = 45, then seconds
			// 23 and minutes 1.
			int timeInt = (int)(race.timer.time % 1f * Mathf.Pow(10, milliSecondsDigits.Length));
			WriteDigits(milliSecondsDigits, timeInt);

			WriteDigits(secondDigits, ts.Seconds);
			WriteDigits(minuteDigits, ts.Minutes);
		}

		// Item and background fade with pickupAlpha scaled by the overall HUD alpha.
		bgIcon.alpha = pickupAlpha * HUDalpha;
		itemIcon.alpha = pickupAlpha * HUDalpha;
		portraitIcon.alpha = 1f * HUDalpha;
		ranking.alpha = 1f * HUDalpha;

		itemIcon.texture = inv.currentItem == null ? null : inv.currentItem.icon;

		// GlowItem starts again on every frame that toggleEnded is true.
		if (inv.toggleEnded) {
			StartCoroutine("GlowItem");
		}

		warningIndicator.texture = showIcon ? icon : null;
		warningIndicator.alpha = (showIcon ? 1f : 0f) * HUDalpha;
		// Places the warning icon centred horizontally on ipos, with its bottom edge at ipos.y.
		warningIndicator.rect = new Rect(ipos.x-icon.width*0.5f, ipos.y-icon.height, icon.width, icon.height);
	}

	public Material glowMaterial;

	/// <summary>
	/// Pushes the glow material over the item's own texture, grows the icon to 1.5 times and
	/// brightens it over 0.2 s, reverses over another 0.2 s, then pops the material.
	/// </summary>
	IEnumerator GlowItem () {
		Renderer rennie = itemIcon.renderer;
		Material mattie = Utils.PushMaterial(rennie, glowMaterial);
		Texture tessie = rennie.sharedMaterial.mainTexture;
		mattie.mainTexture = tessie;
		itemIcon.UpdatePosition();

		Timer timer = new Timer(0.2f);
		float scaleUp = 1.5f;
		Color myCol = new Color();
		Color source = Color.white * 0f;
		Color dest = Color.white;
		while (timer) {
			myCol = Color.Lerp(source, dest, timer.progress);
			itemIcon.scale = Mathf.Lerp(1f, scaleUp, timer.progress);
			Utils.SetColor(mattie, myCol);
			yield return null;
		}

		timer = new Timer(0.2f);
		while (timer) {
			myCol = Color.Lerp(dest, source, timer.progress);
			itemIcon.scale = Mathf.Lerp(scaleUp, 1f, timer.progress);
			Utils.SetColor(mattie, myCol);
			yield return null;
		}

		Utils.PopMaterial(rennie);
	}

	CameraControl cameraControl;
	void CheckForMissiles () {
		GameObject[] missiles = GameObject.FindGameObjectsWithTag("Missile");
		// Reset every frame, so the warning stays off unless the camera is following the player.
		ipos = Vector2.one * .5f;
		showIcon = false;
		distanceToMissile = Mathf.Infinity;

		if (cameraControl.currentScript is CameraFollowPlayer) {
			TargetedCameraScript tcs = (TargetedCameraScript) cameraControl.currentScript;
			GameObject tar = tcs.target.gameObject;

			foreach (GameObject missile in missiles) {
				if (missile.GetComponent<Missile>().owner != tar) {
					Plane frontPlane = new Plane(inv.transform.forward, inv.transform.position);
					Plane rightPlane = new Plane(inv.transform.right, inv.transform.position);
					// Counts a missile within 100 units that lies behind the player's front plane;
					// the last such missile in the array sets the icon position.
					if (Vector3.Distance(inv.transform.position, missile.transform.position) < 100 && !frontPlane.GetSide(missile.transform.position)) {
						distanceToMissile = Vector3.Distance(tar.transform.position, missile.transform.position);
						
						// The sideways offset divided by 10 and clamped to [-1, 1] is mapped to
						// [0, 1]: 5 units right gives 0.5, then 0.75.
						ipos.x = rightPlane.GetDistanceToPoint(missile.transform.position) / 10f;
						ipos.x = Mathf.Clamp(ipos.x, -1, 1);
						ipos.y = 1;

						ipos = (ipos + Vector2.one) / 2;

						showIcon = true;
					}
				}
			}
			
			// Converts the 0 to 1 fractions into screen pixels for the Rect in Update.
			ipos = new Vector2(ipos.x * Screen.width, ipos.y * Screen.height);
		}

		if (distanceToMissile != Mathf.Infinity) {
			PlayMissileWarning();
		} else {
			StopMissileWarning();
		}
	}

	public string rocketWarningSound = "rocketwarning";

	void PlayMissileWarning () {
		// warningPlaying keeps a beep cycle from restarting until its wait ends.
		if (!warningPlaying) {
			StartCoroutine("PlayMissileWarningImpl");
		}
	}

	void StopMissileWarning () {
		StopCoroutine("PlayMissileWarningImpl");
		warningPlaying = false;
	}

	ManagedClip warningClip;
	bool warningPlaying = false;
	IEnumerator PlayMissileWarningImpl () {
		warningPlaying = true;

		warningClip.PlayOnce();

		// Beep spacing follows distance: 50 units gives 0.5 s, and the clamp keeps it between 0.2
		// s and 1 s.
		float interval = Mathf.Clamp(distanceToMissile, 20, 100) / 100;

		yield return new WaitForSeconds(interval);
		warningPlaying = false;
	}

	bool wrongWay = false;
	void CheckWrongWay () {
		Vector3 right = position.roadDirection;
		Vector3 dir = position.rigidbody.velocity;
		if (!Utils.ApproximatelyEqual(dir, Vector3.zero)) {
			dir = dir.normalized;
		}
		// Moving against the road direction, with a dot product below -0.1, counts as wrong way.
		bool state = Vector3.Dot(dir, right) < -.1f;
		if (invertWrongwayDetection) {
			state = !state;
		}
		// The flag shows only when two checks in a row agree.
		hudGUI.showWrongWay = state && wrongWay;
		wrongWay = state;
	}

	bool setting = false;
	IEnumerator SetPosition (int num) {
		setting = true;
		yield return new WaitForSeconds(0.2f);
		// The new rank is applied only if it still holds after 0.2 s, which filters brief swaps.
		if (position.currentRank == num) {
			ranking.SetFrame(position.currentRank-1);
			curPos = position.currentRank;
		}
		setting = false;
	}

	IEnumerator CheckInventory () {
		while (true) {
			Item curItem = inv.currentItem;
			// Waits for currentItem to change, then fades the pickup icons toward 1 if an item is
			// held or 0 if not.
			while (curItem == inv.currentItem) {
				yield return null;
			}
			StopCoroutine("PickupFader");
			StartCoroutine("PickupFader", inv.currentItem == null ? 0f : 1f);
		}
	}

	float pickupAlpha = 0;
	IEnumerator PickupFader (float to) {
		// As in FadeTo, the duration shrinks with the distance still to cover.
		Timer t = new Timer(pickupFadeTime * Mathf.Abs(to - pickupAlpha));
		float start = pickupAlpha;
		while (t) {
			pickupAlpha = Mathf.Lerp(start, to, t.progress);
			yield return null;
		}
		pickupAlpha = to;
	}

	Controls controls;
	
	Vector2 ipos = Vector2.zero;
	bool showIcon = false;
}
