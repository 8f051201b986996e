/*
 * Draws up to four optional icon buttons (fullscreen, sound, exit, help) through IMGUI, each at a
 * rectangle looked up by name from Master2D. A button shows its hover texture while the mouse is
 * over it, and acts when the left mouse button is released on it. Start looks up the HUDGUI tagged
 * "HUD" and the Controls tagged "Controls". While that HUD exists, the buttons are hidden whenever
 * it shows its tournament or results screen. If no HUD is found, the buttons are always drawn.
 */
using UnityEngine;

public class AudioVideoButtons : MonoBehaviour 
{
	public Texture2D fullscreen, fullscreenHover, minimize, minimizeHover, audioOn, audioOnHover, audioOff, audioOffHover, help, helpHover, exit, exitHover;
	private Texture2D audioBut;
	private Texture2D fullscreenBut;
	public string fullscreenName, soundName, exitName, helpName;
	public bool drawFullscreen = false, drawSound = false, drawExit = false, drawHelp = false;
	private HUDGUI hudGUI;
	private Controls controls;
	/// <summary>
	/// Set to true in OnGUI once hudGUI is found to be null, and never cleared here, so from then
	/// on Buttons runs through this flag on every OnGUI call.
	/// </summary>
	private bool outOfGame;
	
	void Start()
	{
		hudGUI = Hierarchy.GetComponentWithTag<HUDGUI>("HUD");
		controls = Hierarchy.GetComponentWithTag<Controls>("Controls");
	}
	
	void OnGUI()
	{
		if(hudGUI == null) outOfGame = true;
		else if(!hudGUI.showTournament && !hudGUI.showResults) Buttons();
		
		if(outOfGame)
		{
			Buttons();
		}
	}
	
	/// <summary>
	/// Requires hudGUI to be set, so this only works when a HUD was found in Start; opening the
	/// popup also pauses, and closing it unpauses.
	/// </summary>
	public void SetPopupQuery( bool to )
	{
		hudGUI.showPopup = to;
		SetPause( to );
	}
	
	public static void SetPause( bool enabled )
	{
		Pause.paused = enabled;
	}
	
	void Buttons()
	{
		if(drawFullscreen)
		{
			if(!Master2D.Rectangle(fullscreenName).Contains(Event.current.mousePosition))
			{
				fullscreenBut = Screen.fullScreen ? minimize : fullscreen;
				GUI.DrawTexture( Master2D.Rectangle( fullscreenName ), fullscreenBut );
			}
			else
			{
				fullscreenBut = Screen.fullScreen ? minimizeHover : fullscreenHover;
				// OnGUI runs once per GUI event, so requiring the current event to be MouseUp as
				// well as the button release makes the toggle fire on a single pass rather than on
				// every event of that frame.
				if( Input.GetMouseButtonUp(0) && Event.current.type == EventType.MouseUp )
					GameSettings.ToggleFullScreen();
				GUI.DrawTexture( Master2D.Rectangle( fullscreenName ), fullscreenBut );
			}
		}
		
		if(drawSound)
		{
			if(!Master2D.Rectangle(soundName).Contains(Event.current.mousePosition))
			{
				switch(GameSettings.audioMode)
				{
				case GameSettings.AudioMode.on: audioBut = audioOn; break;
				case GameSettings.AudioMode.off: audioBut = audioOff; break;
				default: audioBut = audioOff; break;
				}
				GUI.DrawTexture( Master2D.Rectangle( soundName ), audioBut );
			}
			else
			{
				switch(GameSettings.audioMode)
				{
				case GameSettings.AudioMode.on: audioBut = audioOnHover; break;
				case GameSettings.AudioMode.off: audioBut = audioOffHover; break;
				default: audioBut = audioOff; break;
				}
				
				if( Input.GetMouseButtonUp(0) && Event.current.type == EventType.MouseUp )
					GameSettings.ToggleAudio();
				GUI.DrawTexture( Master2D.Rectangle( soundName ), audioBut );
			}
		}
		
		if(drawExit)
		{
			if(hudGUI != null)
			{
				if(!Master2D.Rectangle(exitName).Contains(Event.current.mousePosition))
				GUI.DrawTexture( Master2D.Rectangle( exitName ), exit );
			else
			{
				if( Input.GetMouseButtonUp(0) && Event.current.type == EventType.MouseUp )
				{
					// The exit button flips the popup and pause together, then sets HUD.show to
					// the opposite of the new popup state; for example, with no popup open, a
					// click shows the popup, pauses, and hides the HUD.
					SetPopupQuery(!hudGUI.showPopup);
					HUD.show = !hudGUI.showPopup;
				}
				GUI.DrawTexture( Master2D.Rectangle( exitName ), exitHover );
			}
			}
		}
		
		if(drawHelp)
		{
			if(controls != null)
			{
				if(!Master2D.Rectangle(helpName).Contains(Event.current.mousePosition))
					GUI.DrawTexture( Master2D.Rectangle( helpName ), help );
				else
				{
					if( Input.GetMouseButtonUp(0) && Event.current.type == EventType.MouseUp )
						TryToggle();
					GUI.DrawTexture( Master2D.Rectangle( helpName ), help );
				}
			}
		}
	}
	
	bool TryToggle()
	{
		// Looks up the object tagged "Intro" on each call; while its CameraIntroPhase reports
		// blockPause, the controls are not toggled and false is returned.
		if(GameObject.FindGameObjectWithTag("Intro").GetComponent<CameraIntroPhase>().blockPause)
		{
			return false;
		}
		
		controls.Toggle();
		return true;
	}
}
