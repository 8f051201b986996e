/*
 * Shows the loading screen before a race. It picks the level to load, which is the next round when
 * a tournament is set. It waits for that scene to stream in while drawing a progress bar and
 * cycling tips, then fades out with the menu music and loads the scene. Static fields carry the
 * chosen level, tournament, round counter and XOR-masked score across scene loads;
 * LevelSelect.Apply sets them before this screen opens. Start drives loading as a coroutine, and
 * OnGUI reads the progress, tip alpha and loadingFinished flag it writes, starting the final fade
 * once loading is done.
 */
using UnityEngine;
using System.Collections;

public class LevelLoadingScreen : MonoBehaviour
{
  /// <summary>
  /// The score is stored XORed with this constant; because _score starts equal to it, score reads 0
  /// until something sets it.
  /// </summary>
  const uint cypher = 0xA4BF9D3A;
  static private uint _score = cypher;

  /// <summary>
  /// Reads and writes go through the same XOR, so setting a value and reading it back returns that
  /// value unchanged.
  /// </summary>
  static public uint score {
    get { return _score^ cypher; }
    set { _score = value ^ cypher; }
  }

  // Current level is stored as data object
  public static Levels.LevelData          level;

  // Tournament status is common between rounds
  public static Levels.TournamentData     tournament;
  public static int                       tournamentProgress;

  // Tournament ending

  public static bool tournamentFinished
  {
    get 
    {
      if (tournament == null)
        return true;
      
      // Apply sets the counter to -1 and Start increments it before loading each round. With three
      // rounds, the counter reaches 2 on the last round and this turns true.
      return tournamentProgress >= tournament.indices.Count - 1;
    }
  }

  // Tournamentmode
  public static bool tournamentMode
  {
    get { return tournament != null; }
  }

  // Design
  public Texture2D                        barFG;
  public GUIStyle                         button;
  public GUIStyle                         tip;
  public float                            tipCycleTime = 5.0f;
  public float                            minLoadingTime = 0.5f;
  public Color                            outlineColor = Color.black;

  float progress;
  float tipAlpha;

  // We can't accept input untill everything is loaded
  bool loadingFinished; 

  public Tips tips;
  string tipText;

  Translator translator;

  IEnumerator Start()
  {
    // self cull as fast as possible
    Fader.Maxxed();

    // if in tournamentMode, load next round
    if (tournament != null)
    {
      // Incrementing first turns the -1 left by LevelSelect.Apply into 0, the first round. The
      // level is then looked up in Levels.all by that round's stored index.
      tournamentProgress++;
      level = Levels.all[tournament.indices[tournamentProgress]];
    }

    // show image with loading bar
    translator = Languages.GetTranslator("loading");
    yield return Fader.FadeIn(0.5f);

    // begin loading scene
    if (level != null)
      tips.GetTipsForLevel(level.levelName);
    else
      tips.GetTipsForLevel("lorvodor");

    progress = 0.0f;
    float time = Time.time;
    // ShowTip starts a new copy of itself at the end of each cycle, so tips keep rotating for as
    // long as this component runs.
    StartCoroutine("ShowTip");

    // There is no loading in editor, so loading timers themselves will create a 
    // reasonable fake delay for people to read the tips
    if (!Application.isEditor)
    {
      // Without a chosen level, the next scene by build index is streamed, and progress mirrors
      // its stream until it can be loaded.
      if (level == null)
      {
        int lvl = Application.loadedLevel + 1;
        while (!Application.CanStreamedLevelBeLoaded(lvl))
        {
          progress = Application.GetStreamProgressForLevel(lvl);
          yield return null;
        }
      }
      else
      {
        while (!Application.CanStreamedLevelBeLoaded(level.levelName))
        {
          progress = Application.GetStreamProgressForLevel(level.levelName);
          yield return null;
        }
      }
    }
    
    // Wait until we have a minimum loading time
    if (Time.time - time < minLoadingTime)
      yield return StartCoroutine("FakeProgress");
    
    // FakeProgress runs the full minLoadingTime rather than the remainder. With a 0.5 s minimum
    // and 0.2 s already spent, the bar refills over another 0.5 s before input is accepted here.
    loadingFinished = true;
  }

  IEnumerator FakeProgress()
  {
    // Loops while the timer is running, copying its progress into the bar value.
    Timer timer = new Timer(minLoadingTime);
    
    while (timer)
    {
      progress = timer.progress;
      yield return null;
    }
  }

  /// <summary>
  /// One cycle lasts tipCycleTime in total. With 5 s and 0.2 s fades, the tip fades in for 0.2 s,
  /// holds for 4.6 s and fades out for 0.2 s, and the next call reads the following tip from Tips.
  /// </summary>
  IEnumerator ShowTip()
  {
    tipText = tips.tip;
    float fadetime = 0.2f;
    tipAlpha = 0;

    Timer timer = new Timer(fadetime);
    while (timer)
    {
      tipAlpha = timer.progress;
      yield return null;
    }

    yield return new WaitForSeconds(tipCycleTime - 2 * fadetime);

    timer = new Timer(fadetime);
    while (timer)
    {
      tipAlpha = 1 - timer.progress;
      yield return null;
    }

    StartCoroutine("ShowTip");
  }

  /// <summary>
  /// The screen fade is started without waiting; yielding on the music fade of the same length lets
  /// both finish before the scene switch.
  /// </summary>
  IEnumerator FadeOutAndLoad()
  {
    Debug.LogWarning("start fading");
    float fadeTime = 0.5f;
    Fader.Clear();
    Fader.FadeOut(fadeTime);

    yield return MenuMusic.FadeOut(fadeTime);

    if (level != null)
      Application.LoadLevel(level.levelName);
    else // no level, just go to the next level
      Application.LoadLevel(Application.loadedLevel + 1);
  }

  /// <summary>
  /// Called on every OnGUI pass once loading is done; completed ensures the fade-and-load coroutine
  /// starts only once.
  /// </summary>
  void StartAfterLoadComplete()
  {
    if (!completed)
    {
      StartCoroutine("FadeOutAndLoad");
      completed = true;
    }
  }

  /// <summary>
  /// Variant that waits for a press on a translated Play button instead of starting on its own,
  /// with the same completed guard.
  /// </summary>
  void ButtonAfterLoadComplete()
  {
    if (ButtonManager.Button("START_BUTTON", new GUIContent(translator.Translate("Play"))))
    {
      if (!completed)
      {
        StartCoroutine("FadeOutAndLoad");
        completed = true;
      }
    }
  }

  bool completed;
  void OnGUI()
  {
    GUI.depth = 0;

    // background
    if (loadingFinished)
      StartAfterLoadComplete();
    else
    {
      Master2D.Image("LOADINGTEXT");
      Master2D.Image("LOADINGBAR");
      Utils.SimpleStatBar(Master2D.Rectangle("LOADINGBAR_FG"), barFG, progress, Utils.DrainDirection.left);
    }

    // The tip is drawn with the alpha ShowTip animates. The eight offsets surround the text at
    // distance 2 along each axis and diagonal and are passed with outlineColor.
    GUI.color = new Color(1,1,1,tipAlpha);
    Master2D.TextWithOutline(Master2D.Rectangle("TIP"), tipText, tip, outlineColor,
      new Vector2(2, 2),
      new Vector2(-2, -2),
      new Vector2(-2, 2),
      new Vector2(2, -2),
      new Vector2(0, 2),
      new Vector2(0, -2),
      new Vector2(-2, 0),
      new Vector2(2, 0));
  }
}
