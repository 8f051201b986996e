using UnityEngine;

public class ResultsPhase : LevelPhase {
	public int[] tournamentPointsPerFinish = new int[] {5, 3, 1, 0}; //else zero for unknown amount

	public override void OnActivate() {
		Camera.main.GetComponent<CameraTargets>().StartCameraTargetToggle();
		Fader.FadeIn(1);

		if(LevelLoadingScreen.tournamentMode) { //tournament mode
			GameObject race = GameObject.FindWithTag("Race");
			RacePhase r = race.GetComponent<RacePhase>();
			//call the score function with the player cars name and the number of points
			for(int i = 0; i < r.results.Count; i++) {
				Levels.standings.Score(r.results[i].id, tournamentPointsPerFinish[Mathf.Min(i, tournamentPointsPerFinish.Length - 1)], r.results[i].icon, r.results[i].name, r.results[i].vehicle.tag == "Player");
			}
		}

		GameObject.FindWithTag("HUD").GetComponent<HUDGUI>().showResults = true;
		GameMusic.PlayMusic(GameMusic.resultsMusic);
	}
}
