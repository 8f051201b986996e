/*
 * Draws the race HUD overlays with immediate-mode GUI: a bouncing lap popup, a list of Popup
 * components for unlock messages, a wrong-way warning, the race or tournament results table with
 * its navigation buttons, and a yes/no quit query. The component's enabled flag acts as the switch
 * for OnGUI. The show property setters, Popup, RemovePopup and the lap popup code turn it on when
 * they have something to show and off when they are done. Turning showResults on adds the player's
 * time-based score to LevelLoadingScreen.score and starts ShowHighscores. That loads the highscore
 * scene additively and stops this GUI and every other camera until that scene's root is destroyed.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class HUDGUI : MonoBehaviour
{
    /// <summary>
    /// Searched by Unlocked. The first entry whose level equals the unlocked level's name supplies
    /// the translation key of the popup text.
    /// </summary>
    public LevelUnlockPopup[] unlockPopups;

    public GUIStyle lapPopupStyle;
    public GUIStyle popupStyle;
    public GUIStyle buttonStyle;

    public GUIStyle scoreNumberStyle;
    public GUIStyle scorePointStyle;
    public GUIStyle popupQueryStyle;
    public GUIStyle submittedText;

    public GUIStyle tableStyle;
    public GUIStyle nameStyle;
    public GUIStyle timeStyle;

    public Texture2D raceResult;
    public Texture2D tournamentResult;

    public Texture2D rankingBg;

    public Color color;
    public Color pointcolor;

    public Texture2D[] resultNumbers;

    /// <summary>
    /// Layout ids for Master2D. ShowResults takes the table and area variants from
    /// LevelLoadingScreen.tournamentMode, and the art variant from showTournament.
    /// </summary>
    public string normalHeaderE2D = "RESULT_HEADER";
    public string tournamentHeaderE2D = "RESULT_HEADER_TOURNAMENT";
    public string normalArtE2D = "RESULT_ART";
    public string tournamentArtE2D = "RESULT_ART_TOURNAMENT";
    public string normalTableE2D = "RESULT_TABLE";
    public string tournamentTableE2D = "RESULT_TABLE_TOURNAMENT";
    public string normalAreaE2D = "RESULT_AREA";
    public string tournamentAreaE2D = "RESULT_AREA_TOURNAMENT";
    
    // Lap finish popup
    public string lapSound = "lastround";
    /// <summary>
    /// Seconds the lap popup stays up after its bounce-in starts and before its bounce-out. A popup
    /// therefore lasts about popupTime plus the 0.4 s bounce-out.
    /// </summary>
    public float popupTime = 5.0f;
  
    [HideInInspector]
    public bool _showWrongWay = false;

    /// <summary>
    /// The setter writes the flag and touches enabled only on a change. Enabled stays on while
    /// results are shown, so clearing the warning does not stop the results drawing.
    /// </summary>
    public bool showWrongWay
    {
        get
        {
            return _showWrongWay;
        }
        set
        {
            if (_showWrongWay != value)
            {
              _showWrongWay = value;
              this.enabled = value || showResults;
            }
        }
    }

    [HideInInspector]
    public bool _showPopup = false;

    public bool showPopup
    {
        get
        {
            return _showPopup;
        }
        set
        {
            if (_showPopup != value)
            {
                _showPopup = value;
                this.enabled = value || showResults;
            }
        }
    }

    [HideInInspector]
    public bool _showResults = false;

    /// <summary>
    /// Only the false-to-true change adds CalculateScore to LevelLoadingScreen.score and starts
    /// ShowHighscores, so setting true twice adds the score once. Unlike the two setters above,
    /// enabled simply follows the new value.
    /// </summary>
    public bool showResults
    {
        get
        {
            return _showResults;
        }
        set
        {
            if(_showResults != value)
            {
                if (value)
                {
                    LevelLoadingScreen.score += (uint)CalculateScore();
                    StartCoroutine("ShowHighscores");
                }
                _showResults = value;
                this.enabled = value;
            }
        }
    }

    [HideInInspector]
    public bool _showTournament = false;

    /// <summary>
    /// Setting this true, as the ToTournament button does, switches the table to standings and the
    /// buttons to the tournament set.
    /// </summary>
    public bool showTournament
    {
        get
        {
            return _showTournament;
        }
        set
        {
            if (_showTournament != value)
            {
                _showTournament = value;
                this.enabled = value;
            }
        }
    }

    [HideInInspector]
    public bool _showOverview = false;

    public bool showOverview 
    {
        get
        {
            return _showOverview;
        }
        set
        {
            if(_showOverview != value)
            {
                _showOverview = value;
                this.enabled = value;
            }
        }
    }

    /// <summary>
    /// Set by the Hide button and cleared by Unhide. While it is set, ShowResults draws nothing and
    /// only the Unhide button is offered.
    /// </summary>
    bool internalHidden;

    RacePhase race;
    public string popupString;
    public string buttonElement;
    public string[] columnHeaderIds = new string[] { "Position", "Racer", "Time" };
    public string[] tournamentHeaderIds = new string[] { "Rank", "Racer", "Time", "Points" };
    public string[] overviewIcons = new string[] 
    { 
        "OVERVIEW_LEFT", 
        "OVERVIEW_MIDDLE", 
        "OVERVIEW_RIGHT" 
    };

    public float iconScaling = 0.5f;

    /// <summary>
    /// Alpha of the lap popup: 1 while DoPopupImpl runs its display, 0 otherwise. OnGUI skips the
    /// popup at 0.
    /// </summary>
    float popupAlpha;
    ManagedClip lapClip;

    Vector2 bounce;
    /// <summary>
    /// GUI y grows downward, so the default places the lap popup 90 units below its layout place
    /// when hidden.
    /// </summary>
    public Vector2 hiddenOffset = new Vector2(0, 90);

    Translator translator;

    List<CarInterface> cars;
    Controls controls;

    /// <summary>
    /// Makes SubmitScore add a Highscores component and send the score only once per HUDGUI.
    /// </summary>
    bool submitted = false;

    /// <summary>
    /// Popup components added to this object. They are drawn in list order on each repaint and
    /// dropped through RemovePopup.
    /// </summary>
    List<Popup> popups = new List<Popup>();

    /// <summary>
    /// True while the highscore scene is up. OnGUI then returns at once, so nothing of this HUD
    /// overlaps it.
    /// </summary>
    bool showHighscores = false;

    public FlyInAnimation buttonFlyin;

    /// <summary>
    /// Scene references are fetched first. The cars are collected only after
    /// AdditiveSceneLoader.WaitForLoading, so objects from additively loaded scenes are included,
    /// those tagged Player before those tagged Racer.
    /// </summary>
    IEnumerator Start()
    {
        cars = new List<CarInterface>();
        race = GameObject.FindWithTag("Race").GetComponent<RacePhase>();
        lapClip = ManagedAudio.GetClip(lapSound);
        this.useGUILayout = false;
        translator = Languages.GetTranslator("results");
        controls = GameObject.FindGameObjectWithTag("Controls").GetComponent<Controls>();

        yield return AdditiveSceneLoader.WaitForLoading();

        foreach(GameObject go in GameObject.FindGameObjectsWithTag("Player"))
        {
            cars.Add(go.GetComponent<CarInterface>());
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Racer"))
        {
            cars.Add(go.GetComponent<CarInterface>());
        }

        Scores.SubscribeToUnlocks(gameObject);
        buttonFlyin.Play();
    }

    /// <summary>
    /// Handles an unlocked level name. With no matching entry nothing is shown; otherwise the
    /// entry's message key is translated and shown as a popup.
    /// </summary>
    void Unlocked(string lvl)
    {
        var unlock = unlockPopups.Where(p => p.level == lvl).FirstOrDefault();
        if (unlock != null)
        {
            Popup(translator.Translate(unlock.message));
        }
    }

    /// <summary>
    /// Every popup already listed is told to move out before the new one is added and moved in, so
    /// the latest message enters while the older ones leave. They stay listed until RemovePopup.
    /// Enabling the component lets OnGUI draw them.
    /// </summary>
    public void Popup(string textID)
    {
        if (popups.Count > 0)
        {
            foreach(Popup p in popups)
            {
                p.MoveOut();
            }
        }

        this.enabled = true;
        var newPopup = gameObject.AddComponent<Popup>();
        newPopup.textID = textID;
        popups.Add(newPopup);
        newPopup.MoveIn();
    }

    /// <summary>
    /// Turns drawing off only when no popup remains and results are not shown.
    /// </summary>
    public void RemovePopup(Popup popup)
    {
        popups.Remove(popup);
        if (popups.Count == 0 && !showResults)
        {
            this.enabled = false;
        }
    } 

    /// <summary>
    /// Draws nothing while internalHidden is set. Otherwise it draws the background and art, then
    /// one row per result up to the layout's row count: with 8 results and 6 rows, rows 0 to 5 are
    /// drawn. resultNumbers needs an entry for each drawn row.
    /// </summary>
    private void ShowResults()
    {
        if (!internalHidden)
        {
            Rect artRect = Master2D.Rectangle(LevelLoadingScreen.tournamentMode ? tournamentArtE2D : normalArtE2D);
            string tableId = LevelLoadingScreen.tournamentMode ? tournamentTableE2D : normalTableE2D;
            string areaId = LevelLoadingScreen.tournamentMode ? tournamentAreaE2D : normalAreaE2D;

            List<RaceData> data = race.results;
            GUI.DrawTexture(Master2D.Rectangle(areaId), rankingBg);

            artRect = Master2D.Rectangle(showTournament ? tournamentArtE2D : normalArtE2D);

            GUI.DrawTexture(artRect, showTournament ? tournamentResult : raceResult);
            int max = Mathf.Min(data.Count, Master2D.GetRowCount(tableId));
            for (int i = 0; i < max ; ++i)
            {
                // Tournament rows read Levels.standings.standings by the same index, though the
                // row count is bounded by the race results.
                if (showTournament)
                {
                    GUI.Label(Master2D.Rectangle(tableId, 0, i), resultNumbers[i], this.tableStyle);
                    Rect imageRect = Master2D.Rectangle(tableId, 1, i);
                    // The icon cell is scaled by iconScaling (0.5 halves it), then shifted 9 left
                    // and 24 up.
                    imageRect.width *= iconScaling;
                    imageRect.height *= iconScaling;
                    imageRect.x -= 9;
                    imageRect.y -= 24;
                    GUI.Label(imageRect, Levels.standings.standings[i].icon, Master2D.Style(tableId, 1, i));
                    GUI.Label(Master2D.Rectangle(tableId, 2, i), Levels.standings.standings[i].name, this.nameStyle);
                    
                    // The total score and the " POINTS" suffix share cell 3, drawn with different
                    // styles and colours. The eight offsets draw a 2-unit outline around the text.
                    Master2D.TextWithOutline(
                        Master2D.Rectangle(tableId, 3, i),
                        Levels.standings.standings[i].totalScore.ToString(),
                        this.scoreNumberStyle,
                        this.color,
                        new Vector2[]
                        {
                            new Vector2(2.0f, 2.0f),
                            new Vector2(-2.0f, -2.0f),
                            new Vector2(-2.0f, 2.0f),
                            new Vector2(2.0f, -2.0f),
                            new Vector2(0.0f, 2.0f),
                            new Vector2(0.0f, -2.0f),
                            new Vector2(-2.0f, 0.0f),
                            new Vector2(2.0f, 0.0f)
                        }
                    );

                    Master2D.TextWithOutline(
                        Master2D.Rectangle(tableId, 3, i),
                        " POINTS",
                        this.scorePointStyle,
                        this.pointcolor,
                        new Vector2[]
                        {
                            new Vector2(2.0f, 2.0f),
                            new Vector2(-2.0f, -2.0f),
                            new Vector2(-2.0f, 2.0f),
                            new Vector2(2.0f, -2.0f),
                            new Vector2(0.0f, 2.0f),
                            new Vector2(0.0f, -2.0f),
                            new Vector2(-2.0f, 0.0f),
                            new Vector2(2.0f, 0.0f)
                        }
                    );
                }

                else if(data[i].finished && !showTournament)
                {
                    // In a race, only finished entries get a row. An unfinished one leaves its row
                    // blank rather than closing the gap.
                    GUI.Label(Master2D.Rectangle(tableId, 0, i), resultNumbers[i], this.tableStyle);
                    Rect imageRect = Master2D.Rectangle(tableId, 1, i);
                    imageRect.width *= iconScaling;
                    imageRect.height *= iconScaling;
                    imageRect.x -= 9;
                    imageRect.y -= 24;
                    GUI.Label(imageRect, data[i].icon, Master2D.Style(tableId, 1, i));
                    GUI.Label(Master2D.Rectangle(tableId, 2, i), data[i].name, this.nameStyle);
                    
                    // The finish time uses a thinner 1.5-unit outline.
                    Master2D.TextWithOutline(
                        Master2D.Rectangle(tableId, 3, i),
                        HUD.FormatTime(data[i].lastPass),
                        this.timeStyle,
                        this.color,
                        new Vector2[]
                        {
                            new Vector2(1.5f, 1.5f),
                            new Vector2(-1.5f, -1.5f),
                            new Vector2(-1.5f, 1.5f),
                            new Vector2(1.5f, -1.5f),
                            new Vector2(0.0f, 1.5f),
                            new Vector2(0.0f, -1.5f),
                            new Vector2(-1.5f, 0.0f),
                            new Vector2(1.5f, 0.0f)
                        }
                    );
                }
            }
        }
    }

    /// <summary>
    /// Takes the lastPass of the last result whose vehicle is tagged Player as the finish time.
    /// Without one, or with a time of 0 or less, the score is 0. Otherwise the score falls linearly
    /// from maxScore at time 0 to 0 at maxTime and beyond. With maxTime 300 and a finish of 75,
    /// timeRelative is 1 - 0.25 = 0.75, which gives 750 with maxScore 1000.
    /// </summary>
    private int CalculateScore()
    {
        List<RaceData> data = race.results;
        float playerFinish = -1f;
        foreach(RaceData d in data)
        {
            if(d.vehicle.tag == "Player")
            {
                playerFinish = d.lastPass;
            }
        }

        if(playerFinish > 0)
        {
            float timeRelative = 1.0f - Mathf.Clamp01(playerFinish/LevelInformation.maxTime);
            return Mathf.RoundToInt(Mathf.Lerp(0, LevelInformation.maxScore, timeRelative));
        }

        return 0;
    }

    /// <summary>
    /// Serializable, so unlockPopups can be filled in the Inspector. Level is compared for exact
    /// equality, and message is a key for the results translator.
    /// </summary>
    [Serializable]
    public class LevelUnlockPopup
    {
        public string level = "<levelname>";
        public string message = "<jsonkey>";
    }

    /// <summary>
    /// Sends the score with Application.loadedLevel, the current scene's build index.
    /// CalculateScore runs again here, so it matches the value added to LevelLoadingScreen.score as
    /// long as race.results has not changed.
    /// </summary>
    private void SubmitScore()
    {
        if(submitted)
        {
            return;
        }

        var highscores = gameObject.AddComponent<Highscores>();
        highscores.SubmitScore(CalculateScore(), Application.loadedLevel);
        submitted = true;
    }

    /// <summary>
    /// Shows s alone with no sound. The overloads with a time append the formatted time, and the
    /// two-argument one also plays the lap sound.
    /// </summary>
    public void DoPopup(string s)
    {
        enabled = true;
        StartCoroutine(DoPopupImpl(s, string.Empty, false));
    }

    public void DoPopup(string s, float t)
    {
        DoPopup(s, t, true);
    }

    public void DoPopup(string s, float t, bool playSound)
    {
        enabled = true;
        StartCoroutine(DoPopupImpl(s, HUD.FormatTime(t), playSound));
    }

    bool popupRunning = false;

    /// <summary>
    /// A request made while another popup is running is dropped, not queued. The bounce-in is
    /// started without waiting, so it runs during the popupTime wait. The bounce-out is waited for
    /// before the popup is cleared and drawing is handed back to showResults.
    /// </summary>
    IEnumerator DoPopupImpl(string s, string time, bool playSound)
    {
        if(popupRunning)
        {
            yield break;
        }
        popupRunning = true;
        popupString = s + time;
        if (playSound)
        {
            lapClip.PlayOnce();
        }
        BounceIn();
        popupAlpha = 1.0f;
        yield return new WaitForSeconds(popupTime);
        yield return BounceOut();
        popupAlpha = 0.0f;
        enabled = showResults;
        popupRunning = false;
    }

    /// <summary>
    /// Maps progress t from 0 to 1 onto a curve with an overshoot. bounceIn first dips from 0 to
    /// -overshoot by bounceTime, then rises to 1. The other type rises to 1 + overshoot by 1 -
    /// bounceTime, then settles at 1. With overshoot 0.2 and bounceTime 0.333, bounceIn gives -0.2
    /// at t 0.333, the other gives 1.2 at t 0.667, and both end at 1.
    /// </summary>
    public static float Bounce(float t, float overshoot, float bounceTime, BounceType type)
    {
        const float endTime = 1.0f;
        if(type == BounceType.bounceIn)
        {
            if(t <= bounceTime)
            {
                return Mathf.Lerp(0.0f, -overshoot, t/bounceTime);
            }

            return Mathf.Lerp(-overshoot, 1.0f, (t - bounceTime)/(endTime - bounceTime));
        }

        if(t <= endTime - bounceTime)
        {
            return Mathf.Lerp(0.0f, 1.0f + overshoot, t/(endTime - bounceTime));
        }
        else
        {
            return Mathf.Lerp(1.0f + overshoot, 1.0f, (t - endTime + bounceTime)/bounceTime);
        }
    }

    /// <summary>
    /// Moves from hiddenOffset to zero with the curve that overshoots at its end. At 1.2 of the (0,
    /// -90) travel, the popup sits 18 units above its place before settling.
    /// </summary>
    Coroutine BounceIn()
    {
        return StartCoroutine(BounceOutImpl(hiddenOffset, Vector2.zero, 0.4f, BounceType.bounceOut));
    }

    /// <summary>
    /// Moves from zero to hiddenOffset with the curve that dips first, so the popup rises 18 units
    /// before dropping 90 units away.
    /// </summary>
    Coroutine BounceOut()
    {
        return StartCoroutine(BounceOutImpl(Vector2.zero, hiddenOffset, 0.4f, BounceType.bounceIn));
    }

    /// <summary>
    /// Updates bounce each frame while the timer runs, using its progress as t. It then snaps to
    /// endVector so the last position is exact.
    /// </summary>
    IEnumerator BounceOutImpl(Vector2 startVector, Vector2 endVector, float time, BounceType type)
    {
        Vector2 offset = endVector - startVector;
        Timer t = new Timer(time);
        while(t)
        {
            bounce = startVector + HUDGUI.Bounce(t.progress, 0.2f, 0.333f, type) * offset;
            yield return null;
        }
        bounce = endVector;
    }

    /// <summary>
    /// Drawing happens only on Repaint events, while the buttons below run on every event so clicks
    /// reach them.
    /// </summary>
    void OnGUI()
    {
        if (showHighscores)
        {
            return;
        }

        if(Event.current.type == EventType.Repaint)
        {
            if (showResults || showTournament)
            {
                ShowResults();
            }
            if (showOverview)
            {
                controls.ShowControls(true);
            }

            //Show popups in queue
            if (popups.Count > 0)
            {
                foreach (Popup p in popups)
                {
                    // Each popup's alpha goes through GUI.color, which is reset afterwards so
                    // later drawing is not faded.
                    GUI.color = new Color(1, 1, 1, p.alpha);
                    Rect Pos = Master2D.Rectangle("SMIRK_POPUP");
                    Pos.y += p.bounce.y;
                    Master2D.TextWithOutline(Pos,
                        p.text,
                        popupStyle,
                        this.color,
                        new Vector2[]
                        {
                            new Vector2(2.0f, 2.0f),
                            new Vector2(-2.0f, -2.0f),
                            new Vector2(-2.0f, 2.0f),
                            new Vector2(2.0f, -2.0f),
                            new Vector2(0.0f, 2.0f),
                            new Vector2(0.0f, -2.0f),
                            new Vector2(-2.0f, 0.0f),
                            new Vector2(2.0f, 0.0f)
                        }
                    );

                    GUI.color = new Color(1, 1, 1, 1);
                }
            }

            //race popup
            if (!showTournament && !showResults && popupAlpha > 0)
            {
                GUI.color = new Color(1, 1, 1, popupAlpha);
                Rect rect = Master2D.Rectangle("LAP_POPUP");
                rect.y += bounce.y;
                Master2D.TextWithOutline(rect,
                    popupString,
                    popupStyle,
                    this.color,
                    new Vector2[]
                    {
                        new Vector2(2.0f, 2.0f),
                        new Vector2(-2.0f, -2.0f),
                        new Vector2(-2.0f, 2.0f),
                        new Vector2(2.0f, -2.0f),
                        new Vector2(0.0f, 2.0f),
                        new Vector2(0.0f, -2.0f),
                        new Vector2(-2.0f, 0.0f),
                        new Vector2(2.0f, 0.0f)
                    }
                );
                GUI.color = new Color(1, 1, 1, 1);
            }

            //show wrongway popup
            if(!showResults && !showOverview && showWrongWay)
            {
                Master2D.Image("WRONGWAY");
                // PingPong over 0.4 makes the hint's alpha pulse between 0.5 and 0.9.
                GUI.color = new Color(1,1,1,0.5f+Mathf.PingPong(Time.time, 0.4f));
                Master2D.Image("PRESS_R_TO_RESPAWN");
                GUI.color = new Color(1,1,1,1);
            }    
        }

        // While hidden, only Unhide is offered. The tournament table offers Hide plus
        // TournamentVictory or Next. Race results offer Hide plus Menu, or in tournament mode
        // ToTournament plus TournamentVictory or Next. Because showTournament is checked first,
        // its set replaces the results set once both are on.
        if ((showTournament || showResults) && internalHidden)
        {
            if(ButtonManager.Button("UNHIDE_BUTTON", "UNHIDE_BUTTON_TEXT", translator.Translate("Unhide"), 14))
            {
                internalHidden = false;
            }
        }
        else if (showTournament)
        {
            buttonFlyin.BeginAnimate();
            if(ButtonManager.Button("UNHIDE_BUTTON", "UNHIDE_BUTTON_TEXT", translator.Translate("Hide"), 14))
            {
                internalHidden = true;
            }

            if(LevelLoadingScreen.tournamentFinished)
            {
                if(ButtonManager.Button("CENTER_BUTTON", "CENTER_BUTTON_TEXT", translator.Translate("TournamentVictory"), 14))
                {
                    StartCoroutine("FadeOutAndLoad", "_TournamentResult");
                }
            }

            else if (ButtonManager.Button("CENTER_BUTTON", "CENTER_BUTTON_TEXT", translator.Translate("Next"), 14))
            {
                StartCoroutine("FadeOutAndLoad", "_LevelLoadingScreen");
            }
            buttonFlyin.EndAnimate();
        }
        else if (showResults)
        {
            buttonFlyin.BeginAnimate();
            if (ButtonManager.Button("UNHIDE_BUTTON", "UNHIDE_BUTTON_TEXT", translator.Translate("Hide"), 14))
            {
                internalHidden = true;
            }
            if (!LevelLoadingScreen.tournamentMode)
            {
                if (ButtonManager.Button("CENTER_BUTTON", "CENTER_BUTTON_TEXT", translator.Translate("Menu"), 14))
                {
                    StartCoroutine("FadeOutAndLoad", "_TrackSelectionScreen");
                }
            }

            else
            {
                if (ButtonManager.Button("MENU_BUTTON", "MENU_BUTTON_TEXT", translator.Translate("ToTournament"), 14))
                {
                    showTournament = true;
                }
                if(LevelLoadingScreen.tournamentFinished)
                {
                    if(ButtonManager.Button("CENTER_BUTTON", "CENTER_BUTTON_TEXT", translator.Translate("TournamentVictory"), 14))
                    {
                        StartCoroutine("FadeOutAndLoad", "_TournamentResult");
                    }
                }

                else if (ButtonManager.Button("CENTER_BUTTON", "CENTER_BUTTON_TEXT", translator.Translate("Next"), 14))
                {
                    StartCoroutine("FadeOutAndLoad", "_LevelLoadingScreen");
                }
            }
            buttonFlyin.EndAnimate();
        }

        if (showPopup)
        {
            // The HUD is hidden while the quit query is open.
            HUD.show = !showPopup;

            Master2D.Image("POPUP_AREA");
            Master2D.Image("POPUP_AREA_TEXT");

            if (ButtonManager.Button("BUTTON_LEFT", "BUTTON_LEFT_TEXT", translator.Translate("Yes")))
            {
                StartCoroutine("FadeOutAndLoad", "_TrackSelectionScreen");
            }

            if (ButtonManager.Button("BUTTON_RIGHT", "BUTTON_RIGHT_TEXT", translator.Translate("No")))
            {
                GetComponent<HUD>().SetPopupQuery(false);
            }
        }
    }

    /// <summary>
    /// Clearing loadBack makes the table's Back destroy its scene instead of loading another. Once
    /// the table is found, the score is submitted, every camera but the table's own is switched
    /// off, and this HUD stops drawing. After the table is gone, every camera from the same
    /// snapshot is switched back on.
    /// </summary>
    private IEnumerator ShowHighscores()
    {
        HighscoreInterface.loadBack = null;

        yield return Utils.LoadSceneAdditive("_Highscores");
        var hf = GameObject.FindWithTag("Highscores").GetComponent<HighscoreInterface>();
        SubmitScore();
        var hicam = hf.GetComponentInChildren<Camera>();
        showHighscores = true;

        var cams = Camera.allCameras;
        foreach(var c in cams)
        {
            if(c != hicam)
            {
                c.enabled = false;
            }
        }
        // The table's Back destroys it, and with it the coroutine that WaitForComplete starts on it, so
        // its end is waited for here.
        while (hf) yield return null;
        foreach(var c in cams)
        {
            c.enabled = true;
        }
        showHighscores = false;
    }

    /// <summary>
    /// Waits for the half-second fade, unpauses so the next scene does not start paused, then loads
    /// it.
    /// </summary>
    private IEnumerator FadeOutAndLoad(string levelName)
    {
        yield return Fader.FadeOut(0.5f);
        Pause.ForceUnpauze();
        Utils.LoadScene(levelName);
    }
}
