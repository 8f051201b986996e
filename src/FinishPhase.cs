/*
 * Hands the player's vehicle to AI and fades the music, then after 5 s, a 1 s screen fade and 1 s
 * more, sets the static isFinished flag and completes the phase.
 */
using UnityEngine;
using System.Collections;

public class FinishPhase : LevelPhase {
	public static bool isFinished = false;

	public override void OnActivate () {
		VehicleSetup player = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleSetup>();
		//make player AI
		player.controlType = CarControlType.AI;
		//for the song to fade
		GameMusic.FadeoutCurrent();
		StartCoroutine("GotoResults");
	}

	IEnumerator GotoResults() {
		yield return new WaitForSeconds(5);
		yield return Fader.FadeOut(1f);
		yield return new WaitForSeconds(1f);
		isFinished = true;
		completed = true;
	}

}
