/*
 * Runs the track selection menu, which has two tabs. The single-race tab browses levels with
 * thumbnail fades, dots and arrows; the tournament tab browses cups and lists their rounds.
 * Selections live in static fields so they survive reopening the menu, and the static Apply copies
 * the current choice into LevelLoadingScreen before the next scene loads. Start keeps the
 * component disabled until the additive scene loader and translator are ready, then fills the
 * level and cup lists and lets the Play button work.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour
{
  // Tournament switching is done in an enum
  public enum Tab { singleRace, tournament };

  // Textures
  public GUIStyle                           trackTitleStyle;
  public GUIStyle                           tournamentNameStyle;
  public GUIStyle                           tournamentRowStyle;
  public GUIStyle                           difficultyPreStyle;
  public GUIStyle                           difficultyStyle;
  
  
  public Texture2D                          titleBG;
  public Texture2D                          normalBG;
  Texture2D                                 curTex;  
  
  public Texture2D                          selectDot;
  public Texture2D                          unselectDot;
  
  public Texture2D                          tournamentBG;

  // Fading
  public float			                        fadeTime = 0.3f;
  float				                            alpha;

  // Current state
  public static int                         selection;
  public static int                         cupSelection;
  static Tab                                currentTab = Tab.singleRace;

  // The levels and the cups
  List<Levels.LevelData>                    levels;
  List<Levels.TournamentData>               tournaments;

  // The menu's own instance
  static LevelSelect                        instance;

  /// <summary>
  /// A disabled MonoBehaviour gets no OnGUI calls, so nothing draws until the lists OnGUI indexes
  /// are filled near the end of this coroutine.
  /// </summary>
  IEnumerator Start()
  {
    instance = this;
    enabled = false;
    translator = Languages.GetTranslator("mainmenu");

    // Remove the old standings
    Levels.standings.Clear();

    // and reset level score
    LevelLoadingScreen.score = 0;

    // The fly-in animations and the lists only start after the additive scenes and translations
    // have loaded.
    yield return AdditiveSceneLoader.WaitForLoading();
    yield return Languages.WaitForTranslator();

    frameFlyIn.Play();
    headerFlyIn.Play();

    enabled = true;

    levels = Levels.all;
    tournaments = Levels.tournaments;
    // Restoring the saved indices through SetLevel and SetCup normalises them against the current
    // counts and starts the thumbnail fade-in.
    SetLevel(selection);
    SetCup(cupSelection);

    // The Play button stays disabled until this point, so Apply cannot run through it before the
    // levels and tournaments lists are set.
    GameObject.FindWithTag("Play").GetComponent<Play>().canPlay = true;
  }

  void OnDestroy()
  {
    // Clearing the reference makes Apply return at once after this menu is gone.
    instance = null;
  }


  // call before loading the next level
  static public void Apply()
  {
    if (instance == null)
      return;

    // store result so next level can load it
    LevelLoadingScreen.tournamentProgress = -1;
    // Setting tournamentProgress to -1 lets LevelLoadingScreen.Start increment it to round 0.
    // Exactly one of level and tournament is left non-null, which is how the loading screen tells
    // the two modes apart.
    if (currentTab == Tab.singleRace)
    {
      LevelLoadingScreen.level = instance.levels[selection];
      LevelLoadingScreen.tournament = null;
    }
    else
    {
      LevelLoadingScreen.level = null;
      LevelLoadingScreen.tournament = instance.tournaments[cupSelection];
    }
  }

  // Select a level
  // A level always includes the available cups to race along.
  // If you want to select a cup directly, use next / previous functions.
  void SetLevel(int idx)
  {
    // The index is passed through Utils.Cycle with the count, so the arrow buttons can hand in
    // selection - 1 or selection + 1.
    idx = Utils.Cycle(idx, levels.Count);
    selection = idx;
    StartCoroutine(FadeOutIn(levels[idx].mainMenuThumb));
  }

  void SetCup(int idx)
  {
    idx = Utils.Cycle(idx, tournaments.Count);
    cupSelection = idx;
  }

  /// <summary>
  /// Fade durations scale with the distance left to travel. Fading out from alpha 0.5 with fadeTime
  /// 0.3 takes 0.15 s, and fading in from 0 takes the full 0.3 s. With no current texture, the
  /// fade-out is skipped.
  /// </summary>
  IEnumerator FadeOutIn(Texture2D thumb)
  {
    if (curTex != null)
    {
      float start = alpha;
      float end = 0.0f;
      Timer t = new Timer(fadeTime * start);
      
      while (t)
      {
	      alpha = Mathf.Lerp(start, end, t.progress);
	      yield return null;
      }
      // Sets the exact end value after the loop, whatever the timer's last progress was.
      alpha = end;
    }
    
    curTex = thumb;
    if (curTex != null)
    {
      float start = alpha;
      float end = 1.0f;
      Timer t = new Timer(fadeTime * (end - start));
      
      while (t)
      {
	      alpha = Mathf.Lerp(start, end, t.progress);
	      yield return null;
      }
      alpha = end;
    }
  }


  // Renders the dots on the left of the screen
  int RenderDots(int count, int selected)
  {
    Rect area = Master2D.Rectangle("DOT_AREA");
    Rect rect = Master2D.Rectangle("DOT_AREA", 0, 0);

    float total = rect.width * count;

    float dwidth = area.x + (area.width - total) * 0.5f;
    for (int i = 0; i < count; i++)
    {
      rect.x = dwidth;

      if (i == selected)
        ButtonManager.DrawImageButton(rect, "DOT_AREA" + i, selectDot, new Color(0.5f,1.0f,0.7f,1.0f));
      else if (ButtonManager.DrawImageButton(rect, "DOT_AREA" + i, unselectDot, new Color(0.5f,1.0f,0.7f,1.0f)))
        selected = i;

      dwidth += rect.width;
    }

    return selected;
  }

  void OnGUI()
  {
    // A very low depth draws this menu in front of OnGUI layers with higher depth.
    GUI.depth = -10000;
    if (additiveSceenLoader.ready)
    {
      if (currentTab == Tab.singleRace)
      {

        // Shows the track thumbnail and allows track selection
        if (curTex != null && alpha > 0)
        {
          GUI.color = new Color(1,1,1,alpha);
          GUI.DrawTexture(Master2D.Rectangle("THUMB_AREA"), curTex);
          GUI.color = Color.white;
        }

        // Shows track name
        Rect nameRect = Master2D.Rectangle("TRACK_NAME");
        GUI.DrawTexture(nameRect, levels[selection].levelNameImageSmall);

        // Dots and arrows only appear when there is more than one level to switch between.
        if (levels.Count > 1)
        {
          // dots
          int selected = RenderDots(levels.Count, selection);
          if (selected != selection)
            SetLevel(selected);

          if (ButtonManager.ArrowButton("BUTTON_LEFT"))
            SetLevel(selection - 1);
          if (ButtonManager.ArrowButton("BUTTON_RIGHT"))
            SetLevel(selection + 1);
        }
      }
      else // tournament mode
      {
        GUI.DrawTexture(Master2D.Rectangle("THUMB_AREA"), tournamentBG);

        // Show the cup name
        GUI.Label(Master2D.Rectangle("CUP_LIST", 0, 0), translator.Translate(tournaments[cupSelection].cupNameID), tournamentNameStyle);
        
        // Show the level names
        for (int i = 0; i < tournaments[cupSelection].indices.Count; i++)
        {
          // Each round's index points into the rank-sorted levels list, so the rounds' big name
          // images appear in round order under the cup name.
          GUI.DrawTexture(Master2D.Rectangle("CUP_LIST", 0, i+1), levels[tournaments[cupSelection].indices[i]].levelNameImageBig);
        }

        // cup flash
        Master2D.GetElement2D("CUP_FLASH").rotation.angle += Time.deltaTime * 20;
        // The CUP_FLASH element's angle grows by 20 per second before it is drawn, which keeps it
        // turning.
        Master2D.Image("CUP_FLASH");
        
        // Show the cup image
        GUI.DrawTexture(Master2D.Rectangle("CUP"), tournaments[cupSelection].cupImage);
        GUI.color = Color.white;
        
        if (tournaments.Count > 1)
        {
          // In this tab, a clicked dot is written straight into cupSelection.
          cupSelection = RenderDots(tournaments.Count, cupSelection);
          
          if (ButtonManager.ArrowButton("BUTTON_LEFT"))
            SetCup(cupSelection - 1);
          if (ButtonManager.ArrowButton("BUTTON_RIGHT"))
            SetCup(cupSelection + 1);
        }
      }

      // Show level tabs
      GUI.Label(Master2D.Rectangle("LEVEL_AREA"), string.Empty, backgroundLineStyle);
      // The tab for the mode not in use, or the active tab while hovered, is drawn as a clickable
      // button; otherwise it is drawn with SmallTab.
      if (currentTab != Tab.tournament || Master2D.Rectangle("TOURNAMENT").Contains(Event.current.mousePosition))
      {
        if (ButtonManager.SmallButton("TOURNAMENT", "TOURNAMENT_TEXT", translator.Translate("TOURNAMENT")))
          currentTab = Tab.tournament;
      }
      else  ButtonManager.SmallTab("TOURNAMENT", "TOURNAMENT_TEXT", translator.Translate("TOURNAMENT"));

      if (currentTab != Tab.singleRace || Master2D.Rectangle("SINGLE_RACE").Contains(Event.current.mousePosition))
      {
        if (ButtonManager.SmallButton("SINGLE_RACE", "SINGLE_RACE_TEXT", translator.Translate("SINGLE_RACE")))
          currentTab = Tab.singleRace;
      }
      else ButtonManager.SmallTab("SINGLE_RACE", "SINGLE_RACE_TEXT", translator.Translate("SINGLE_RACE"));

      // Show selector
      Master2D.Image("TRACK_TITLE");
    }
  }

  public GUIStyle backgroundLineStyle;
  public GUIStyle nameStyle;
  public FlyInAnimation frameFlyIn;
  public FlyInAnimation headerFlyIn;
  Translator translator;
  public ScrollingBackground scrollingbg;
  public AdditiveSceneLoader additiveSceenLoader;
}
