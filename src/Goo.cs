/*
 * Spreads a goo patch that makes grounded cars slip. Triggers collect each entering RacePosition
 * into inners, except the owner during the 0.1 s grace timer, and exits drop it again. CheckSlip
 * polls inners every frame. Melt removes the trigger after timeOut and fades the projected decal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Goo : ThrownItem 
{
	private Timer timer;

	public string activateSoundID = "gooland";
	public float power = 100;
	public float timeOut = 25.0f;
	public float fadeTime = 1.0f;
	public Color skidColor = Color.green;
	Projector projector;
    float targetFov = 60;
	void Awake()
	{
		timer = new Timer(0.1f);
		projector = gameObject.GetComponentInChildren<Projector>();
        // The projector starts at field of view 1 so FadeIn can grow it to the configured value
        // over 0.2 s.
        targetFov = projector.fieldOfView;
        projector.fieldOfView = 1;
	}

    IEnumerator FadeIn()
    {
        Timer t = new Timer(0.2f);
        while (t)
        {
            projector.fieldOfView = Mathf.Lerp(1, targetFov, t.progress);

            yield return null;
        }

        projector.fieldOfView = targetFov;

    }

	public override void Initalize(GameObject go)
	{
		base.Initalize(go);
		ManagedAudio.GetClip(activateSoundID).PlayOnce(transform.position);
        StartCoroutine("FadeIn");
        StartCoroutine("Melt");
		StartCoroutine("CheckSlip");
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject == owner && (bool)timer) return;

		RacePosition rp = c.gameObject.GetComponent<RacePosition>();
		if(rp != null)
			inners.Add(rp);
	}

	void OnTriggerExit(Collider c)
	{
		RacePosition rp = c.gameObject.GetComponent<RacePosition>();
		if(rp != null && inners.Contains(rp))
			inners.Remove(rp);
	}

	List<RacePosition> inners = new List<RacePosition>();
	/// <summary>
	/// Runs until the object is destroyed. Each car is slipped once, when it becomes mostly
	/// grounded, and is then removed from the list.
	/// </summary>
	IEnumerator CheckSlip()
	{
		while(true)
		{								
			for(int i = 0; i < inners.Count; i++)
			{							
				
				RacePosition rp = inners[i];
				if(rp.mostlyGrounded)
				{
					VehicleControls vc = rp.GetComponent<VehicleControls>();
					vc.StartCoroutine(vc.Slip(power));
					vc.gameObject.SendMessage("OnGoo", skidColor);
	
					inners.RemoveAt(i);
					// Stepping the index back keeps the element shifted into slot i from being
					// skipped.
					i--;
				}
			}
			yield return null;
		}
	}

	IEnumerator Melt()
	{
		yield return new WaitForSeconds(timeOut);
		Destroy(collider);

	    Timer t = new Timer(fadeTime);
		ParticleEmitter pe = GetComponentInChildren<ParticleEmitter>();
		// The material is copied so that fading its alpha does not change the shared asset. The
		// copy is destroyed at the end.
		projector.material = new Material(projector.material);
		if(pe != null) pe.emit = false;

		Color src = projector.material.color;
		Color dst = projector.material.color;
		dst.a = 0;
		while(t)
		{
			projector.material.color = Color.Lerp(src, dst, t.progress);
			yield return null;		
		}

		Destroy(projector.material);
        Utils.SafeDestroy(gameObject);
	}
}
