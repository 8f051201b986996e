/*
 * Each frame, copies keyboard axes and buttons into the car's controls and inventory, but only for
 * the Player car and only while the game is unpaused.
 */
using UnityEngine;

/// <summary>
/// Keyboard input for the car whose control type is Player.
/// </summary>
public class PlayerInput : DriverInput
{
    void Update ()
    {
        if (vehicleSetup.controlType != CarControlType.Player)
            return;

        if (Pause.paused)
            return;

        controls.steeringInput = Input.GetAxis("Horizontal");
        controls.motorInput = Input.GetAxis("Vertical");

        if (Input.GetButtonDown("Jump"))
        {
            controls.Jump();
        }

        // Items fire when the button is released, not when it is pressed.
        if (Input.GetButtonUp("ActivateItem"))
        {
            inventory.Activate();
        }

        bool inputPaused = !RacePhase.inProgress || RacePhase.finished;

        // Respawn is accepted only while a race runs and hasn't finished.
        if (!inputPaused)
        {
            if (Input.GetButtonDown("Respawn"))
            {
                controls.ForceRespawn();
            }
        }
    }
}
