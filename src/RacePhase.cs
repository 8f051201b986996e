using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Records lap times for every racer and finishes the race when the checked racer passes the lap
/// limit.
/// </summary>
public class RacePhase : LevelPhase {
	public EventInfo onRaceComplete = new EventInfo();
	public EventInfo onRaceStarted = new EventInfo();
	public static bool inProgress = false;
	public static bool finished = false;
	public string checkTag = "Player";
	private RacePosition player;
	private List<GameObject> racers;
	private Dictionary<RacePosition, RaceData> data = new Dictionary<RacePosition, RaceData>();
	private RaceDataSorter sorter = new RaceDataSorter();
	public Timer timer;
	public CameraFollowPlayer cameraScript; //a camera script that follows the player
	private CameraControl cameraControl;
	private List<RaceData> _results;

	/// <summary>
	/// Each RacePosition can be added only once, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	void Add(RacePosition p) {
		if(racers == null) {
			racers = new List<GameObject>();
		}
		racers.Add(p.gameObject);
		p.SubscribeForLapUpdates(this);
		data.Add(p, new RaceData(p.gameObject, p.GetComponent<CarInterface>().screenName, p.GetComponent<CarInterface>().resultIcon));
	}

	public List<GameObject> allCars { get { return racers; } }

	System.Collections.IEnumerator Start () {
		// Racers are looked up only after additive scenes load, so they all exist first.
		yield return AdditiveSceneLoader.WaitForLoading();
		player = GameObject.FindWithTag(checkTag).GetComponent<RacePosition>();
		// The checked racer is added before the tagged racers, so it comes first in allCars.
		Add(player);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("Racer")) {
			Add(go.GetComponent<RacePosition>());
		}
		cameraControl = Camera.main.GetComponent<CameraControl>(); //get camera controller
		inProgress = false;
		finished = false;
	}

	void OnDisable() {
		inProgress = finished = false;
	}
	
	public override void OnActivate() {
		inProgress = true;
		timer = new Timer(0);
		cameraControl.HardSwitchTo(cameraScript);

		GameMusic.PlayMusic(GameMusic.levelMusic);
		onRaceStarted.Invoke();
	}

	public List<RaceData> results {
		get {
			if(_results == null) {
				_results = new List<RaceData>(data.Values);
			}
			// The cached list is sorted again on every read, so the standings stay current.
			_results.Sort(sorter);
			return _results;
		}
	}

	void FinishRace() {
		finished = true;
		completed = true;
		HUD.show = false;
		GameObject.FindWithTag("Scores").SendMessage("DoUnlocking", results); //pass the leaderboard
		onRaceComplete.Invoke(); //sending to everyone else
	}
	
	void OnLapCompleted(RacePosition p) {
		// The first pass only starts the clock, because crossing the line at the start is not a
		// finished lap.
		if(data[p].lastPass < 0) { //if less than zero then set the lastPass time and bail out
			data[p].lastPass = timer.time;
			return;
		}
		float lap = timer.time - data[p].lastPass; //add the current lap time to the list
		if(!data[p].finished) { //if we haven't already finished
			data[p].lastPass = timer.time;
			data[p].lapTimes.Add(lap); //add it to the list of lap times
			//record their finishing time and do other sorts of things
			data[p].finished = p.currentLap > LevelInformation.lapsToWin;
		}
		//if it is the player, we want the HUD to pop up with the lap time
		if(p == player && !finished) { //it is the player, and the race is not over yet
			HUD.LapPopup("Lap Time: ", lap); //popup showing "lap time" for <amount>
			// Only the checked racer ends the race, and other racers may still be unfinished.
			if(data[p].finished) {
				FinishRace();
			}
		}
	}
}
