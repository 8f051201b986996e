/*
 * Animates a translated HUD popup. MoveIn slides it from an offset of (0, 200) to rest with a
 * small opposite dip and holds it for two seconds. MoveOut then slides it back while fading,
 * removes it from the HUDGUI found by the "HUD" tag and destroys the component. The public bounce
 * and alpha fields hold the current offset and opacity, and movingOut lets the exit run only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup : MonoBehaviour
{
  string _text = string.Empty;
  string _textID;
  public string text
  {
    get { return _text; }
  }

  /// <summary>
  /// Setting the ID translates it at once from the "popups" set, fetching the translator itself if
  /// Start has not run yet.
  /// </summary>
  public string textID
  {
    get { return _textID; }

    set
    {
      _textID = value;
      if (translator == null)
      translator = Languages.GetTranslator("popups");

      _text = translator.Translate(value);
    }
  }

  public Vector2 bounce;
  public float                              alpha;

  bool                                      movingOut;
  Translator                                translator;
  HUDGUI                                    gui;
    
  Vector2                                   hiddenOffset = new Vector2(0,200);

  void Start()
  {
    gui = GameObject.FindWithTag("HUD").GetComponent<HUDGUI>();
    translator = Languages.GetTranslator("popups");
    ManagedAudio.GetClip("popup").PlayOnce();
  }

  /// <summary>
  /// BounceIn is started without waiting, so the two-second hold begins together with the entry
  /// animation.
  /// </summary>
  IEnumerator DoPopupImpl()
  {
    BounceIn();
    alpha = 1;
    yield return new WaitForSeconds(2f);
    MoveOut();
  }

  // Does the popup and make it self destruct when it's gone
  public void MoveIn()
  {
    StartCoroutine("DoPopupImpl");
  }

  /// <summary>
  /// Stopping all coroutines cancels a running entry or hold before the exit starts; later calls
  /// return at once.
  /// </summary>
  public void MoveOut()
  {
    if (movingOut)
      return;
    StopAllCoroutines();
    StartCoroutine("MoveOutImpl");
  }

  IEnumerator MoveOutImpl()
  {
    movingOut = true;
    yield return BounceOut();
    gui.RemovePopup(this);
    // Destroys this component, not its GameObject.
    Object.Destroy(this);
  }


  /// <summary>
  /// Maps progress t from 0 to 1 onto a motion factor. bounceOut dips to -overshoot by t =
  /// bounceTime, then rises to 1; bounceIn overshoots to 1 + overshoot at t = 1 - bounceTime, then
  /// settles to 1. With 0.2 and 0.333, bounceIn at t = 0.5 is 0.75 of the way to 1.2, which is 0.9.
  /// </summary>
  public float Bounce(float t, float overshoot, float bounceTime, BounceType type)
  {
    if (type == BounceType.bounceOut)
    {
      if (t <= bounceTime)
        return Mathf.Lerp(0, -overshoot, t / bounceTime);

      return Mathf.Lerp(-overshoot, 1.0f, (t-bounceTime) / (1 - bounceTime));
    }
    
    if (t <= 1.0f - bounceTime)
      return Mathf.Lerp(0, 1 + overshoot, t / (1 - bounceTime));
    
    return Mathf.Lerp(1 + overshoot, 1 , (t - 1 + bounceTime) / bounceTime);
  }
  
  Coroutine BounceIn()
  {
    return StartCoroutine(BounceOutImpl(hiddenOffset, Vector2.zero, 0.4f, BounceType.bounceOut, false));
  }
  
  Coroutine BounceOut()
  {
    movingOut = true;
    return StartCoroutine(BounceOutImpl(Vector2.zero, hiddenOffset, 0.4f, BounceType.bounceIn, true));
  }
  
  IEnumerator BounceOutImpl(Vector2 startVector, Vector2 endVector, float time, BounceType type, bool fadeOut)
  {
    Vector2 offset = endVector - startVector;
    Timer t = new Timer(time);

    while (t)
    {
      // On entry the offset is (0, -200), so the -0.2 dip puts bounce at (0, 240) at t = 0.333
      // before it reaches zero.
      bounce = startVector + Bounce(t.progress, 0.2f, 0.333f, type) * offset;
      alpha = fadeOut ? 1 - t.progress : t.progress;
      yield return null;
    }
    
    // Pins the exact end position once the timer ends.
    bounce = endVector;
  }
}
