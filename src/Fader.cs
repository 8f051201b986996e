using UnityEngine;
using System.Collections;

/// <summary>
/// The full-screen fade, drawn over all other GUI by its own object. Each scene starts clear: the object
/// goes with the scene and is made again when next needed.
/// </summary>
public class Fader : MonoBehaviour
{
	static Fader instance;
	
	Texture2D texture;
	float alpha;
	/// <summary>
	/// Counts the fades; a fade stops changing alpha once a newer one starts.
	/// </summary>
	int fades;
	
	static Fader Instance
	{
		get
		{
			if( instance == null )
				instance = new GameObject("Fader").AddComponent<Fader>();
			return instance;
		}
	}
	
	public static Coroutine FadeIn( float time )
	{
		return Instance.StartCoroutine(Instance.Fade(0.0f, time));
	}
	
	public static Coroutine FadeOut( float time )
	{
		return Instance.StartCoroutine(Instance.Fade(1.0f, time));
	}
	
	/// <summary>
	/// Black at once.
	/// </summary>
	public static void Maxxed()
	{
		Instance.Set(1.0f);
	}
	
	/// <summary>
	/// Clear at once.
	/// </summary>
	public static void Clear()
	{
		Instance.Set(0.0f);
	}
	
	void Awake()
	{
		texture = new Texture2D(1, 1);
		texture.name = "fade";
	}
	
	void Set( float to )
	{
		fades++;
		alpha = to;
	}
	
	// Real time, so a fade also runs while the game is paused.
	IEnumerator Fade( float to, float time )
	{
		int fade = ++fades;
		float from = alpha;
		Timer timer = new Timer(time, true);
		while( timer && fade == fades )
		{
			alpha = Mathf.Lerp(from, to, timer.progress);
			yield return null;
		}
		if( fade == fades )
			alpha = to;
	}
	
	void OnGUI()
	{
		GUI.depth = int.MinValue;
		if( alpha <= 0.0f )
			return;
		GUI.color = new Color(0, 0, 0, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
	}
}
