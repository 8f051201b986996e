/*
 * Drives a scrolling beam whose lights fade in and play a looping sound while any Racer-tagged car
 * or the Player is near, and fade out and stop the sound when none is. Start collects the cars one
 * frame late and then starts a tune that repeats at random intervals. Fade shares baseAlpha and
 * remaining, so an interrupted fade continues from the current brightness.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Beam : MonoBehaviour 
{
	public float fadeTime = 2f;
	public float beamSpeed;
	public float closeEncountersMin = 20f;
	public float closeEncountersMax = 30f;
	public string beamSoundID;
	public string closeEncountersID;
	
	private float closeEncountersInterval;
	
	private ManagedClip beamSound;
	private ManagedClip closeEncountersSound;
	
	private Renderer lights;
	private Material material;
	
	private List<Transform> cars;
	private Transform trans;
	
	private bool targetInRange = false;
	private bool fading = false;
	private Vector2 offset;
	private Color startColor;
	
	private float baseAlpha;
	private float remaining;
	
	private AudioSource beamSoundSrc;
	
	IEnumerator Start()
	{
		beamSound = ManagedAudio.GetClip(beamSoundID);
		closeEncountersSound = ManagedAudio.GetClip(closeEncountersID);
		
		lights = renderer;
		// Update stays off until the car list has been built, because it iterates cars.
		enabled = false;
		
		trans = transform;
		material = lights.material;
		startColor = material.GetColor();
		
		offset = new Vector2(Random.value, 0f);
		material.mainTextureOffset = offset;
		
		yield return null;
		
		cars = new List<Transform>();
		GameObject[] opponents = GameObject.FindGameObjectsWithTag("Racer");
		GameObject player = GameObject.FindWithTag("Player"); // Player is not always in opponents...
		foreach(GameObject go in opponents)
			cars.Add(go.transform);
		cars.Add(player.transform);
		
		enabled = true;
		
		// The lights start dark; multiplying the color by 0 also zeroes its alpha.
		material.SetColor(startColor * 0f);
		
		// The first wait is 5..closeEncountersMax; later waits use
		// closeEncountersMin..closeEncountersMax.
		closeEncountersInterval = UnityEngine.Random.Range(5f, closeEncountersMax);
		StartCoroutine("PlayTune");
	}
	
	IEnumerator PlayTune()
	{
		yield return new WaitForSeconds(closeEncountersInterval);
		closeEncountersSound.PlayOnce(this.gameObject);
		closeEncountersInterval = UnityEngine.Random.Range(closeEncountersMin, closeEncountersMax);
		// Restarts itself, so the tune repeats for as long as the component runs.
		StartCoroutine("PlayTune");
	}
	
	void PlaySound(bool on)
	{
		if(on)
		{
			beamSoundSrc = beamSound.PlayLooping(this.gameObject);
		}
		else if(beamSoundSrc)
		{
			beamSound.CleanUp(beamSoundSrc);
		}
	}
	
	IEnumerator PulseLights()
	{
		yield return StartCoroutine("Fade", 1f);
		yield return StartCoroutine("Fade", 0.5f);
		StartCoroutine("PulseLights");
	}
	
	void Update()
	{
		bool foundTargetCar = false;
		foreach(Transform t in cars)
		{
			// A squared distance of 500 is a radius of about 22.4 units.
			if(Vector3.SqrMagnitude(trans.position - t.position) < 500f)
			{
				foundTargetCar = true;
				break;
			}
		}
		
		// Fades and sound change only on the frame the in-range state flips, not every frame.
		if(foundTargetCar != targetInRange)
		{
			FadeLights(foundTargetCar);
			PlaySound(foundTargetCar);
		}
		targetInRange = foundTargetCar;
	}
	
	void FixedUpdate()
	{
		offset.y -= Time.deltaTime * beamSpeed;
		material.mainTextureOffset = offset;
		// Wraps y back into 0..1; for example, -0.1 becomes 0.9.
		if(offset.y < 0f)
			offset.y = 1f + offset.y;
	}
	
	void FadeLights(bool fadeIn)
	{
		if(fading)
		{
			StopCoroutine("Fade");
		}
		
		StopCoroutine("Fade");
		StartCoroutine("Fade", fadeIn ? 1f : 0f);
	}
	
	IEnumerator Fade(float fadeTo)
	{
		fading = true;
		float src = baseAlpha;
		float cur = baseAlpha;
		float dst = fadeTo;
		// If a 2 s fade-in stops at progress 0.25, remaining is 1.5, so the reverse fade runs for
		// 2 - 1.5 = 0.5 s, starting from the current baseAlpha.
		Timer timer = new Timer(fadeTime - remaining);
		while(timer)
		{
			cur = Mathf.Lerp(src, dst, timer.progress);
			material.SetColor(startColor * cur);
			
			baseAlpha = cur;
			remaining = fadeTime - (fadeTime * timer.progress);
			
			yield return null;
		}
		
		remaining = 0f;
		material.SetColor(startColor * fadeTo);
		
		fading = false;
	}
}
