/*
 * Shows a projected splat, with optional particles, for duration seconds. ShowToast fades a
 * private material copy in, holds it, then fades it out over a second. Update enables the
 * projector only while a toast runs and the main camera is within disableRange.
 */
using UnityEngine;
using System.Collections;

public class ToastEffect : MonoBehaviour
{
	public float fadeInTime = 0.1f;
	public float disableRange = 50f;
	public float duration = 3;

	Projector projector;
	ParticleEmitter emitter;
	Transform cam;
	Material copy;

	bool inProgress = false;

	void Awake()
	{
		projector = GetComponentInChildren<Projector>();
		emitter = GetComponentInChildren<ParticleEmitter>();

		if (Camera.main != null)
			cam = Camera.main.transform;

		projector.enabled = false;

		if (emitter != null){
			emitter.enabled = false;
		}
	}

	public void StartToast(){
		StopCoroutine("ShowToast");
		StartCoroutine("ShowToast");
	}

	IEnumerator ShowToast()
	{
		if (emitter != null){
			emitter.enabled = true;
			emitter.emit = true;
		}

		var oldMat = projector.material;
		// A copy of the material, made once and kept for later splats, lets the splat fade on its
		// own without changing the shared asset.
		if (oldMat != copy)
			projector.material = copy = new Material(oldMat);
		var c = projector.material.color;

		Timer timer;

		// A restart during a running toast finds inProgress still set, skips the fade-in and keeps
		// the alpha the material already had.
		if (!inProgress){
			inProgress = true;
			c.a = 0;
			timer = new Timer(fadeInTime);

			while (timer){
				c.a = timer.progress;
				projector.material.color = c;
				yield return null;
			}				
		}

		projector.material.color = c;
		
		yield return new WaitForSeconds(duration);

		if (emitter != null){
			emitter.emit = false;
		}
		
		// Alpha goes from 1 down to 0 over one second as the timer progresses.
		timer = new Timer(1);
		while (timer){
			c.a = 1 - timer.progress;
			projector.material.color = c;
			yield return null;
		}

		if (emitter != null){
			emitter.enabled = false;
		}

		inProgress = false;
	}

	void Update()
	{
		if (cam){
			projector.enabled = Vector3.Distance(cam.position, transform.position) < disableRange && inProgress;
		}
	}
}
