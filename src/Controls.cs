/*
 * Draws the controls overlay and the pause buttons. Start looks up the translator, the HUD and
 * HUDGUI on the HUD-tagged object, and the Tips component. OnGUI only runs while the component is
 * enabled. It draws the controls image and, when the HUD exists and no popup is shown, the
 * back-to-game and quit buttons. Toggle flips visibility together with the HUD pause; ShowControls
 * shows the overlay without buttons.
 */
using UnityEngine;
using System.Collections;

public class Controls : MonoBehaviour
{
    bool _showButtons = true;
    public bool showButtons
    {
        get { return _showButtons; }
        set { _showButtons = value; }
    }

    public GUIStyle controlExplanation;
    public GUIStyle wideControl;
    public GUIStyle smallControl;
    public GUIStyle button;

    Translator translator;

    HUD hud;
    HUDGUI hudGUI;

    Tips tips;

    void Start()
    {
        translator = Languages.GetTranslator("loading");

        var hudGo = GameObject.FindWithTag("HUD");
        if (hudGo)
        {
            hud = hudGo.GetComponent<HUD>();
            hudGUI = hudGo.GetComponent<HUDGUI>();
        }

        tips = Hierarchy.GetComponentWithTag<Tips>("Tips");
    }

    void RenderControls()
    {
        if (Pause.paused)
        {
            Master2D.Image("CONTROLS_BG");
        }

        if (tips != null)
            Master2D.Image("CONTROLS_IMAGE");
        else
            Master2D.Image("CONTROLS_IMAGE_NOHINT");
    }

    /// <summary>
    /// Hides the buttons while the controls are shown on their own, and brings them back when they
    /// are hidden.
    /// </summary>
    public void ShowControls(bool show)
    {
        enabled = show;
        showButtons = !show;
    }

    /// <summary>
    /// Needs the HUD found in Start. On closing, any pending popup query is cleared before the
    /// pause is lifted.
    /// </summary>
    public void Toggle()
    {
        enabled = !enabled;
        if (!enabled)
            hud.SetPopupQuery(false);
        HUD.SetPause(enabled);
    }

    void OnGUI()
    {
        // Lower depth draws in front, so this overlay sits over DrawBackground (depth 2) and
        // GuiTexture (depth 30).
        GUI.depth = 1;

        RenderControls();

        // The controls image is still drawn without a HUD; only the buttons need it.
        if (!hudGUI || !hud) return;
        if (hudGUI.showPopup) return;

        if (showButtons)
            Master2D.Image("CONTROLS_PAUSE_HEADER");
        if (showButtons && Master2D.HasElement2D("BACK_TO_GAME") && ButtonManager.Button("BACK_TO_GAME", "BACK_TO_GAME_TEXT", translator.Translate("BackToGame")))
        {
            Toggle();
        }

        if (showButtons && Master2D.HasElement2D("HUD_EXIT_GAME") && ButtonManager.Button("HUD_EXIT_GAME", "HUD_EXIT_GAME_TEXT", translator.Translate("QuitRace")))
        {
            hud.ShowQuit();
        }
    }

    /// <summary>
    /// Waits for the half-second fade to finish before loading, so the scene change happens behind
    /// a dark screen.
    /// </summary>
    IEnumerator FadeOutAndLoad(string levelName)
    {
        yield return Fader.FadeOut(0.5f);
        Utils.LoadScene(levelName);
    }
}
