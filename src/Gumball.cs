/*
 * Controls one gumball's lifetime. Start picks a random colour and fades it in over half a second,
 * then starts Die. Die waits life seconds, stops collisions with every race car, fades the ball
 * out and destroys it. GumballMachine calls Initialise right after instantiating it, before Start
 * runs, so Die uses the life passed in.
 */
using UnityEngine;
using System.Collections;

public class Gumball: MonoBehaviour {
	public float life = 10;

	public Color[] colors = {
		new Color(1, 0, 0, 1),
		new Color(0, 1, 0, 1),
		new Color(0, 0, 1, 1)
	};
	
	Color color;
	Material mat;
	Collider coll;
	
	IEnumerator Start() {
		mat = renderer.material;
		color = Utils.PickRandom(colors);
		Utils.SetColor(mat, color);
		
		coll = GetComponent<Collider>();
		
		// Fade(0, 1) is a fade-in from transparent to opaque.
		yield return StartCoroutine(Fade(0, 1));
		StartCoroutine("Die");
	}
	
	public void Initialise(float ballLife, Vector3 spawnForce) {
		life = ballLife;
		GetComponent<Rigidbody>().AddForce(spawnForce);
	}
	
	IEnumerator Die() {
		yield return new WaitForSeconds(life);
		IgnoreCars();
		yield return StartCoroutine(Fade(1, 0));
		
		Utils.SafeDestroy(gameObject);
	}
	
	IEnumerator Fade(float startAlpha, float targetAlpha) {
		color.a = startAlpha;
		Utils.SetColor(mat, color);
		// Every fade lasts a fixed 0.5 seconds, whatever the alpha range.
		var timer = new Timer(0.5f);
		float cur = color.a;
		float src = cur;
		float dst = targetAlpha;
		while (timer) {
			cur = Mathf.Lerp(src, dst, timer.progress);
			
			color.a = cur;
			Utils.SetColor(mat, color);
			
			yield return null;
		}
		
		color.a = targetAlpha;
		Utils.SetColor(mat, color);
	}
	
	void IgnoreCars() {
		var race = GameObject.FindWithTag("Race").GetComponent<RacePhase>();
		foreach (var go in race.allCars) {
			var boxCol = go.GetComponent<BoxCollider>();
			
			// Targets each car's BoxCollider, so a fading ball no longer blocks the racers.
			Physics.IgnoreCollision(coll, boxCol, true);
		}
	}
}
