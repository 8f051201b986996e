/*
 * Drives the Next and Back buttons shared by the track and car selection menus, with type choosing
 * which behaviour applies. Menus run with zero gravity, and gravity is restored from GameSettings
 * only when leaving the car screen for a race. The buttons appear after the additive scenes load
 * and stay disabled until canPlay is set from outside, as LevelSelect.Start does.
 */
using UnityEngine;
using System.Collections;

public class Play : MonoBehaviour
{
  public enum ScreenType { levelSelect, carSelect };

  Translator                                translator;
  bool                                      go;
  public FlyInAnimation                     buttonFlyIn;
  public bool                               canPlay;

  public ScreenType                         type;

  void Awake()
  {
    // Keep gravity at 0 while in menus
    Physics.gravity = Vector3.zero;
  }

  IEnumerator Start()
  {
    Pause.ForceUnpauze();
    
    translator = Languages.GetTranslator("mainmenu");

    yield return AdditiveSceneLoader.WaitForLoading();

    buttonFlyIn.Play();
    go = true;
  }

  void OnGUI()
  {
    GUI.depth = 1;

    if (go)
    {
      buttonFlyIn.BeginAnimate();
      // GUI.enabled greys out the buttons until canPlay is true, and it is reset afterwards so
      // that later GUI is not disabled.
      GUI.enabled = canPlay;

      // start game
      if (ButtonManager.Button("PLAY", "PLAY_TEXT", translator.Translate("Next")))
      {
        if (type == ScreenType.carSelect)
          StartCoroutine("FadeOutAndGo");
        else
          StartCoroutine("FadeOutAndNext");
      }

      // back to track select
      if (type == ScreenType.carSelect)
      {
        if (ButtonManager.Button("BACK", "BACK_TEXT", translator.Translate("Back")))
          if (type == ScreenType.carSelect)
            StartCoroutine("FadeOutAndPrevious");
      }
        
      GUI.enabled = true;
      buttonFlyIn.EndAnimate();
    }
  }
  
  // fade away into the loading screen
  IEnumerator FadeOutAndGo()
  {
    yield return Fader.FadeOut(0.5f);
    Physics.gravity = GameSettings.gravity;
    // Gravity is restored and the car choice applied before the loading scene, which then picks
    // the race from LevelLoadingScreen's static fields.
    CarSelectionScreen.Apply();
    Utils.LoadScene("_LevelLoadingScreen");
  }

  // fade away into the car selection screen
  IEnumerator FadeOutAndNext()
  {
    // Storing the track choice first lets the car and loading screens read it.
    LevelSelect.Apply();
    yield return Utils.LoadScene("_CarSelectionScreen");
  }

  // fade away into the track selection screen
  IEnumerator FadeOutAndPrevious()
  {
    // LevelSelect.Apply returns at once when no LevelSelect instance exists.
    LevelSelect.Apply();
    yield return Utils.LoadScene("_TrackSelectionScreen");
  }

}
