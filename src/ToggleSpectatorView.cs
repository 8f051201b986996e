/******************************************************************
 *  The ToggleSpectatorView class enables the player to enable
 *	and disable a cross fade to the spectator view, where the
 *	camera moves smoothly between opponent vehicles. It allows
 *	the player to enter a spectator mode whereby the player does
 *	not respond to input
 */
using UnityEngine;
using System.Collections;

public class ToggleSpectatorView : MonoBehaviour 
{
	VehicleSetup 	player;		
	CameraControl 	cameraControl;	
	public CameraFollowPlayer followCameraScript;
	public static bool forcedSpectator;
	
	public bool showInHUD = true;
	bool playerHasControls = true;
	 
	IEnumerator Start () 
	{
		yield return AdditiveSceneLoader.WaitForLoading();
		
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleSetup>();
		cameraControl = Camera.main.GetComponent<CameraControl>();
		// Spectating starts active if the player's car is not under player control.
		playerHasControls = ((player.controlType == CarControlType.Player) ? true : false);
	} 

	void Update ()
	{
 	}
	
	/******************************************************************
		Toggles the player's control to spectating the race.
		A player can pilot their vehicle or spectate the race, they
		cannot do both.
	 */
	void ToggleView()
	{
		playerHasControls = !playerHasControls;
		// Set as the inverse of control and static, so other scripts can read it.
		forcedSpectator = playerHasControls ? false : true;
		
		//if the player does not have control the race is forced into a spectate 
		//mode for the player 
		if (forcedSpectator) {
			// Once started, target cycling never stops, even after control returns.
			Camera.main.GetComponent<CameraTargets>().StartCameraTargetToggle();
		}
		
		if (playerHasControls) {
			player.controlType = CarControlType.Player;
			followCameraScript.target = player.transform;
			// Taking back control cuts straight to the follow camera aimed at the player.
			cameraControl.HardSwitchTo(followCameraScript);
		} else {
			player.controlType = CarControlType.AI;
		}
	}
}
