/*
 * Fades every material of a renderer from its starting alpha towards zero over the given seconds,
 * as a coroutine on a FadeOutObject that DoFade adds to the renderer's object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a renderer's materials to transparent over a time.
/// </summary>
public class FadeOutObject : MonoBehaviour {
	public static void DoFade(Renderer ren, float seconds) {
		ren.gameObject.AddComponent<FadeOutObject>().StartCoroutine(Fade(ren, seconds));
	}

	static IEnumerator Fade(Renderer ren, float seconds) {
		Material[] mats = ren.materials;
		Color[] start = System.Array.ConvertAll(mats, m => m.color);
		Timer timer = new Timer(seconds);
		while (timer && ren != null) {
			for (int i = 0; i < mats.Length; i++) {
				// Lerping from the saved start colour each frame keeps the colour channels and
				// avoids compounding the fade.
				Color c = start[i];
				c.a = Mathf.Lerp(start[i].a, 0f, timer.progress);
				mats[i].color = c;
			}
			yield return null;
		}
	}
}
