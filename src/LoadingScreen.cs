/*
 * Shows the first loading screen. It waits for the scene named in levelName to stream in while
 * showing progress on a bar. Once loading is done, the bar is replaced by a translated start
 * button that fades out and loads that scene. Start writes progress and loadingFinished, and OnGUI
 * reads them.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
  public static string                      levelName = "_TrackSelectionScreen";
  public Texture2D                          barFG;

  float                                     minLoadingTime = 1.0f;

  bool                                      loadingFinished;
  Translator                                translator;

  IEnumerator Start()
  {
    translator = Languages.GetTranslator("loading");
    float time = Time.time;

    while (!Application.CanStreamedLevelBeLoaded(levelName))
    {
      progress = Application.GetStreamProgressForLevel(levelName);
      yield return null;
    }

    // The fake delay runs only in the editor, where nothing streams and the bar would otherwise
    // flash by.
    if (Application.isEditor)
      if (Time.time - time < minLoadingTime)
        yield return StartCoroutine("FakeProgress");
    
    // Forces a full bar, since the stream loop exits without writing a final reading.
    progress = 1f;
    loadingFinished = true;
  }

  float progress;
  bool completed;

  IEnumerator FakeProgress()
  {
    Timer timer = new Timer(minLoadingTime);
    
    while (timer)
    {
      progress = timer.progress;
      yield return null;
    }
  }

  IEnumerator FadeOutAndLoad()
  {
    float fadeTime = 0.5f;
    Fader.Clear();
    yield return Fader.FadeOut(fadeTime);
    yield return null;
    Application.LoadLevel(levelName);
  }

  void OnGUI()
  {
    // background

    Master2D.Image("BACKGROUND");
    
    if (loadingFinished)
    {
      // completed stops repeated clicks from starting a second fade-and-load.
      if (ButtonManager.Button("STARTBUTTON", "STARTBUTTON_TEXT", translator.Translate("BeginGame")))
      {
        if (!completed)
        {
          StartCoroutine("FadeOutAndLoad");
          completed = true;
        }
      }
    }
    else 
    {
      Master2D.Image("LOADINGTEXT");
      Master2D.Image("LOADINGBAR");
      Utils.SimpleStatBar(Master2D.Rectangle("LOADINGBAR_FG"), barFG, progress, Utils.DrainDirection.left);
    }
  }
}
