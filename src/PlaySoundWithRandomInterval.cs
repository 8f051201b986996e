/*
 * Plays a clip once at start, then repeatedly waits a random whole number of seconds and plays it
 * again; logs an error and starts nothing if the ID is unknown.
 */
using System.Collections;
using UnityEngine;

public class PlaySoundWithRandomInterval : MonoBehaviour
{
	public string soundID;
	public int minTime;
	public int maxTime;

	private AudioSource soundSource;
	private ManagedClip clip;
	
	void Start()
	{
		clip = ManagedAudio.GetClip(soundID);
		
		if(clip == null)
		{
			Debug.LogError("ManagedClip for sound '" + soundID + "' could not be found!");
			return;
		}
		
		soundSource = clip.PlayOnce(gameObject);
		StartCoroutine(PlayWithInterval());
	}
	
	IEnumerator PlayWithInterval()
	{
		while(true)
		{
			// Integer Random.Range excludes maxTime: with 2 and 5 the gap is 2, 3 or 4 s, and
			// later gaps begin after the previous clip's full length.
			yield return new WaitForSeconds(Random.Range(minTime, maxTime));
			soundSource = clip.PlayOnce(gameObject);
			yield return new WaitForSeconds(soundSource.clip.length);
		}
	}
}
