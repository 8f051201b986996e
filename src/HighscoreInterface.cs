/*
 * Draws a scrollable leaderboard from a Highscores component's results. It shows a translated
 * header row, then rows with alternating backgrounds inside a scroll view, moved by repeat buttons
 * or by dragging on the scroll bar. With no results it lays out 100 blank rows, using a
 * placeholder Result whose null name shows as empty text. Back either loads the scene named by
 * loadBack, or marks the table completed and destroys its root object, which ends HUDGUI's wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HighscoreInterface : MonoBehaviour 
{

    /// <summary>
    /// When null, Back closes this additive scene, whose end HUDGUI waits for; otherwise it loads
    /// the named scene instead.
    /// </summary>
    public static string loadBack = null;

    /// <summary>
    /// Read through highscores on each access, so a list replaced by a new reply is shown on the
    /// next GUI pass.
    /// </summary>
    private List<Highscores.Result> results
    {
        get
        {
            return highscores.results;
        }
    }

    private Vector2 scrollPos = new Vector2(0,0);
    private Vector2 scroll;
    public Highscores highscores;
    public Texture2D evenBG;
    public Texture2D oddBG;
    public GUIStyle tableEntry;
    public GUIStyle midEntry;
    public GUIStyle headerLeft;
    public GUIStyle headerMiddle;
    public GUIStyle headerRight;
    public GUIStyle button;

    public Transform background;

    private int currentRank;
    public float pixelsPerSecond = 200.0f;
    private Translator translator;
    private bool dragging;
    private bool completed;
    /// <summary>
    /// Stands in for rows past the end of results; its null name makes every screen field empty.
    /// </summary>
    private Highscores.Result dummy;
    // Use this for initialization
    void Start()
    {
        this.useGUILayout = false;
        dummy = new Highscores.Result();
        translator = Languages.GetTranslator("highscores");
        Master2D.SubscribeToResolutionUpdates(this);
    }

    Texture2D GetTexture(int i)
    {
        return i%2 == 0?evenBG:oddBG;
    }

    /// <summary>
    /// Resolves once Back sets completed.
    /// </summary>
    public Coroutine WaitForComplete()
    {
        return StartCoroutine("WaitForCompleteImpl");
    }

    IEnumerator WaitForCompleteImpl()
    {
        while(!completed)
        {
            yield return null;
        }
    }

    void OnGUI()
    {
        Master2D.Image("LEADERBOARD_HSC");

        int rows = Master2D.GetRowCount("TABLE");

        Rect headerPos = Master2D.Rectangle("HEADER", 0, 0);
        Master2D.TextWithDropShadow(headerPos, translator.Translate("rank"), headerLeft, Color.black, new Vector2(1.0f,1.0f));
        headerPos = Master2D.Rectangle("HEADER", 1, 0);
        Master2D.TextWithDropShadow(headerPos, translator.Translate("name"), headerMiddle, Color.black, new Vector2(1.0f,1.0f));
        headerPos = Master2D.Rectangle("HEADER", 2, 0);
        Master2D.TextWithDropShadow(headerPos, translator.Translate("score"), headerRight, Color.black, new Vector2(1.0f,1.0f));

        Rect tablePos = Master2D.Rectangle("TABLE");

        Rect contentRect = tablePos;
        Rect scrollThumbPos = Master2D.Rectangle("SCROLLTHUMB");

        // The content is as many table heights as there are results per layout row. 25 results
        // over 10 rows give 2.5, so 1.5 table heights can be scrolled. With no results, the 100
        // placeholder rows give 10 over those 10 rows.
        float scrollThumbScaleFactor = (results.Count == 0 ? 100 : results.Count) / (float)rows;
        // Distance the thumb can travel inside the bar.
        float minYArea = Master2D.Rectangle("SCROLLBAR").height - scrollThumbPos.height;

        contentRect.height *= scrollThumbScaleFactor;
        // The view scrolls until the content's end meets the table's bottom; not at all if it fits.
        float maxScroll = Mathf.Max(contentRect.height - tablePos.height, 0f);
        GUI.BeginScrollView(tablePos, scrollPos, contentRect, GUIStyle.none, GUIStyle.none);

        Rect rankPos = Master2D.Rectangle("TABLE", 0, 0);
        Rect namePos = Master2D.Rectangle("TABLE", 1, 0);
        Rect scorePos = Master2D.Rectangle("TABLE", 2, 0);

        // The row pitch is taken from the layout's first two rows and repeated for every row, so
        // rows beyond the layout continue down into the scrolled content.
        float deltaOffset = Master2D.Rectangle("TABLE", 0, 1).y - rankPos.y;

        int numResults = results.Count == 0 ? 100 : results.Count;
        for (int i = 0; i < numResults; ++i)
        {
            // Rows past the end of results show the placeholder, including all 100 rows when there
            // are no results.
            Highscores.Result r = results.Count > currentRank + i ? results[currentRank + i] : dummy;
            GUI.DrawTexture(rankPos, GetTexture(i));
            Master2D.TextWithDropShadow(rankPos, r.screenRank, tableEntry, Color.white, new Vector2(-2.0f, -2.0f));
            GUI.DrawTexture(namePos, GetTexture(i));
            Master2D.TextWithDropShadow(namePos, r.screenName, midEntry, Color.white, new Vector2(-2.0f, -2.0f));
            GUI.DrawTexture(scorePos, GetTexture(i));
            Master2D.TextWithDropShadow(scorePos, r.screenScore, tableEntry, Color.white, new Vector2(-2.0f, -2.0f));
            rankPos.y += deltaOffset;
            namePos.y += deltaOffset;
            scorePos.y += deltaOffset;
        }

        GUI.EndScrollView();


        Master2D.Image("SCROLLBG");
        Master2D.Image("SCROLLBAR");
        if(Master2D.RepeatButton("DOWN_BUTTON", 1.2f, 0.1f))
        {
            // A held button moves the view pixelsPerSecond per second, scaled by the frame time.
            scrollPos += new Vector2(0, pixelsPerSecond * Time.deltaTime);
        }
        
        if(Master2D.RepeatButton("UP_BUTTON", 1.2f, 0.1f))
        {
            scrollPos -= new Vector2(0, pixelsPerSecond * Time.deltaTime);
        }
                
        // A drag starts only with a press on the bar and ends on release anywhere.
        if (Event.current.type == EventType.mouseDown)
        {
            if (Master2D.Rectangle("SCROLLBAR").Contains(Event.current.mousePosition))
            {
                dragging = true;
            }
        }

        if (Event.current.type == EventType.mouseDown || Event.current.type == EventType.mouseDrag)
        {
            if (dragging)
            {
                // Maps the mouse y, measured from the thumb centre at the top of the bar, to a
                // scroll position across the scroll range. The result is clamped below.
                scrollPos.y = ((Event.current.mousePosition.y) - (Master2D.Rectangle("SCROLLBAR").y + scrollThumbPos.height * .5f)) / minYArea * maxScroll;
            }
        }
        if (Event.current.type == EventType.mouseUp)
        {
            dragging = false;
        }

        // The thumb's offset is proportional to the scroll. At half of maxScroll it sits halfway
        // along minYArea, and when nothing scrolls it stays at the top.
        scrollThumbPos.y += maxScroll > 0f ? minYArea * (scrollPos.y / maxScroll) : 0f;
        if (scrollThumbPos.Contains(Event.current.mousePosition))
        {
            // Hovering enlarges the thumb by 1.2 around its centre. The matrix is reset right
            // after, so later controls are drawn unscaled.
            GUIUtility.ScaleAroundPivot(new Vector2(1.2f, 1.2f), Utils.Center(scrollThumbPos));
        }

        GUI.DrawTexture(scrollThumbPos, Master2D.Content("SCROLLTHUMB").image);
        GUI.matrix =  Matrix4x4.identity;
        // Clamping after all inputs keeps the next frame's scroll within 0 to maxScroll.
        scrollPos.y = Mathf.Clamp(scrollPos.y, 0, maxScroll);

        if(ButtonManager.Button("BACK_BTN", new GUIContent(translator.Translate("back")), true))
        {
            if (loadBack != null)
            {
                Utils.LoadScene(loadBack);
            }

            else
            {
                completed = true;
                Destroy(transform.root.gameObject);
            }
        }
    }
}
