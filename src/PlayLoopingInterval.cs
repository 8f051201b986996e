/*
 * For each sound ID runs its own endless cycle: loop the clip for playDuration, clean up that
 * source, then stay silent for pauseDuration; the defaults give a 3 s cycle.
 */
using System.Collections;
using UnityEngine;

public class PlayLoopingInterval : MonoBehaviour
{
	public string[] soundIDs = new string[0];
	public float playDuration = 2f;
	public float pauseDuration = 1f;
	
	void Start()
	{
		foreach(string s in soundIDs)
		{
			StartCoroutine(Play(ManagedAudio.GetClip(s), playDuration, pauseDuration));
		}
	}
	
	IEnumerator Play(ManagedClip clip, float playDuration, float pauseDuration)
	{
		while(true)
		{
			AudioSource source = clip.PlayLooping(gameObject);
			yield return new WaitForSeconds(playDuration);
			clip.CleanUp(source);
			yield return new WaitForSeconds(pauseDuration);
		}
	}
}
